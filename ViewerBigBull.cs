/*
 * Drives the score screen of one dart game mode: per-round labels and totals, the main score, PPD
 * and predicted score, the score-box highlight, the dart indicators and an optional two-team
 * panel. Awake labels five round slots (odd round numbers in team games, 1 to 5 otherwise) and
 * fills them from an all-unthrown score array, then Start sets the title and resets the round and
 * dart indicators. SetScoreStatus works on a flat array of three darts per slot, which
 * SetRoundScoresText sums per slot. ChangeToTeamUI shows the team panel, moves the name and score
 * texts and highlights the left team.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 大BULL Game版型
/// </summary>
public class ViewerBigBull : ViewerBase
{
    #region 外部變數

    /// <summary>
    /// Child i of this transform is the label for round slot i, parallel to roundScoresText and the
    /// roundName array passed to SetScoreStatus.
    /// </summary>
    public Transform roundScores;       //每局的Dart分數Object
	[SerializeField]
	private Text txtPPD;                //PPD分數
    [SerializeField]
    private Text predictText;           //大編預測分數
    [SerializeField]
    private Text gameTitleText;         //遊戲模式Text
    [SerializeField]
    private Text[] roundScoresText;     //每局Dart分數
    [SerializeField]
    private Text mainScore;             //加總Dart分數
    [SerializeField]
    private GameObject team2V2Obj;      //2v2 隊伍顏色
    public Text txtPlayerName;
    #endregion


	/// <summary>
	/// Marks a dart not yet thrown; SetRoundScoresText tests the literal -1, so the two must stay
	/// equal.
	/// </summary>
	int none = -1;

	#region 外部參數
	public int roundCount
	{
		get
		{
			// The getter reads the bare round number that the setters here write.
			return int.Parse(txtRound.text);
		}
		set
		{
            // Concatenating with an empty string turns the number into text, e.g. 3 becomes "3".
            txtRound.text = value + string.Empty;
		}
	}
	#endregion



    Dictionary<int, Texture> spriteDatas;
    /// <summary>
    /// Shows a zero-based round as one-based (0 becomes "1") and does nothing when txtRound is not
    /// assigned.
    /// </summary>
    public override void SetTxtRound(int current)
    {
        if (txtRound)
        {
            txtRound.text = (current + 1).ToString();
        }
    }
    public GameObject playerCover;
    public void SetPlayerFrameIcon(Texture2D texture, int playerId, PlayerObject playData = null)
    {
        // Any failure here, such as a playerId with no matching child or no "Icon" RawImage, is
        // swallowed, so a wrong id changes nothing on screen.
        try
        {
            RawImage mat = scoreBox.GetChild(playerId).Find("Icon").GetComponent<RawImage>();
            mat.texture = texture;
        }
        catch
        {
        }

    }
    /// <summary>
    /// 初始化遊戲資訊
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        roundCount = 1;

        // Only the five-slot arrays below are used; each value is the round number a slot shows.
        int[] roundName = new int[5];
        if (Game.IsTeam)
        {
            roundName = new int[] { 1, 3, 5, 7, 9 };
        }
        else
        {
            roundName = new int[] { 1, 2, 3, 4, 5 };
        }
        // Fifteen entries, three darts for each of the five slots, all unthrown, so only the
        // current slot shows a total ("0").
        int[] score = new int[] { none,none,none, none,none,none, none, none,none, none, none,none, none, none, none };
        SetScoreStatus(0, roundName, score);
        playerIcon.sprite=null;
    }
    protected override void Start()
    {
        base.Start();
        SetGameTitle();
        roundCount = 1;
        dartsCount = 0;
    }

    /// <summary>
    /// 設定遊戲流程圖標
    /// </summary>
    public void SetScoreStatus(int p_currentRound, int[] roundName, params int[] score)
    {
        for (int i = 0; i < roundName.Length; i++)
        {
            // Slots naming a round past Game.MaxRound get an empty label but still get their total
            // text; e.g. MaxRound 3 outside team play blanks R4 and R5.
            if (roundName[i] > Game.MaxRound)
            {
                SetRoundScoresText(i, p_currentRound, roundName, score);
                this.roundScores.GetChild(i).GetComponent<Text>().text = string.Empty;
                continue;
            }
            Color color = Color.white;

            // Current round is red, earlier ones gray, later ones white; e.g. team labels 1,3,5
            // with p_currentRound 2 make R3 red and R1 gray.
            if (p_currentRound + 1 == roundName[i])
            {
                color = Color.red;
            }
            else if (p_currentRound + 1 > roundName[i])
            {
                color = Color.gray;
            }
            else
            {
                color = Color.white;
            }
            this.roundScores.GetChild(i).GetComponent<Text>().text = "R" + roundName[i];
            this.roundScores.GetChild(i).GetComponent<Text>().color = color;
            SetRoundScoresText(i, p_currentRound, roundName, score);
        }
    }

    /// <summary>
    /// 設定現在回合
    /// </summary>
    private void SetRoundScoresText(int i, int p_currentRound, int[] roundName, params int[] score)
    {

        // Slot i reads score[3i] to score[3i+2]. An unthrown first dart shows "0" only in the
        // current round and blank elsewhere; otherwise unthrown darts count as 0, so 50, 25, -1
        // shows "75".
        if (score[i * 3] == -1 && roundName[i] == p_currentRound + 1)
        {
            roundScoresText[i].text = 0 + "";
        }
        else if (score[i * 3] == -1)
        {
            roundScoresText[i].text = "";
        }
        else
        {
            int[] intScore = new int[] { score[i * 3] == -1 ? 0 : score[i * 3], score[i * 3 + 1] == -1 ? 0 : score[i * 3 + 1], score[i * 3 + 2] == -1 ? 0 : score[i * 3 + 2] };

            roundScoresText[i].text = (intScore[0] + intScore[1] + intScore[2]).ToString();
        }


    }

    /// <summary>
    /// Writes the number as given, without the +1 that SetTxtRound adds.
    /// </summary>
    public void SetNowRound(int round)
    {
        roundCount = round;
        UpdateRoundLamps(round);
    }
    private void UpdateRoundLamps(int round)
    {

    }

    protected override void OnChangePlayerIcon(int playerId, PlayerObject playData = null)
    {
        // Reads playData.name, so callers must pass a PlayerObject even though the parameter
        // defaults to null.
        txtPlayerName.text = playData.name;
    }
    #region Override

    protected override float GetPlateRadius()
    {
        return 460;
    }

    protected override Vector2 GetBullPointPosition()
    {
        return new Vector2(249, 1327);
    }

    public override void HitArrowReset(int p_currentArrow)
    {
        // Routes a reset through OnArrowHit with the origin position and area 0; OnArrowHit has an
        // empty body in this class.
        OnArrowHit(p_currentArrow, new Vector2(0, 0), 0);
    }
    protected override void OnArrowHit(int p_currentArrow, Vector2 position, int area = 0)
    {
    }
    /// <summary>
    /// 設定分數
    /// </summary>
    public void ChangeScore(int p_score)
    {
        mainScore.text = p_score.ToString();

    }

    /// <summary>
    /// Each box's child 2 holds the name, child 3 the score and child 4 an overlay; the loop stops
    /// at the shorter of the two arrays, so extra scores are ignored.
    /// </summary>
    public override void SetScoreBoxScores(params int[] score)
    {
        for (int i = 0; i < score.Length && (i < this.boxs.Length); i++)
        {
            this.boxs[i].transform.GetChild(3).GetComponent<Text>().text = score[i].ToString();
        }
    }

    public override void SetScoreBoxScores(int whichBox, int score)
    {
        // Indices past the last box are ignored.
        if (whichBox < boxs.Length)
        {
            this.boxs[whichBox].transform.GetChild(3).GetComponent<Text>().text = score.ToString();
        }
    }

    public override void SetScoreBoxNames(int whichBox, string name)
    {
        if (whichBox < boxs.Length)
        {
            this.boxs[whichBox].transform.GetChild(2).GetComponent<Text>().text = name;
        }
    }

    public override void SelectScoreBox(int whichBox)
    {
        if (whichBox < boxs.Length)
        {
            foreach (var box in boxs)
            {
                // Team games mark the selected box by white text and gray text elsewhere; solo
                // games hide child 4 on the selected box and show it on all others. An
                // out-of-range index changes nothing.
                if (Game.IsTeam)
                {
                    if (box == boxs[whichBox])
                    {
                        box.transform.GetChild(2).GetComponent<Text>().color = Color.white;
                        box.transform.GetChild(3).GetComponent<Text>().color = Color.white;
                    }
                    else
                    {
                        box.transform.GetChild(2).GetComponent<Text>().color = Color.gray;
                        box.transform.GetChild(3).GetComponent<Text>().color = Color.gray;
                    }
                }
                else
                {
                    if (box == boxs[whichBox])
                    {
                        box.transform.GetChild(4).gameObject.SetActive(false);
                    }
                    else
                    {
                        box.transform.GetChild(4).gameObject.SetActive(true);
                    }
                }


            }
        }
    }

    public void SetPPDText(double p_PPD)
    {
        // With the "#.##" format, 12.345 shows "12.35", 0.5 shows ".5" and 0 shows an empty
        // string.
        this.txtPPD.text = p_PPD.ToString("#.##");
    }

    public void SetPredictText(int p_predict)
    {
        this.predictText.text = p_predict.ToString();
    }
    private void SetGameTitle()
    {
		this.gameTitleText.text = Game.Type.ToString();
    }

/// <summary>
/// 現在飞镖颗数
/// </summary>
    public override int dartsCount
    {
        get
        {

            // Counts active dart children from the first until one is inactive; e.g. active,
            // active, inactive gives 2. On an exception the count reached so far is returned.
            int count = 0;
            try
            {
                for (; count < darts.childCount; count++)
                {

                    if (!darts.GetChild(count).gameObject.activeSelf)
                    {
                        break;
                    }


                }
            }
            catch (Exception e)
            {
                print(e.Message);
            }

            return count;
        }
        set
        {
            // Each dart has its own try block so one broken child does not stop the rest; the
            // setter toggles images and whirling but not activeSelf, so it does not change what
            // the getter counts.
            for (int i = 0; i < (MAXDARTS); i++)
            {
                try
                {
                    // Darts after value are still to throw and stay still, dart number value spins
                    // as the next throw, the thrown ones hide their image for their text; with value
                    // 0 dart 0 spins.
                    if (value < i)
                    {
                        darts.GetChild(i).GetChild(0).GetComponent<Image>().enabled = true;
                        darts.GetChild(i).GetComponent<DartWhirl>().StopWhirling();
                    }
                    else if (value == i)
                    {
                        darts.GetChild(i).GetChild(0).GetComponent<Image>().enabled = true;
                        darts.GetChild(i).GetComponent<DartWhirl>().StartWhirling();
                    }
                    else
                    {
                        darts.GetChild(i).GetChild(0).GetComponent<Image>().enabled = false;
                        darts.GetChild(i).GetComponent<DartWhirl>().StopWhirling();
                    }

                }
                catch (Exception e)
                {
                    print(e.Message);
                }
            }
        }
    }

    #endregion

    #region 2V2方法
    public void ChangeToTeamUI()
    {
        // Order matters: the panel is shown before ChangeTeamUI switches its children, and the
        // left team starts highlighted.
        team2V2Obj.SetActive(true);
        ChangePlayerUIPosition();
        ChangeTeamUI(0);
    }
    private void ChangePlayerUIPosition()
    {
        // The paths assume scoreBox children named "1" to "4"; a missing one makes Find return
        // null and the call throw. Only teams "1" and "2" have score texts moved.
        scoreBox.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -500f);
        scoreBox.Find("1/TxtName").GetComponent<RectTransform>().anchoredPosition = new Vector2(-175, 700f);
        scoreBox.Find("2/TxtName").GetComponent<RectTransform>().anchoredPosition = new Vector2(980, 700f);
        scoreBox.Find("3/TxtName").GetComponent<RectTransform>().anchoredPosition = new Vector2(-1030, 630F);
        scoreBox.Find("4/TxtName").GetComponent<RectTransform>().anchoredPosition = new Vector2(120, 630f);
        scoreBox.Find("1/TxtScore").GetComponent<RectTransform>().anchoredPosition = new Vector2(400f, 655f);
        scoreBox.Find("2/TxtScore").GetComponent<RectTransform>().anchoredPosition = new Vector2(455f, 655F);
    }
    public void ChangeTeamUI(int p_team)
    {
        
        bool ON = false;

        // Team 0 lights the left side; any other value lights the right.
        ON = p_team == 0 ? true : false;

        team2V2Obj.transform.Find("Team_Left_On").gameObject.SetActive(ON);
        team2V2Obj.transform.Find("Team_Left_Off").gameObject.SetActive(!ON);

        team2V2Obj.transform.Find("Team_Right_On").gameObject.SetActive(!ON);
        team2V2Obj.transform.Find("Team_Right_Off").gameObject.SetActive(ON);
    }
    public void SetCurrentDartsText(int p_dart, string p_string)
    {
        // Colors come from the exact words "Miss", "Bull" and "DBull"; other non-empty text must
        // contain an "x" followed by a multiplier.
        darts.GetChild(p_dart).GetChild(1).GetComponent<Text>().text = p_string;

        if (p_string == "Miss")
        {
            darts.GetChild(p_dart).GetChild(1).GetComponent<Text>().color = GlobalData.Game_MissColor;
        }
        else if (p_string == "Bull")
        {
            darts.GetChild(p_dart).GetChild(1).GetComponent<Text>().color = GlobalData.Game_BullColor;
        }
        else if (p_string == "DBull")
        {
            darts.GetChild(p_dart).GetChild(1).GetComponent<Text>().color = GlobalData.Game_DBullColor;
        }
        else
        {
            if (!string.IsNullOrEmpty(p_string))
            {
                // Takes the text after the first "x" without spaces, e.g. "20 x 3" gives "3" and
                // the triple color; multipliers other than 1 to 3 keep the previous color.
                string value = System.Text.RegularExpressions.Regex.Split(p_string, "x")[1];
                value = value.Replace(" ", string.Empty);
                if (value == "1")
                {
                    darts.GetChild(p_dart).GetChild(1).GetComponent<Text>().color = GlobalData.Game_SingleColor;
                }
                else if (value == "2")
                {
                    darts.GetChild(p_dart).GetChild(1).GetComponent<Text>().color = GlobalData.Game_DoubleColor;
                }
                else if (value == "3")
                {
                    darts.GetChild(p_dart).GetChild(1).GetComponent<Text>().color = GlobalData.Game_TripleColor;
                }
            }
        }
    }
    #endregion
}
