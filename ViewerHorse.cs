/*
 * Drives the horse-race scoreboard. Each player slot's horse slides right 50 units per step in a
 * per-frame coroutine, a marker line stays ahead of the leading horse, and per-dart hit scores
 * appear beside it. State lives in the serialized arrays, which are indexed by player slot and
 * must hold at least four entries because Awake walks four slots. Awake finds the round text
 * before Start writes the first round into it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ViewerHorse : ViewerBase {

	//  playerIcon
	public Transform[] PlayerIcon;

	//  players
	[SerializeField]
	private Transform[] players;

	//  PlayerName
	[SerializeField]
	private Text[] PlayerName;

	//  最高一位玩家所走step数
	[SerializeField]
	private Text highestStepText;

    //  horses
    [SerializeField]
    private Image[] horses;

    //  line
    [SerializeField]
    private Image line;

    // arrow
    [SerializeField]
    private RectTransform arrowRectTransform;

    /// <summary>
    /// Indexed by dart number. SetScoreStatus toggles each tip's parent object and sets the
    /// Animator on the tip itself, so every entry needs an Animator.
    /// </summary>
    [SerializeField]
    private GameObject[] dartTip;

    /// <summary>
    /// Paired with dartTip by the same dart index. Each entry needs a child named HitDartsText
    /// holding a Text, and all entries are hidden in Awake.
    /// </summary>
    [SerializeField]
    private GameObject[] hitDart;

    //  马每移动一格的时间，用马往右边爬来表示
    [SerializeField]
    private float horseMoveOneStepNeedTime = 0.2f;


    /// <summary>
    /// Read by ShowCurrentPlayerHorse for slots below Game.MaxPlayer. Each Animator takes an
    /// integer Status parameter set from AnimationStatus.
    /// </summary>
    [SerializeField]
    private Animator[] playerAnimator = new Animator[4];


    // 标题点亮玩家
    [SerializeField]
    private Texture[] titleFlag = new Texture[4];

    protected override void Awake()
    {
        // Falls back to a child named TxtRound when the field was not assigned, since Start and
        // SetNowRound write to it.
        if (txtRound == null)
        {
            if (transform.Find("TxtRound"))
            {
                txtRound = transform.Find("TxtRound").GetComponent<Text>();
            }
        }


		highestStepText.text = 0.ToString ();

        // Always walks four slots, so horses, PlayerIcon and players need four entries. Slots at
        // or above Game.MaxPlayer are hidden, for example slots 2 and 3 when MaxPlayer is 2.
        for (int i = 0; i < 4; i++)
        {
			if ( i < Game.MaxPlayer)
			{
                horses[i].gameObject.SetActive(true);
			    PlayerIcon[i].gameObject.SetActive(true);
			    players[i].gameObject.SetActive(true);
			}
			else
			{
                horses[i].gameObject.SetActive(false);
			    PlayerIcon[i].gameObject.SetActive(false);
			    players[i].gameObject.SetActive(false);
			}
        }

        for (int i = 0; i < hitDart.Length; i++)
        {
            hitDart[i].SetActive(false);
        }
       

    }

    protected override void Start(){
        base.Start();
        txtRound.text = "1/" + Game.MaxRound;
    }

	//  设置玩家图标
	public void setPlayerIcon(int player, Sprite image){
		PlayerIcon [player].GetComponent<Image> ().sprite = image;
	}

	//  设置玩家名
	public void setPlayerName(int p_number,string p_name){
		players [p_number].Find ("Name").GetComponent<Text>().text = p_name;
	}

    //  设置玩家分数
    public void setPlayerScore(int p_number, int p_Score){
		players [p_number].Find ("Score").GetComponent<Text>().text = p_Score.ToString();
	}

	//  dartTip, dartDamageTip设置飞镖信息
	public void setDartsWord(int player, int darts, string score){
		//在马车界面不显示本局飞镖信息
	}

	//set round
	public void SetNowRound(int round){
		txtRound.text = round.ToString () + "/" + Game.MaxRound;
	}

    /// <summary>
    /// Left empty, so score-box calls inherited from ViewerBase change nothing in this view.
    /// </summary>
    public override void SetScoreBoxAmount(int amount) { }
    public override void SetScoreBoxNames(int whichBox, string name) { }
    public override void SetScoreBoxScores(params int[] score) { }
    public override void SetScoreBoxScores(int whichBox, int score) { }
    public override void SelectScoreBox(Image whichBox) { }
    public override void SelectScoreBox(int whichBox) { }


    /// <summary>
    /// 设置当前分数 扣分做特殊处理
    /// </summary>
    /// <param name="p_darts">飞镖数</param>
    /// <param name="p_score">分数</param>
    /// <param name="p_currentPlayer">当前玩家</param>
    //  设置玩家各个dart的扣分
    public void SetScoreStatus(int p_darts, string p_score, int p_currentPlayer = 0){
		// The literal Reset brings the dart tip back and hides the hit panel. Any other string
		// hides the tip and shows that string as the hit score.
		if (p_score == "Reset") {
		    dartTip [p_darts].transform.parent.gameObject.SetActive (true);
			hitDart[p_darts].gameObject.SetActive(false);
		} else {
		    dartTip [p_darts].transform.parent.gameObject.SetActive (false);
			hitDart[p_darts].gameObject.SetActive(true);
			hitDart[p_darts].transform.Find("HitDartsText").GetComponent<Text>().text = p_score;
		}

		// p_currentPlayer is one-based, and 0 leaves the Animator untouched; player 2 sets Darts
		// to 1.
		if (p_currentPlayer != 0) {
			dartTip [p_darts].GetComponent<Animator>().SetInteger("Darts", p_currentPlayer-1);
		}
    }

    //  马移动一步 玩家移动一步
    public void MovePlayerHorse(int p_player, int p_moveStep){
		StartCoroutine(IEMovePlayerHorse(p_player, p_moveStep));
    }
	
	/// <summary>
	/// Moves the horse 50 units per step over horseMoveOneStepNeedTime seconds per step: 3 steps at
	/// 0.2 s run for 0.6 s and end 150 units right of the start.
	/// </summary>
	IEnumerator IEMovePlayerHorse(int p_player, int p_moveStep){
		float _tempTime = 0;
		float _percent = 1f;
		RectTransform horseRectTransform = horses [p_player].GetComponent<RectTransform> ();
		float _horseX = horseRectTransform.anchoredPosition.x;
		float _horseY = horseRectTransform.anchoredPosition.y;

        horseRectTransform.sizeDelta = new Vector2(300f, 330f);

		while (_tempTime < horseMoveOneStepNeedTime * p_moveStep) {
			// The fraction is taken before deltaTime is added, so it stays below 1 inside the
			// loop, and the line after the loop snaps to the exact end. With 0 or negative steps
			// the loop never runs and the horse jumps straight there.
			_percent = _tempTime / (horseMoveOneStepNeedTime * p_moveStep);
			_tempTime += Time.deltaTime;
            horseRectTransform.anchoredPosition = new Vector2(_horseX + _percent * (50*p_moveStep), _horseY);
			yield return null;
		}
        horseRectTransform.anchoredPosition = new Vector2(_horseX + 50 * p_moveStep, _horseY);
	}


    //    用于赢家快速往前走
    public void MovePlayerHorse_Winner(int p_player){
		StartCoroutine(IEMovePlayerHorse_Winner(p_player));
	}

	/// <summary>
	/// Same shape as IEMovePlayerHorse, but a fixed 0.5 s run covers 750 units whatever the step
	/// count, and the horse is also set to the large size.
	/// </summary>
	IEnumerator IEMovePlayerHorse_Winner(int p_player){
		//0.5s 跑750
		float _tempTime = 0;
		float _percent = 1f;
        RectTransform horseRectTransform = horses[p_player].GetComponent<RectTransform>();
        float _horseX = horseRectTransform.anchoredPosition.x;
		float _horseY = horseRectTransform.anchoredPosition.y;

		horseRectTransform.sizeDelta = new Vector2(300f, 330f);
		
        while (_tempTime < 0.5f)
        {
			_percent = _tempTime / 0.5f;
			_tempTime += Time.deltaTime;
            horseRectTransform.anchoredPosition = new Vector2(_horseX + _percent * (750f), _horseY);
			yield return null;
		}
        horseRectTransform.anchoredPosition = new Vector2(_horseX + 750f, _horseY);
    }

	// 右边线跟随着比例大的玩家走动
	public void LineMove(int p_fastPlayer){
		// The line target is the horse's x plus 150 plus 90 per slot index, so for slot 1 at x 100
		// it is 340. LineMove only pushes the line right, never back.
		if (line.GetComponent<RectTransform> ().anchoredPosition.x < horses [p_fastPlayer].GetComponent<RectTransform> ().anchoredPosition.x + 200 + 90 * p_fastPlayer - 50) {
    		line.GetComponent<RectTransform> ().anchoredPosition
    		= new Vector2(horses [p_fastPlayer].GetComponent<RectTransform>().anchoredPosition.x + 200 + 90*p_fastPlayer - 50,
    			line.GetComponent<RectTransform> ().anchoredPosition.y);
		}
    }

	public void LineBack(int p_fastPlayer){
		// Unlike LineMove, this sets the target unconditionally, so it can move the line left.
		line.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (horses [p_fastPlayer].GetComponent<RectTransform> ().anchoredPosition.x + 200 + 90*p_fastPlayer - 50, line.GetComponent<RectTransform> ().anchoredPosition.y);
	}

	//  highestStepText
	public void ChangeHighestStepText(int p_Step){

		// Steps are capped at 25. At 25 the literal b is shown with a wider 388 by 200 grid cell;
		// otherwise the number is shown with 100 by 173.7 cells, so the text object needs a
		// GridLayoutGroup.
		if (p_Step > 25) {
			p_Step = 25;
		}

		if (p_Step == 25) {
			highestStepText.GetComponent<GridLayoutGroup> ().cellSize = new Vector2 (388f, 200f);
			highestStepText.text = "b";
		} else {
			highestStepText.GetComponent<GridLayoutGroup> ().cellSize = new Vector2 (100f, 173.7f);
			highestStepText.text = p_Step.ToString();
		}

	}

	// 根据玩家改变指针位置
	public void ChangeArrowPosition(int p_Player){
	    // Reparenting makes the arrow ride along with the horse's movement, and the anchored
	    // position is then set relative to the new parent.
	    arrowRectTransform.SetParent(horses [p_Player].GetComponent<RectTransform>());
	    arrowRectTransform.anchoredPosition = new Vector2(150f, -65f);
	}

    private enum AnimationStatus {
        Normal = 0,
        Run = 1,
        Dark = 2,
    }

	public void ShowCurrentPlayerHorse(int p_player){
        for (int i = 0; i < Game.MaxPlayer; i++)
        {
            if (i == p_player)
            {
                playerAnimator[i].SetInteger("Status", (int)AnimationStatus.Run);
            } else
            {
                playerAnimator[i].SetInteger("Status", (int)AnimationStatus.Dark);
            }
        }
	}

	public void SetPlayerStepText(int p_Player, int p_Step)
    {
        // Writes to the same Score child as setPlayerScore, so step count and score share one text
        // field.
        players[p_Player].Find("Score").GetComponent<Text>().text = p_Step.ToString();
    }

	public void ShowCurrenPlayerIcon(int p_player)
    {
        for (int i = 0; i < Game.MaxPlayer; i++)
        {
            if (i == p_player){
                players[i].Find("Mask").gameObject.SetActive(false);
                PlayerIcon[i].GetComponent<Image>().enabled = true;
            } else {
                players[i].Find("Mask").gameObject.SetActive(true);
                PlayerIcon[i].GetComponent<Image>().enabled = false;
                
            }
        }
    }

	// 改变马的大小
	public void ChangeHorseSize(int p_LargerPlayer)
	{
	    // Keeps each horse's x and resets y to a lane at -145 minus 90 per slot. The larger horse
	    // sits 50 higher, so slot 2 goes to -275 instead of -325.
	    for (int i = 0; i < Game.MaxPlayer; i++)
        {
            RectTransform horseRectTransform = horses[i].GetComponent<RectTransform>();
            float _horseX = horseRectTransform.anchoredPosition.x;
            if (i == p_LargerPlayer)
            {
                horseRectTransform.sizeDelta = new Vector2(300f, 330f);
                horseRectTransform.anchoredPosition = new Vector2(_horseX, -145 - 90 * i + 50);
            } else
            {
                horseRectTransform.sizeDelta = new Vector2(200f, 220f);
                horseRectTransform.anchoredPosition = new Vector2(_horseX, -145 - 90 * i);

            }
        }
	}

    public void SetTitleFlag(int p_currentPlayer)
    {
        // Swaps the texture of the RawImage on the step text's parent for the flag at the player's
        // index.
        highestStepText.transform.parent.GetComponent<RawImage>().texture = titleFlag[p_currentPlayer];
    }


    public void ShowCurrentPlayerLine(int p_currentPlayer)
    {
        // Walks all four slots regardless of Game.MaxPlayer, and each horse needs a child named
        // Line.
        for (int i = 0; i < 4; i++)
        {
            if (i == p_currentPlayer)
            {
                horses[i].transform.Find("Line").gameObject.SetActive(true);
            } else
            {
                horses[i].transform.Find("Line").gameObject.SetActive(false);
            }
        }
    }
}
