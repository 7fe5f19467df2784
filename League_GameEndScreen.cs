/*
 * End-of-game screen that, on Open, shows the two teams with the members who played the current
 * match, the result of each played leg, the winning side, bust markers and each player's average
 * rating, then saves LeagueSystem.DATA. Open also schedules KeyOk to run after 30 seconds, so the
 * screen leaves on its own unless OK is pressed first. KeyOk cancels that pending call, moves to
 * the next match when LeagueSystem reports the current one as finished, and returns to the Main
 * screen. The arrow keys only log and play a sound.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 遊戲結束畫面
/// </summary>
public class League_GameEndScreen : League_ScreenBase
{
    [SerializeField]
    GameObject[] teamWins;
    [SerializeField]
    Text[] playerRating;
    [SerializeField]
    GameObject[] bustRawImage;
    [SerializeField]
    League_GameEndItem[] gameEndItems = new League_GameEndItem[9];

    void Start()
    {
    }


    void Update()
    {
    }

    public override void Init()
    {
        print("<color=red><size=25>----GameEndScreen初始化----</size></color>");
    }

    public override void Open()
    {
        print("<color=red><size=25>遊戲結束畫面開啟</size></color>");
        int gameCount = LeagueSystem.DATA.nowGameCount;
        leagueView.SetTeamInformation(0, LeagueSystem.DATA.team1, LeagueSystem.DATA.match_detail[gameCount].team1);
        leagueView.SetTeamInformation(1, LeagueSystem.DATA.team2, LeagueSystem.DATA.match_detail[gameCount].team2);

        // 設定局遊戲資訊
        SetGameLegsInformation();
        // 設定贏家
        SetWinTeam();
        // 設定爆標
        SetBust();
        // 設定平均等級
        SetAverageRating();
        // Stores the serialized league data in PlayerPrefs under the league id, in addition to
        // leagueSystem's own local save.
        PlayerPrefs.SetString(LeagueSystem.DATA.id, LeagueSystem.LeageDataToJson(LeagueSystem.DATA));
        leagueSystem.SaveLeagueDataToLocal();
        // Auto-advances after 30 seconds; KeyOk cancels this if the player confirms first.
        Invoke("KeyOk", 30);
    }

    //****************************************************
    //十字鍵事件和Ok事件聯動
    //****************************************************
    #region 十字鍵和OK事件
    public override void KeyUp()
    {
        print("<color=red><size=25>keyPress : Up</size></color>");
        Game.PlayAudio(AudioName.UI_Move);
    }

    public override void KeyDown()
    {
        print("<color=red><size=25>keyPress : Down</size></color>");
        Game.PlayAudio(AudioName.UI_Scroll);
    }

    public override void KeyRight()
    {
        print("<color=red><size=25>keyPress : Right</size></color>");
        Game.PlayAudio(AudioName.UI_Select);
    }

    public override void KeyLeft()
    {
        print("<color=red><size=25>keyPress : Left</size></color>");
        Game.PlayAudio(AudioName.UI_Cancle);
    }

    public override void KeyOk()
    {
        print("<color=red><size=25>GameEndScreen keyPress : OK</size></color>");
        Game.PlayAudio(AudioName.UI_Enter);
        // Cancelling here stops a manual OK from being followed by a second, scheduled KeyOk.
        if (IsInvoking("KeyOk"))
        {
            CancelInvoke("KeyOk");
        }

        // The leg index resets to 0 and the match index advances only when the current match is
        // reported finished; otherwise the same match continues.
        if (LeagueSystem.IsLeagueGameCountIsEnd())
        {
            LeagueSystem.DATA.nowGameLeg = 0;
            LeagueSystem.DATA.nowGameCount++;
        }

        leagueSystem.ChangScreen(LeagueScreenType.Main);
    }
    #endregion

    /// <summary>
    /// 設定勝利隊伍
    /// </summary>
    private void SetWinTeam()
    {
        // A win code of 1 marks team 1, -1 marks neither team, and any other value marks team 2.
        print("設定勝利隊伍");
        // 設定
        if (LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].win == 1)
        {
            teamWins[0].SetActive(true);
            teamWins[1].SetActive(false);
        }
        else if (LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].win == -1)
        {
            teamWins[0].SetActive(false);
            teamWins[1].SetActive(false);
        }
        else
        {
            teamWins[0].SetActive(false);
            teamWins[1].SetActive(true);
        }
    }

    /// <summary>
    /// 設定爆標
    /// </summary>
    private void SetBust()
    {
        // Bust code 1 shows the first marker, 2 the second, -1 both, and any other value neither.
        print("設定爆標圖片");
        if (LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].bust == 1)
        {
            bustRawImage[0].SetActive(true);
            bustRawImage[1].SetActive(false);
        }
        else if (LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].bust == 2)
        {
            bustRawImage[0].SetActive(false);
            bustRawImage[1].SetActive(true);
        }
        else if (LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].bust == -1)
        {
            bustRawImage[0].SetActive(true);
            bustRawImage[1].SetActive(true);
        }
        else
        {
            bustRawImage[0].SetActive(false);
            bustRawImage[1].SetActive(false);
        }
    }

    /// <summary>
    /// 設定局遊戲資訊
    /// </summary>
    private void SetGameLegsInformation()
    {
        print("設定每局遊戲資訊");
        // nowGameLeg is zero-based, so legs 0 through nowGameLeg are shown. With nowGameLeg at 2,
        // items 0–2 get that leg's game id and win code and every later item is closed. Both legs
        // and gameEndItems must be long enough for this.
        int max = (LeagueSystem.DATA.nowGameLeg + 1);
        for (int i = 0; i < max; i++)
        {
            int gameid = LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].legs[i].game;
            int win = LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].legs[i].win;
            gameEndItems[i].SetData(gameid, win);
        }
        for (int i = max ;i< gameEndItems.Length; ++i)
        {
            gameEndItems[i].Close();
        }
    }

    /// <summary>
    /// 設定平均等級
    /// </summary>
    private void SetAverageRating()
    {
        print("設定平均等級");
        CalsatroRankData calsatroRankData = new CalsatroRankData();
        calsatroRankData.init();

        // There is one label per player up to Game.MaxPlayer, and the rest of the four labels are
        // hidden. Each label shows the CalsatroRankData rank prefix for the parsed average,
        // followed by the average text itself.
        for(int i = 0; i < Game.MaxPlayer; ++i)
        {
            playerRating[i].gameObject.SetActive(true);
            string average = GetAvergeRating(LeagueSystem.DATA.nowGameCount, i);
            if(average == "N/A")
            {
                playerRating[i].text = "N/A";
            }
            else
            {
                playerRating[i].text = calsatroRankData.GetRatingString(float.Parse(GetAvergeRating(LeagueSystem.DATA.nowGameCount, i))) + GetAvergeRating(LeagueSystem.DATA.nowGameCount, i);
            }
        }
        for(int i = Game.MaxPlayer; i < 4; ++i)
        {
            playerRating[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Players 0 and 2 are on team 1 and players 1 and 3 are on team 2. p_player / 2 picks the slot
    /// in that team's rating array: player 0 reads rating_1[0], player 2 rating_1[1], player 1
    /// rating_2[0] and player 3 rating_2[1]. Every leg of the match is scanned, empty ratings are
    /// skipped and the rest are averaged, so ratings "20" and "24" give "22". With no ratings at
    /// all it returns "N/A".
    /// </summary>
    private string GetAvergeRating(int p_gameCount,int p_player)
    {
        float count = 0;
        int rating_count = 0;
        int team = 0;
        if(p_player == 0 || p_player == 2)
        {
            team = 0;
        }
        else
        {
            team = 1;
        }
        for (int i = 0, max = LeagueSystem.DATA.match_detail[p_gameCount].legs.Length; i < max; ++i)
        {
            if(team == 0)
            {
                if (LeagueSystem.DATA.match_detail[p_gameCount].legs[i].rating_1[p_player / 2] != string.Empty)
                {
                    count += float.Parse(LeagueSystem.DATA.match_detail[p_gameCount].legs[i].rating_1[p_player / 2]);
                    rating_count++;
                }
            }
            else if (LeagueSystem.DATA.match_detail[p_gameCount].legs[i].rating_2[p_player / 2] != string.Empty)
            {
                count += float.Parse(LeagueSystem.DATA.match_detail[p_gameCount].legs[i].rating_2[p_player / 2]);
                rating_count++;
            }

        }
        if (rating_count == 0) return "N/A";
        count = count / rating_count;
        return count.ToString();
    }

}
