/*
 * Drives the Cricket Count-Up game screen. Game logic calls its public setters to push the game
 * name, round, per-round scores, current player, score, MPR and dart results into UI elements
 * wired in the Inspector. Setters that take a player index use it to pick from parallel per-player
 * arrays of textures, colors and frames, so each array needs an entry for every seat in play.
 * SetHitZone clears all seven zones before lighting the ones for the round. The three dart slots
 * under dartsTip are reached both by child order and by the child names "0", "1" and "2", so that
 * hierarchy must keep both in step.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class ViewerCricketCountUp : ViewerBase
{
    [SerializeField] private RawImage photoFrame;                                 //鏡頭圖片
    [SerializeField] private Texture[] dartsTexture;                              //飛鏢圖片
    [SerializeField] private Transform dartsTip;                                  //飛鏢提示
    [SerializeField] private RawImage dartsFrame;                                 //飛鏢框框
    [SerializeField] private Texture[] dartsFrameTextures;                        //飛鏢框框圖片
    [SerializeField] private RawImage nowPlayerScoreIcon;                         //現在玩家分數Icon
    [SerializeField] private Texture[] nowPlayerScoreIconTextures;                //現在玩家分數IconTexture
    /// <summary>
    /// Only entries 0–6 are used; entry 6 is the zone that gets the Dbull highlight textures.
    /// </summary>
    [SerializeField] private Text[] hitZones;                                     //打擊區塊
    /// <summary>
    /// Parallel to hitZones; each needs a RawImage and a UTweenAlpha, and entry 6 also needs a
    /// child named "DBull" carrying both.
    /// </summary>
    [SerializeField] private GameObject[] hitZoneSelects;                         //區塊選到
    [SerializeField] private Text nowPlayerName;                                  //現在玩家的名子
    [SerializeField] private Text nowRound;                                       //現在回合數
    [SerializeField] private Text MaxRound;                                       //最大回合數
    [SerializeField] private Text nowMPR;                                         //現在的平均分數
    [SerializeField] private Text gameName;                                       //遊戲名稱
    /// <summary>
    /// Indexed by player (0–3) to tint the active hit zones.
    /// </summary>
    [SerializeField] private Color32[] playerColor = new Color32[4];              //玩家色塊
    [SerializeField] private Texture[] photoFrameTexture = new Texture[4];        //玩家鏡頭
    /// <summary>
    /// Each child is a Text for the round label and has a child named "Text" for that round's
    /// score.
    /// </summary>
    public Transform RoundScores;                                                 //回合的分數
    public Transform nowPlayerScore;                                              //現在玩家分數

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// 設定遊戲名稱
    /// </summary>
    public void SetGameName()
    {
        gameName.text = Game.GAME_NAME;
    }

    /// <summary>
    /// 回合分數
    /// </summary>
    public void SetRoundScore(int p_Array,int p_currenRound,int p_Round,int p_score)
    {
        // Round labels are 1-based, e.g. p_Round 0 shows "R1" in row p_Array.
        RoundScores.GetChild(p_Array).GetComponent<Text>().text = "R" + (p_Round + 1);
        RoundScores.GetChild(p_Array).Find("Text").GetComponent<Text>().text = p_score.ToString();

        // Only the row for the current round turns yellow; every other row is reset to white on
        // each call, so an earlier highlight does not linger.
        if (p_currenRound == p_Round)
        {
            RoundScores.GetChild(p_Array).GetComponent<Text>().color = new Color(1, 1, 0, 1);
        }
        else
        {
            RoundScores.GetChild(p_Array).GetComponent<Text>().color = Color.white;
        }
    }

    /// <summary>
    /// 設定現在的玩家名子
    /// </summary>
    /// <param name="p_playerName">玩家名子</param>
    public void SetNowPlayerName(string p_playerName)
    {
        nowPlayerName.text = p_playerName.ToString();
    }

    /// <summary>
    /// 設定現在回合數
    /// </summary>
    /// <param name="p_nowRound">現在回合數</param>
    public void SetNowRound(int p_nowRound)
    {
        // Both labels are 1-based against Game.MaxRound, e.g. p_nowRound 2 with a MaxRound of 8
        // shows "3" and "/ 8".
        nowRound.text = (p_nowRound + 1).ToString();
        MaxRound.text = "/ " + Game.MaxRound.ToString();
    }

    /// <summary>
    /// 設定玩家平均擊打分數
    /// </summary>
    /// <param name="p_playerHitDartsCount">已經打的總數</param>
    public void SetNowMPR(int[] p_playerHitDartsCount, int p_currentRound, int p_currentDarts)
    {
        float MPR = 0;
        float hitZoneTotalScore = 0;
        float koun = 0;
        // Entries of -1 count as empty slots and are left out of both the total and the count.
        for (int i = 0; i < p_playerHitDartsCount.Length; i++)
        {
            if (p_playerHitDartsCount[i] != -1)
            {
                hitZoneTotalScore += p_playerHitDartsCount[i];
                koun++;
            }
        }

        // With an empty array or all entries -1 the divisor becomes 1, so MPR comes out as 0
        // rather than NaN.
        if(koun == 0){
            koun = 1;
        }

        // MPR is the mean marks per dart times three darts, e.g. [2, 1, -1, 3] gives 6 / 3 = 2,
        // then 2 * 3 = 6.
        MPR = hitZoneTotalScore / koun;
        MPR *= 3;

        // Invariant culture fixes '.' as the separator, so the split below always yields two
        // parts.
        string MPText = MPR.ToString("0.00", CultureInfo.InvariantCulture);

        string[] MPRtemp = Regex.Split(MPText, "\\.");

        // Whole numbers drop the ".00", so 6.00 shows "6" while 1.50 stays "1.50".
        if (MPRtemp[1] == "00")
        {
            nowMPR.text = MPRtemp[0];
        }
        else
        {
            nowMPR.text = MPText;
        }
    }

    /// <summary>
    /// 打擊區塊顯示
    /// </summary>
    /// <param name="p_currentRound">現在回合</param>
    /// <param name="p_currentPlayer">現在玩家</param>
    public void SetHitZone(int p_currentRound, int p_currentPlayer)
    {
        // Clearing first leaves only this round's zone(s) lit.
        CloseAllHitZone();

        // Round index 7 lights all seven zones at once; rounds 0–6 light only the zone whose index
        // equals the round, so p_currentRound must be 0–7.
        if (p_currentRound == 7)
        {
            for (int i = 0; i < 7; i++)
            {
                hitZones[i].color = playerColor[p_currentPlayer];
                // Zones 0–5 take the standard highlight and zone 6 the Dbull one; the path ends in
                // the 1-based player number, e.g. player 2 loads "..._03".
                if (i != 6)
                {
                    hitZoneSelects[i].GetComponent<RawImage>().texture = Resources.Load("Texture/Games/CricketCountup/Frame_target_high_light_0" + (p_currentPlayer + 1)) as Texture;
                    // The alpha tweens are reset here only in the all-zones path; the single-zone
                    // path below leaves them as they are.
                    hitZoneSelects[i].GetComponent<UTweenAlpha>().ReSetToStart();
                }
                else
                {
                    hitZoneSelects[i].GetComponent<RawImage>().texture = Resources.Load("Texture/Games/CricketCountup/Frame_target_high_light_Dbull_0" + (p_currentPlayer + 1)) as Texture;
                    hitZoneSelects[i].GetComponent<UTweenAlpha>().ReSetToStart();
                    hitZoneSelects[i].transform.Find("DBull").GetComponent<RawImage>().texture = Resources.Load("Texture/Games/CricketCountup/Frame_target_high_light_Dbull_0" + (p_currentPlayer + 1)) as Texture;
                    hitZoneSelects[i].transform.Find("DBull").GetComponent<UTweenAlpha>().ReSetToStart();
                }
                hitZoneSelects[i].SetActive(true);
            }
        }
        else
        {
            hitZones[p_currentRound].color = playerColor[p_currentPlayer];
            if (p_currentRound != 6)
            {
                hitZoneSelects[p_currentRound].GetComponent<RawImage>().texture = Resources.Load("Texture/Games/CricketCountup/Frame_target_high_light_0" + (p_currentPlayer + 1)) as Texture;
            }
            else
            {
                hitZoneSelects[p_currentRound].GetComponent<RawImage>().texture = Resources.Load("Texture/Games/CricketCountup/Frame_target_high_light_Dbull_0" + (p_currentPlayer + 1)) as Texture;
                hitZoneSelects[p_currentRound].transform.Find("DBull").GetComponent<RawImage>().texture = Resources.Load("Texture/Games/CricketCountup/Frame_target_high_light_Dbull_0" + (p_currentPlayer + 1)) as Texture;
            }
            hitZoneSelects[p_currentRound].SetActive(true);
        }
    }

    /// <summary>
    /// 隱藏所有區塊
    /// </summary>
    private void CloseAllHitZone()
    {
        // Restores every zone label to the neutral color and hides every highlight; both arrays
        // need at least seven entries.
        for (int i = 0; i < 7; i++)
        {
            hitZones[i].color = new Color32(236, 236, 236, 255);
            hitZoneSelects[i].SetActive(false);
        }
    }

    /// <summary>
    /// 設定現在的分數
    /// </summary>
    public void SetNowPlayerScore(int p_score, int p_currentPlayer)
    {
        // The icon texture follows the player index; the score is written as plain integer text.
        nowPlayerScoreIcon.texture = nowPlayerScoreIconTextures[p_currentPlayer];
        nowPlayerScore.GetComponent<Text>().text = p_score.ToString();
    }

    /// <summary>
    /// 設定飛鏢提示
    /// </summary>
    public void SetDartsTip(int p_currentPlayer)
    {
        // The player index goes to the "Darts" integer of the Animator on each of the first three
        // children.
        dartsTip.GetChild(0).GetComponent<Animator>().SetInteger("Darts", p_currentPlayer);
        dartsTip.GetChild(1).GetComponent<Animator>().SetInteger("Darts", p_currentPlayer);
        dartsTip.GetChild(2).GetComponent<Animator>().SetInteger("Darts", p_currentPlayer);
    }

    /// <summary>
    /// 玩家變換鏡頭
    /// </summary>
    public void ChangePhotoFrame(int p_currentPlayer)
    {
        photoFrame.texture = photoFrameTexture[p_currentPlayer];
    }

    /// <summary>
    /// 選擇玩家
    /// </summary>
    /// <param name="whichBox">玩家的按鈕</param>
    public override void SelectScoreBox(int whichBox)
    {
        // Out-of-range indices change nothing; otherwise only the chosen box hides its "Mask"
        // child and every other box shows it.
        if (whichBox < boxs.Length)
        {
            foreach (Image scorebox in boxs)
            {
                GameObject scoreboxmask = scorebox.transform.Find("Mask").gameObject;
                if (scorebox == boxs[whichBox])
                {
                    scoreboxmask.SetActive(false);
                }
                else
                {
                    scoreboxmask.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// 變換飛鏢畫框
    /// </summary>
    /// <param name="p_currentPlayer">現在的玩家</param>
    public void ChangeDartsFrame(int p_currentPlayer)
    {
        dartsFrame.texture = dartsFrameTextures[p_currentPlayer];
    }

    /// <summary>
    /// 變換飛鏢圖片
    /// </summary>
    /// <param name="p_currentPlayer">現在的玩家</param>
    public void ChangeDartsImage(int p_currentPlayer)
    {
        for (int i = 0; i < 3; i++)
        {
            // The slots are found by the names "0"–"2" here, while SetScoreStatus and SetDartsTip
            // use child order.
            dartsTip.transform.Find("" + i).GetComponent<RawImage>().texture = dartsTexture[p_currentPlayer];
        }
    }

    /// <summary>
    /// Maps player 0–3 to a color name; any other index returns an empty string.
    /// </summary>
    private string GetName(int p_currentPlayer)
    {
        string playerName = string.Empty;
        switch (p_currentPlayer)
        {
            case 0:
                playerName = "Yellow";
                break;

            case 1:
                playerName = "Red";
                break;

            case 2:
                playerName = "Green";
                break;

            case 3:
                playerName = "Blue";
                break;
        }
        return playerName;
    }

    /// <summary>
    /// 在飛鏢上設定擊打區塊
    /// </summary>
    public void SetScoreStatus(int p_darts, string p_score, bool p_isHit = true)
    {
        // The two bull codes are shown as words; any other score string is displayed as passed in.
        if (p_score == "25x1")
        {
            p_score = "Bull";
        }

        if (p_score == "25x2")
        {
            p_score = "DBull";
        }

        // "Reset" re-shows the slot's dart image with empty text; any other value hides the image
        // and shows the score text instead.
        if(p_score == "Reset")
        {
            dartsTip.GetChild(p_darts).gameObject.SetActive(true);
            dartsTip.GetChild(p_darts).GetComponent<RawImage>().enabled = true;
            dartsTip.GetChild(p_darts).GetChild(0).GetComponent<Text>().text = string.Empty;
        }
        else
        {
            dartsTip.GetChild(p_darts).gameObject.SetActive(true);
            dartsTip.GetChild(p_darts).GetComponent<RawImage>().enabled = false;
            dartsTip.GetChild(p_darts).GetChild(0).GetComponent<Text>().text = p_score;
        }

        // Misses turn grey and hits white; this runs for "Reset" too, on the now empty text.
        dartsTip.GetChild(p_darts).GetChild(0).GetComponent<Text>().color = p_isHit ? new Color32(255, 255, 255, 255) : new Color32(130, 130, 130, 255);
    }


    public void SetPlayerHead(int p_Player, Texture2D p_head)
    {
        // Head slots are named 1-based under scoreBox, e.g. player 0 resolves "1/headMask/head".
        scoreBox.Find((p_Player + 1) + "/headMask/head").GetComponent<RawImage>().texture = p_head;
    }

    public void SetNowPlayerHead(Texture2D p_head)
    {
        // Each call builds a new Sprite covering the whole texture with a centered pivot.
        transform.Find("PlayerIconMask/PlayerIcon").GetComponent<Image>().sprite = Sprite.Create(p_head, new Rect(0, 0, p_head.width, p_head.height), new Vector2(0.5f, 0.5f));
    }
}
