/*
 * Runs the league match main screen. It shows the selected match's legs, its rating limits and its
 * handicap text, takes team members by card swipe, and moves on to the coin toss once both teams
 * have enough logged-in players. Open fills the view from LeagueSystem.DATA for the current match,
 * and the static isSurrenderScreenBack flag decides whether the login state is reset or kept.
 * Update polls the card reader; a swiped card starts IE_memberLogin, which retries the server
 * login, checks team membership, login order and rating limits, and then records the player in
 * PlayerInfoPool, Game.Player and the match data. The counters teamJoinPlayer and
 * teamJoinPlayerRank are shared by the login coroutine and the key handlers, and KeyOk uses them
 * to decide whether play may begin. When the league has ended, Open shows the winning side, and
 * KeyOk stores the result locally and starts the upload before it returns to the menu.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using MileRia.Assets.Script.Init.Network;

/// <summary>
/// Screen state machine entry for the league's main view; LeagueSystem calls Init, Open and the
/// Key* handlers, and this class reads and writes the shared LeagueSystem.DATA for the current
/// match.
/// </summary>
public class League_MainScreen : League_ScreenBase
{
    /// <summary>
    /// 主畫面
    /// </summary>
    //==================================================================================================Private屬性

    /// <summary>
    /// 現在在看的比賽index
    /// </summary>
    private int nowGameCount = 0;

    /// <summary>
    /// 該隊最高可以允許登入幾名玩家
    /// </summary>
    [SerializeField]
    private int maxPlayer = 0;

    /// <summary>
    /// 隊伍現在已登入幾名玩家
    /// index 0: team1
    /// index 1 :team2
    /// </summary>
    [SerializeField]
    private int[] teamJoinPlayer;

    /// <summary>
    /// 隊伍現在已登入玩家的等級
    /// index 0: team1
    /// index 1: team2
    /// </summary>
    [SerializeField]
    private float[] teamJoinPlayerRank;

    /// <summary>
    /// 是否有開啟PopUp視窗
    /// </summary>
    private bool isOpenPopUp = false;

    /// <summary>
    /// 存放當前登入玩家的卡號
    /// </summary>
    private string[] m_loginedcards;

    /// <summary>
    /// 聯賽勝隊特效
    /// </summary>
    [SerializeField]
    private GameObject[] winTeamEffect;

    /// <summary>
    /// 選擇提示
    /// </summary>
    [SerializeField]
    private GameObject selectTip;

    /// <summary>
    /// 返回提示
    /// </summary>
    [SerializeField]
    private GameObject backTip;

    /// <summary>
    /// 投降提示
    /// </summary>
    [SerializeField]
    private GameObject surrenderTip;

    /// <summary>
    /// 確定提示
    /// </summary>
    [SerializeField]
    private GameObject confirmTip;

    /// <summary>
    /// 1對1 等級限制區塊
    /// </summary>
    [SerializeField]
    private GameObject rank_1V1;

    /// <summary>
    /// 2對2 等級限制區塊
    /// </summary>
    [SerializeField]
    private GameObject rank_2V2;

    /// <summary>
    /// 讓級讓分提示文字
    /// </summary>
    [SerializeField]
    private UnityEngine.UI.Text handicapText;

    /// <summary>
    /// 平手顯示物件
    /// </summary>
    [SerializeField]
    private GameObject drawObj;

    /// <summary>
    /// 每場比賽資訊
    /// </summary>
    [SerializeField]
    private League_GameInformation[] gameInformations = new League_GameInformation[9];

    /// <summary>
    /// 每局比賽資訊
    /// </summary>
    [SerializeField]
    private League_GameInformation_Leg[] gameInformationLegs = new League_GameInformation_Leg[7];
    //==================================================================================================Private屬性


    //==================================================================================================Public屬性
    /// <summary>
    /// 是否為 遊戲成績畫面返回
    /// </summary>
    public static bool isSurrenderScreenBack = false;
    //==================================================================================================Public屬性

    //==================================================================================================Unity內建方法
    #region Unity內建方法

    private void Start()
    {
        // The coroutine returns at once when LeagueSystem.isDownLoadTeamTexture is already set, so
        // coming back to this screen does not download the team icons again.
        StartCoroutine(IE_DownLoadTeamTexture());
    }

    private void Update()
    {
        // Card polling is skipped while PopupSystem reports loading, when START_LEAGUE_SCREEN_TYPE
        // is not 0, and after the league has ended, so no logins are taken on the result view.
        if (!PopupSystem.isLoading() && LeagueSystem.START_LEAGUE_SCREEN_TYPE == 0 && !LeagueSystem.IsLeagueIsEnd())
            CheckCardLogin();
    }

    #endregion
    //==================================================================================================Unity內建方法

    //==================================================================================================Public方法
    /// <summary>
    /// 取得目前隊伍的玩家數量
    /// </summary>
    /// <param name="p_team"> 哪隊 team1 = 0 </param>
    /// <returns></returns>
    public int GetTeamJoinPlayer(int p_team)
    {
        // Index 0 is team1 and index 1 is team2. Open replaces the array unless the screen is
        // coming back from the surrender screen, so the count only covers logins since the last
        // reset.
        return teamJoinPlayer[p_team];
    }

    /// <summary>
    /// 開啟主畫面
    /// </summary>
    public override void Open()
    {
        // Open must run before any key handler or login. It sets maxPlayer, the local match index
        // and, on a fresh open, the login arrays that those handlers index into.
        print("<color=red><size=25>主畫面開啟</size></color>");

        // When coming back from the score/surrender screen the logged-in players are kept; every
        // other open clears the pool before new logins are taken.
        if (!isSurrenderScreenBack)
        {
            PlayerInfoPool.ClearAll();
        }

        // The local copy starts Up/Down browsing at the match that is actually being played;
        // browsing changes only this copy.
        nowGameCount = LeagueSystem.DATA.nowGameCount;
        //清除聯賽勝隊特效
        CloseWinTeam();

        // The finished-league branch runs before the lookups below, so they all use the adjusted
        // index.
        if (LeagueSystem.IsLeagueIsEnd())
        {
            // This decrements the shared DATA index itself, not only the local copy, so every
            // later lookup in Open, such as maxPlayer, the rank limits and the handicap, uses the
            // stepped-back match.
            LeagueSystem.DATA.nowGameCount--;
            nowGameCount = LeagueSystem.DATA.nowGameCount;
            //播放聯賽勝隊特效
            SetWinTeam();
        }

        //關閉上下左右提示
        ArrowTip(!LeagueSystem.IsLeagueIsEnd());

        //取得當場遊戲可以有幾個人登入
        maxPlayer = LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].player_count;

        //設定最大最小等級限制
        SetRankLimit();

        //設定讓級讓分提示
        SetHandICAP();

        //顯示聯賽名稱
        leagueView.SetGameName("Match");

        //設定隊伍局數比分
        leagueView.SetTotalSetScore(LeagueSystem.DATA.score1, LeagueSystem.DATA.score2);

        //取得聯賽明細
        UpdateGameInformation_Leg_Detail(LeagueSystem.DATA.nowGameCount);

        //取得比賽明細
        UpdateGameInformation_Deteail(LeagueSystem.DATA.nowGameCount);

        //更新選擇框
        Update_GameInformaion_SelectEffect(LeagueSystem.DATA.nowGameCount);

        //取得聯賽標題
        leagueView.SetLeagueTitle(LeagueSystem.DATA.season + LeagueSystem.DATA.name);

        //設定隊伍資訊
        leagueView.SetTeamInformation(0, LeagueSystem.DATA.team1, null);
        leagueView.SetTeamInformation(1, LeagueSystem.DATA.team2, null);
        LeagueSystem.s_isplayerchange = false;

        // Fresh login state: four card slots, one player counter and one rating total per team,
        // and Game.Player sized to player_count * 2, so player_count 2 gives four entries. On the
        // way back from the surrender screen all of this is kept, and only the flag is cleared, so
        // the following Open starts fresh.
        if (!isSurrenderScreenBack)
        {
            //清除所有玩家登入的卡號
            m_loginedcards = new string[4];

            //設定該隊現有幾名玩家
            teamJoinPlayer = new int[2];

            //設定該隊現有幾名玩家的等級
            teamJoinPlayerRank = new float[2];

            //設定遊戲系統 有多少玩家
            Game.Player = new PlayerObject[LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].player_count * 2];

            //清除玩家姓名欄位
            leagueView.ClearJoindPlayer();

            //登入區塊
            leagueView.JoinPlayerInit();
        }
        else
            isSurrenderScreenBack = false;

        // Saves locally once the league is under way: either both the leg index and the match
        // index are non-zero, or a "LeagueIngID" + id key already exists in PlayerPrefs. Because
        // of the AND, match 0 with leg 3 saves only if that key exists.
        if ((LeagueSystem.DATA.nowGameLeg != 0 && LeagueSystem.DATA.nowGameCount != 0) || !string.IsNullOrEmpty(PlayerPrefs.GetString("LeagueIngID" + LeagueSystem.DATA.id)))
        {
            leagueSystem.SaveLeagueDataToLocal();
        }

        if (LeagueSystem.IsLeagueIsEnd())
        {
            // The finished view shows no joined players, even when they were kept from the
            // surrender screen.
            leagueView.ClearJoindPlayer();
            // On the finished-league view KeyOk runs by itself after 30 seconds; a manual KeyOk
            // cancels this pending Invoke so the result is not saved and uploaded twice.
            Invoke("KeyOk", 30f);
        }

        LeagueSystem.isChangePlayer_2And3 = false;

    }

    //==================================================================================================Public方法

    //==================================================================================================Private方法
    /// <summary>
    /// 設定讓級讓分提示
    /// </summary>
    private void SetHandICAP()
    {
        print("設定讓級讓分提示");

        // The handicap text follows the current match's is_let_rating_score flag and uses the
        // localization keys League_HandICAP and League_NotHandICAP.
        if (LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].is_let_rating_score)
            handicapText.text = ScriptLocalization.Get("League_HandICAP");
        else
            handicapText.text = ScriptLocalization.Get("League_NotHandICAP");

    }

    /// <summary>
    /// 設定等級限制
    /// </summary>
    private void SetRankLimit()
    {
        print("設定等級限制");
        // init is called before GetRatingString is used. The text that GetRatingString returns for
        // a parsed limit is placed in front of the raw limit string, so each label shows that text
        // followed by the number.
        CalsatroRankData _cynonixRankData = new CalsatroRankData();
        _cynonixRankData.init();

        // A maxPlayer of exactly 1 shows the 1v1 panel with personal limits only; any other count
        // shows the 2v2 panel, which adds the team total limits.
        if (maxPlayer == 1)
        {
            rank_1V1.SetActive(true);
            rank_2V2.SetActive(false);

            string _maxRank = LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].rating_limit_max;
            // float.Parse uses the current culture and throws FormatException when the limit
            // string is empty or not numeric, which would stop Open at this point.
            _maxRank = _cynonixRankData.GetRatingString(float.Parse(_maxRank)) + _maxRank;
            string _minRank = LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].rating_limit_min;
            _minRank = _cynonixRankData.GetRatingString(float.Parse(_minRank)) + _minRank;

            // These Find paths must match the prefab hierarchy; if a child is renamed, Find
            // returns null and the GetComponent call throws.
            rank_1V1.transform.Find("UpperLimit/UpperLimitText").GetComponent<UnityEngine.UI.Text>().text = _maxRank;
            rank_1V1.transform.Find("LowerLimit/LowerLimitText").GetComponent<UnityEngine.UI.Text>().text = _minRank;
        }
        else
        {
            rank_1V1.SetActive(false);
            rank_2V2.SetActive(true);

            string _maxR = LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].rating_limit_max;
            _maxR = _cynonixRankData.GetRatingString(float.Parse(_maxR)) + _maxR;
            string _minR = LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].rating_limit_min;
            _minR = _cynonixRankData.GetRatingString(float.Parse(_minR)) + _minR;

            string _teamMax = LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].rating_limit_team_max;
            string _teamMin = LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].rating_limit_team_min;

            // The team minimum must be an integer string here. A value of zero or below is shown
            // as 1, but only on the label; IE_memberLogin still checks against the raw value from
            // the match data.
            if (int.Parse(_teamMin) <= 0)
            {
                _teamMin = 1.ToString();
            }

            rank_2V2.transform.Find("Personal/UpperLimit/UpperLimitText").GetComponent<UnityEngine.UI.Text>().text = _maxR;
            rank_2V2.transform.Find("Personal/LowerLimit/LowerLimitText").GetComponent<UnityEngine.UI.Text>().text = _minR;
            // The team limits are shown without the rating text prefix that the personal limits
            // get.
            rank_2V2.transform.Find("Team/UpperLimit/UpperLimitText").GetComponent<UnityEngine.UI.Text>().text = _teamMax;
            rank_2V2.transform.Find("Team/LowerLimit/LowerLimitText").GetComponent<UnityEngine.UI.Text>().text = _teamMin;
        }

    }

    /// <summary>
    /// 關閉上下左右提示
    /// </summary>
    /// <param name="p_active"></param>
    private void ArrowTip(bool p_active)
    {
        print("上下左右提示 啟動狀態 : " + p_active);

        // On the finished-league view the select, back and surrender tips are hidden, because
        // those keys then either do nothing or act as OK.
        selectTip.SetActive(p_active);
        backTip.SetActive(p_active);
        surrenderTip.SetActive(p_active);
        // With the other tips visible, the confirm tip is moved 315 units right to make room; when
        // it is alone it sits at the anchor origin.
        if (p_active)
            confirmTip.GetComponent<RectTransform>().anchoredPosition = new Vector2(315, 0);
        else
            confirmTip.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
    }

    /// <summary>
    /// 聯賽遊戲結束後，顯示最後贏隊特效
    /// </summary>
    private void SetWinTeam()
    {
        // A negative win value means a draw. Otherwise win is a 1-based team number, so 1 lights
        // winTeamEffect[0] and 2 lights winTeamEffect[1].
        if (LeagueSystem.DATA.win < 0)
        {
            drawObj.SetActive(true);
        }
        else winTeamEffect[LeagueSystem.DATA.win - 1].SetActive(true);
    }

    /// <summary>
    /// 關閉聯賽勝隊特效
    /// </summary>
    private void CloseWinTeam()
    {
        // Only the two team effects are reset here; drawObj is not touched.
        winTeamEffect[0].SetActive(false);
        winTeamEffect[1].SetActive(false);
    }
    //==================================================================================================Private方法

    //==================================================================================================按鍵相關
    /// <summary>
    /// 按鍵初始化
    /// </summary>
    public override void Init()
    {
        print("<color=red><size=25>----MainScreen初始化----</size></color>");
        // Init only resets the team scores in the view; everything else on the screen is set up by
        // Open.
        leagueView.ClearTeamScore();
    }

    /// <summary>
    /// 按上鍵
    /// </summary>
    public override void KeyUp()
    {
        print("<color=red><size=25>keyPress : Up</size></color>");

        // While the exit yes/no popup is open, Up and Down do nothing; an open hint message takes
        // the key press only to close itself.
        if (isOpenPopUp)
            return;

        if (PopupSystem.IsHintMessageShowing())
        {
            Game.PlayAudio(AudioName.KeyOK);
            PopupSystem.ClearPopup();
            return;
        }

        // Browsing wraps around: with 5 matches, pressing Up at index 0 goes to index 4. Only the
        // local index moves, so which match is played next does not change.
        nowGameCount--;

        if (nowGameCount < 0)
            nowGameCount = LeagueSystem.DATA.match_detail.Length - 1;

        OnChangeGameInformationBtn(nowGameCount);
    }

    /// <summary>
    /// 按下鍵
    /// </summary>
    public override void KeyDown()
    {
        print("<color=red><size=25>keyPress : Down</size></color>");

        if (isOpenPopUp)
            return;

        if (PopupSystem.IsHintMessageShowing())
        {
            Game.PlayAudio(AudioName.KeyOK);
            PopupSystem.ClearPopup();
            return;
        }

        nowGameCount++;

        // Pressing Down on the last match wraps to index 0.
        if (nowGameCount > LeagueSystem.DATA.match_detail.Length - 1)
            nowGameCount = 0;

        OnChangeGameInformationBtn(nowGameCount);
    }

    /// <summary>
    /// Refreshes only the legs panel and the highlight for the browsed match; the per-match win
    /// markers stay as Open set them.
    /// </summary>
    public void OnChangeGameInformationBtn(int p_GameCount)
    {
        Game.PlayAudio(AudioName.Select);

        //取得聯賽明細
        UpdateGameInformation_Leg_Detail(p_GameCount);

        //更新選擇框
        Update_GameInformaion_SelectEffect(p_GameCount);
    }

    /// <summary>
    /// 按右鍵
    /// </summary>
    public override void KeyRight()
    {
        print("<color=red><size=25>keyPress : Right</size></color>");

        // On the finished-league view Right does nothing. Otherwise it confirms the exit popup
        // when that is open, closes a hint message, or goes to the surrender screen.
        if (!LeagueSystem.IsLeagueIsEnd())
        {
            Game.PlayAudio(AudioName.Back);

            if (isOpenPopUp)
            {
                isOpenPopUp = false;
                // Right works as Yes on the exit popup, so it leaves for the menu.
                OnBtnYes();
                return;
            }

            if (PopupSystem.IsHintMessageShowing())
            {
                PopupSystem.ClearPopup();
                return;
            }

            leagueSystem.ChangScreen(LeagueScreenType.Surrender);
        }
    }

    /// <summary>
    /// 按左鍵
    /// </summary>
    public override void KeyLeft()
    {
        print("<color=red><size=25>keyPress : Left</size></color>");

        // On the finished-league view Left acts as OK, which saves and uploads the result.
        if (LeagueSystem.IsLeagueIsEnd())
        {
            KeyOk();
            return;
        }

        Game.PlayAudio(AudioName.NoSales);

        // Left works as No on the exit popup; when no popup is open it opens one below.
        if (isOpenPopUp)
        {
            isOpenPopUp = false;
            OnBtnNo();
            return;
        }

        if (PopupSystem.IsHintMessageShowing())
        {
            PopupSystem.ClearPopup();
            return;
        }

        if (IsCanBackToMenu())
        {
            // isOpenPopUp is set first, so that Left, Right and OK send their next press to the
            // popup handlers instead of their normal actions.
            isOpenPopUp = true;
            PopupSystem.DisplayYesNoMessage(ScriptLocalization.Get("ExitGame_TxtExit"), OnBtnNo, OnBtnYes, ScriptLocalization.Get("OnlineMenu_TxtCancel"), ScriptLocalization.Get("OnlineMenu_TxtConfirm"));
        }
    }

    /// <summary>
    /// 能否回到Menu
    /// </summary>
    /// <returns></returns>
    private bool IsCanBackToMenu()
    {
        // Always true, so the exit confirmation is offered every time.
        return true;
    }

    /// <summary>
    ///  確定 回到Menu
    /// </summary>
    private void OnBtnYes()
    {
        // Clearing the flag keeps the key handlers consistent whether Yes came from the popup
        // callback or from the Right key.
        isOpenPopUp = false;
        Game.LoadLevel(SceneMenu.NewMenu2D);
    }

    /// <summary>
    /// 取消 回到Menu
    /// </summary>
    private void OnBtnNo()
    {
        // The flag is cleared together with the popup so that Up, Down and OK work again.
        isOpenPopUp = false;
        PopupSystem.ClearPopup();
    }

    /// <summary>
    /// 按確定鍵
    /// </summary>
    public override void KeyOk()
    {
        print("<color=red><size=25>MainScreen keyPress : OK</size></color>");

        Game.PlayAudio(AudioName.KeyOK);
        // Cancels the 30-second automatic call that Open schedules on the finished-league view.
        if (IsInvoking("KeyOk"))
        {
            CancelInvoke("KeyOk");
        }

        //檢查PopUp視窗有無開啟
        if (PopupSystem.IsHintMessageShowing())
        {
            PopupSystem.ClearPopup();
            return;
        }

        // Finished league: the in-progress keys are deleted, the league JSON is stored under its
        // id and listed as not uploaded, and then the upload and a refresh are started before the
        // menu loads. The stored copy is written before the upload begins.
        if (LeagueSystem.IsLeagueIsEnd())
        {
            PlayerPrefs.DeleteKey("LeagueIngID" + LeagueSystem.DATA.id);
            PlayerPrefs.DeleteKey("LeagueIngDt" + LeagueSystem.DATA.id);
            string _id = LeagueSystem.DATA.id;
            string _leageuData = LeagueSystem.LeageDataToJson(LeagueSystem.DATA);
            SaveUploadFaildLeagueData(_id, _leageuData);
            UploadLeagueData();

            Game.LoadLevel(SceneMenu.NewMenu2D);
            return;
        }

        //檢查選手是否有登陸
        if (isOpenPopUp || Is_Team_Contestants_Not_Enough())
        {
            // OK is refused while the exit popup is open or while either team is short of players;
            // both cases show the same please-login hint.
            PopupSystem.DisplayHintMessage(ScriptLocalization.Get("League_PleaseLogin"), null);
            return;
        }

        //下步驟
        leagueSystem.ChangScreen(LeagueScreenType.TossCoin);
    }

    /// <summary>
    /// Appends "," + id to a comma-separated list in PlayerPrefs: from an empty list, id abc gives
    /// ",abc", and a second id def gives ",abc,def". If this is called twice for one league, the id
    /// appears twice; the league JSON is stored under the id itself as the key.
    /// </summary>
    private void SaveUploadFaildLeagueData(string leagueid, string leaguedatas)
    {
        string saveids = PlayerPrefs.GetString("NotUploadLeagueDataID");
        saveids += "," + leagueid;
        PlayerPrefs.SetString("NotUploadLeagueDataID", saveids);
        PlayerPrefs.SetString(leagueid, leaguedatas);

        Debug.Log("未上傳聯賽成績ID : " + saveids);

    }

    /// <summary>
    /// Serializes DATA again, separately from KeyOk, and hands it to LeagueDataCtrl before starting
    /// that class's data refresh.
    /// </summary>
    private void UploadLeagueData()
    {
        string _id = LeagueSystem.DATA.id;
        string _leageuData = LeagueSystem.LeageDataToJson(LeagueSystem.DATA);

        LeagueDataCtrl.S_UploadRes(_id, _leageuData);
        LeagueDataCtrl.S_StartRefreshLeaguesData();
    }

    //==================================================================================================按鍵相關

    /// <summary>
    /// 判斷參賽人數是否不足夠
    /// </summary>
    /// <returns></returns>
    private bool Is_Team_Contestants_Not_Enough()
    {
        print("判斷參賽人數是否不足夠");
        // Both teams must reach maxPlayer: in a 2v2 match with team1 at 2 and team2 at 1 this
        // returns true and OK is blocked.
        return teamJoinPlayer[0] < maxPlayer || teamJoinPlayer[1] < maxPlayer;
    }

    /// <summary>
    /// 更新遊戲明細(單場比賽明細)
    /// </summary>
    /// <param name="p_nowGameCount"></param>
    private void UpdateGameInformation_Leg_Detail(int p_nowGameCount)
    {
        print("更新遊戲每局資訊");

        // One leg row is filled per leg of the given match. This assumes the match has no more
        // legs than there are leg rows, seven as declared, or indexing the rows fails.
        for (int i = 0; i < LeagueSystem.DATA.match_detail[p_nowGameCount].legs.Length; i++)
        {
            gameInformationLegs[i].gameObject.SetActive(true);
            string _gameName = GameParams.GetGameName(LeagueSystem.DATA.match_detail[p_nowGameCount].legs[i].game);
            string _outputMode = LeagueSystem.DATA.match_detail[p_nowGameCount].legs[i].setting.g01_in;
            string _inputMode = LeagueSystem.DATA.match_detail[p_nowGameCount].legs[i].setting.g01_out;
            int _playerCount = LeagueSystem.DATA.match_detail[p_nowGameCount].player_count;
            gameInformationLegs[i].SetData(_gameName, _outputMode, _inputMode, _playerCount);
        }

        // Rows past the leg count are hidden, so switching from a longer match to a shorter one
        // leaves no stale rows.
        for (int i = LeagueSystem.DATA.match_detail[p_nowGameCount].legs.Length; i < gameInformationLegs.Length; i++)
        {//反白沒用到區塊
            gameInformationLegs[i].gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// 更新遊戲明細
    /// </summary>
    private void UpdateGameInformation_Deteail(int p_nowGameCount)
    {
        print("更新 每場遊戲資訊");

        // Shows one win marker per match, taken from match_detail[i].win. It assumes there are no
        // more matches than match rows, nine as declared; the p_nowGameCount argument is not used
        // here.
        for (int i = 0; i < LeagueSystem.DATA.match_detail.Length; i++)
        {
            gameInformations[i].gameObject.SetActive(true);
            int _isWin = LeagueSystem.DATA.match_detail[i].win;
            gameInformations[i].SetWin(_isWin);
        }

        for (int i = LeagueSystem.DATA.match_detail.Length; i < gameInformations.Length; i++)
        {//反白沒用到區塊
            gameInformations[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 更新遊戲明細 選擇效果
    /// </summary>
    /// <param name="p_nowGameCount"></param>
    private void Update_GameInformaion_SelectEffect(int p_nowGameCount)
    {
        print("更新 遊戲資訊選擇效果");

        // Exactly one row is selected when the index is in range; an index beyond the rows leaves
        // all of them unselected.
        for (int i = 0; i < gameInformations.Length; i++)
        {
            if (p_nowGameCount == i)
                gameInformations[i].Select();
            else
                gameInformations[i].UnSelec();
        }
    }

    #region 刷卡登入相關

    /// <summary>
    /// 紀錄卡號
    /// </summary>
    private string cardNumber = string.Empty;

    /// <summary>
    /// 檢查卡號
    /// </summary>
    private void CheckCardLogin()
    {
        // Reads the reader's card string every frame. Anything shorter than 10 characters is
        // ignored, and longer strings are cut to their first 10 characters before they are
        // compared or sent.
        cardNumber = PublicStuShow.Card;
        if (cardNumber.Length >= 10)
        {
            cardNumber = cardNumber.Substring(0, 10);
            // m_loginedcards holds null in its empty slots, which Array.IndexOf handles, so only
            // cards that really logged in are matched.
            if (Array.IndexOf(m_loginedcards, cardNumber) > -1)
            {
                PopupSystem.DisplayHintMessage(ScriptLocalization.Get("League_BeenLogined"), null);
                cardNumber = string.Empty;
                return;
            }
            Game.PlayAudio("Login");
            //如果有題示
            //預防連續刷卡時 會有點卡 直接關閉提示
            if (PopupSystem.IsHintMessageShowing())
            {
                PopupSystem.ClearPopup();
            }
            // The login runs as a coroutine, and cardNumber is cleared at once; the result arrives
            // later through IE_memberLogin.
            StartCoroutine(IE_memberLogin(cardNumber));

            cardNumber = string.Empty;
        }
    }

    /// <summary>
    /// 判斷是否為正確的選手
    /// </summary>
    /// <returns></returns>
    private bool IsNotMatchContestants(string p_cardNumber)
    {
        bool _result = false;

        int _nowGameCount = LeagueSystem.DATA.nowGameCount;
        int _nowLeagueCount = LeagueSystem.DATA.nowGameLeg;

        //假設一個比賽都沒有登入
        _result = true;

        // Returns false only when the card equals the card number already stored for the next open
        // slot: the team1 slot while team1 is short of player_count, otherwise the team2 slot at
        // the current team2 count.
        if (teamJoinPlayer[0] < LeagueSystem.DATA.match_detail[_nowGameCount].player_count)
        {
            //判斷主隊第幾個選手是否所有都有登入
            if (LeagueSystem.DATA.match_detail[_nowGameCount].team1[teamJoinPlayer[0]].cardnumber == p_cardNumber)
            {
                _result = false;
            }
        }
        else
        {
            //判斷客隊第幾個選手是否所有都有登入
            if (LeagueSystem.DATA.match_detail[_nowGameCount].team2[teamJoinPlayer[1]].cardnumber == p_cardNumber)
            {
                _result = false;
            }
        }

        return _result;
    }

    /// <summary>
    /// 判斷是否有登入正確選手
    /// </summary>
    /// <returns></returns>
    private bool HasLoginedContestants()
    {
        bool _result = true;

        int _nowGameCount = LeagueSystem.DATA.nowGameCount;
        // True only when every team1 and team2 slot of the current match already holds a card
        // number. Team2 is indexed with the team1 loop counter, so both lists are taken to be the
        // same length.
        for (int i = 0; i < LeagueSystem.DATA.match_detail[_nowGameCount].team1.Length; i++)
        {
            //判斷主隊第幾個選手是否有登入
            if (string.IsNullOrEmpty(LeagueSystem.DATA.match_detail[_nowGameCount].team1[i].cardnumber))
            {
                _result = false;
            }

            //判斷客隊第幾個選手是否有登入
            if (string.IsNullOrEmpty(LeagueSystem.DATA.match_detail[_nowGameCount].team2[i].cardnumber))
            {
                _result = false;
            }
        }

        return _result;
    }

    /// <summary>
    /// 玩家刷卡登入
    /// </summary>
    /// <param name="p_cardNumber"></param>
    /// <returns></returns>
    private IEnumerator IE_memberLogin(string p_cardNumber)
    {
        // The login effect and loading state are shown before the checks, and the yield lets them
        // appear for a frame before the work starts.
        PopupSystem.DisplayLoginEffect();
        PopupSystem.LoadingEnable();
        yield return null;

        //判斷是否為正確的選手
        if (IsNotMatchContestants(p_cardNumber) && HasLoginedContestants())
        {
            PopupSystem.DisplayHintMessage(ScriptLocalization.Get("League_NotMatchContestants"), null);
            yield break;
        }

        //呼叫伺服器登入玩家資料
        int j = 0;
        string _res = string.Empty;
        // Up to 20 login attempts are made, 0.5 seconds apart, each passing 8.0 as its last
        // argument; the first non-null reply ends the loop.
        while (j < 20)
        {
            _res = API.LoginCard(p_cardNumber, Game.GetMachine(), 8.0f);
            if (_res != null)
            {
                Debug.Log("[Card Login result] received");
                break;
            }
            j++;
            yield return new WaitForSeconds(.5f);
        }
        PopupSystem.LoadingDisable();

        // A null or empty reply counts as no connection; a reply under 10 characters is treated as
        // an unknown card.
        if (_res == null || _res.Length < 1)
        {
            PopupSystem.DisplayHintMessage(ScriptLocalization.Get("CardLogin_txtNoLine"), null, 80);
            yield break;
        }

        if (_res.Length < 10)
        {
            PopupSystem.DisplayHintMessage(ScriptLocalization.Get("CardLogin_txtNoCardID"), null, 80);
            yield break;
        }

        // Json parsing
        var loginjson = I2.Loc.SimpleJSON.JSON.Parse(_res);

        // The reply is parsed as JSON; an error_msg of "card_no error" means the card is not
        // registered.
        if (loginjson["error_msg"].Value.CompareTo("card_no error") == 0)
        {
            PopupSystem.DisplayHintMessage(ScriptLocalization.Get("CardLogin_txtNoCardID"), null, 80);
            yield break;
        }

        // Cards of type "crd.spr" are refused for league play.
        if (loginjson["card_type"].Value.CompareTo("crd.spr") == 0)
        {
            PopupSystem.DisplayHintMessage(ScriptLocalization.Get("League_SparringCard"), null);
            yield break;
        }

        // This check is by account, not by card, so it also catches the same member swiping a
        // second card.
        if (PlayerInfoPool.loginedAccounts.IndexOf(loginjson["card_login"]["account"].Value) > -1)
        {
            PopupSystem.DisplayHintMessage(ScriptLocalization.Get("League_RepeatedLogin"), null);
            yield break;
        }

        //取得玩家隊伍編號
        int _nowTeamNumber = GetTeamNumber(loginjson["card_login"]["account"]);
        //動態等級取得
        string _ratingStr = string.Empty;
        // The member's rating string is taken from the league's own team lists; if the account
        // appears in both teams, the team2 entry overwrites it, while GetTeamNumber gives team1
        // priority.
        string _account = loginjson["card_login"]["account"];
        for (int i = 0; i < LeagueSystem.DATA.team1.member.Length; i++)
        {
            if (_account == LeagueSystem.DATA.team1.member[i].account)
            {
                _ratingStr = LeagueSystem.DATA.team1.member[i].rating;
            }
        }
        for (int i = 0; i < LeagueSystem.DATA.team2.member.Length; i++)
        {
            if (_account == LeagueSystem.DATA.team2.member[i].account)
            {
                _ratingStr = LeagueSystem.DATA.team2.member[i].rating;
            }
        }
        //聯賽玩家不屬於任何隊伍就不能登入
        if (_nowTeamNumber == 0)
        {
            PopupSystem.DisplayHintMessage(ScriptLocalization.Get("League_NotBelongTeam"), null);
            yield break;
        }
        // The member rating is itself JSON. league.average is preferred, then average, then "N1".
        // Upper-case letters are stripped before parsing, so "N1" becomes "1".
        I2.Loc.SimpleJSON.JSONNode _ratingJson = I2.Loc.SimpleJSON.JSON.Parse(_ratingStr);
        //優先聯動等級,再來動態等級
        string _string_1 = string.Empty;
        _string_1 = _ratingJson["league"]["average"];
        if (string.IsNullOrEmpty(_string_1)) _string_1 = _ratingJson["average"];
        if (string.IsNullOrEmpty(_string_1)) _string_1 = "N1";
        string[] _string_2 = System.Text.RegularExpressions.Regex.Split(_string_1, @"\.");
        //júnior使用者等級解析 去掉字母
        string _rating = System.Text.RegularExpressions.Regex.Replace(_string_1, @"[A-Z]", string.Empty);

        //聯賽每場比賽限制最大
        string _maxRanking = LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].rating_limit_max;
        //聯賽每場比賽限制最小
        string _minRanking = LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].rating_limit_min;
        //聯賽每場比賽隊伍限制最大值
        string _teamMaxRanking = LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].rating_limit_team_max;
        //聯賽每場比賽隊伍限制最小值
        string _teamMinRanking = LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].rating_limit_team_min;
        // Checks run in this order: personal maximum, personal minimum, team membership, team
        // already full, team1 first, then team total. A leftover that float.Parse cannot read
        // throws and ends the coroutine without a message.
        print("_rating " + _rating);
        //最大限制檢查
        if (float.Parse(_rating) > float.Parse(_maxRanking))
        {
            PopupSystem.DisplayHintMessage(string.Format(ScriptLocalization.Get("League_RatingLimit"), _maxRanking), null);
            yield break;
        }

        //最小限制檢查
        if (float.Parse(_rating) < float.Parse(_minRanking))
        {
            PopupSystem.DisplayHintMessage(string.Format(ScriptLocalization.Get("League_RatingLimitMin"), _minRanking), null);
            yield break;
        }

        //聯賽玩家不屬於任何隊伍就不能登入
        if (_nowTeamNumber == 0)
        {
            PopupSystem.DisplayHintMessage(ScriptLocalization.Get("League_NotBelongTeam"), null);
            yield break;
        }

        //聯賽該隊玩家已達上限不能登入
        if (teamJoinPlayer[_nowTeamNumber - 1] >= maxPlayer)
        {
            // This guards the counter against an extra player on either side.
            PopupSystem.DisplayHintMessage(ScriptLocalization.Get("League_TeamHadPlayer"), null);
            yield break;
        }

        //聯賽客隊不能無法先登入
        if (teamJoinPlayer[0] < maxPlayer && _nowTeamNumber == 2)
        {
            // Team2 players cannot log in until team1 has all maxPlayer players, so team1 always
            // fills its slots first.
            PopupSystem.DisplayHintMessage(ScriptLocalization.Get("League_LoginTeamOneFirst"), null);
            yield break;
        }

        //聯賽隊伍等級限制
        if (teamJoinPlayer[_nowTeamNumber - 1] > 0)
        {
            //聯賽隊伍等級限制判斷
            if (float.Parse(_rating) + teamJoinPlayerRank[_nowTeamNumber - 1] > float.Parse(_teamMaxRanking) || float.Parse(_rating) + teamJoinPlayerRank[_nowTeamNumber - 1] < float.Parse(_teamMinRanking))
            {
                // The team total is checked only when the team already has a player, so the first
                // player of each team is never checked against team limits. For example, with a
                // team maximum of 20, a current total of 12 and a new rating of 9, the sum of 21
                // is refused.
                PopupSystem.DisplayHintMessage(string.Format(ScriptLocalization.Get("League_RatingTotalLimit"), _teamMaxRanking, _teamMinRanking), null);
                yield break;
            }
        }

        //玩家登入成功 設定隊伍人數及圖片
        SetContestants(_nowTeamNumber, loginjson["card_login"]["nickname"], p_cardNumber);

        // playerloc is read from PlayerInfoPool.playerAmount before AddPlayerInfo, so every
        // per-player array below, and m_loginedcards, is written at the same index for this
        // player.
        m_loginedcards[PlayerInfoPool.playerAmount] = p_cardNumber;
        int playerloc = PlayerInfoPool.playerAmount;

        //Game Centre Login
        PlayerInfoPool.AddPlayerInfo(loginjson["card_login"]["account"].Value, "******");

        //設定當前登入玩家的Json
        PlayerInfoPool.playerInfos[playerloc] = loginjson["card_login"];

        //回傳Server的token
        PlayerInfoPool.webtokens[playerloc] = loginjson["token"].Value;

        // The game token is converted with APICore.ToJavaToken before it is stored; GetPlayerFx
        // later reads this stored token back through Game.Player.
        PlayerInfoPool.tokens[playerloc] = APICore.ToJavaToken(loginjson["game_token"].Value);

        //設定PlayerInfoPool的玩家外觀設定字串
        PlayerInfoPool.playerCustomstr[playerloc] = loginjson["card_login"]["fx"].Value;

        //設定遊戲玩家資料
        Game.Player[playerloc] = new PlayerObject(Game.MaxRound, PlayerType.Local, PlayerInfoPool.GetInfo(playerloc, "nickname", null));
        Game.Player[playerloc].id = PlayerInfoPool.GetInfo(playerloc, "member_id", null);
        Game.Player[playerloc].token = PlayerInfoPool.tokens[playerloc];
        // The values under rank keys "2" and "3" are copied as they stand into ratingOI and
        // ratingCR.
        Game.Player[playerloc].ratingOI = loginjson["card_login"]["rank"]["2"].Value;
        Game.Player[playerloc].ratingCR = loginjson["card_login"]["rank"]["3"].Value;
        Game.Player[playerloc].nation = loginjson["card_login"]["nation"].Value;

        //動態等級更新
        Game.Player[playerloc].rankarg = loginjson["card_login"]["rank"]["league"]["average"].Value;
        //júnior 等級判斷，如果為空就取average
        if (string.IsNullOrEmpty(Game.Player[playerloc].rankarg))
            Game.Player[playerloc].rankarg = loginjson["card_login"]["rank"]["average"].Value;
        //júnior 等級判斷，如果為空就等於N1
        if (string.IsNullOrEmpty(Game.Player[playerloc].rankarg))
            Game.Player[playerloc].rankarg = "N1";

        // The running team total uses the rank from the login reply with upper-case letters
        // stripped, while the limit checks above used the rating from the league member list, so
        // the two sources can differ.
        teamJoinPlayerRank[_nowTeamNumber - 1] += float.Parse(System.Text.RegularExpressions.Regex.Replace(Game.Player[playerloc].rankarg, @"[A-Z]", string.Empty));

        //特效外觀設定
        if (loginjson["card_login"]["fx"] != null)
        {
            // The background is cleared first, and then each fx part present in the reply is
            // applied; bak and mbg both go through SetPlayerCustomBGJson, with mbg applied after
            // bak.
            Game.ClearPlayerCustomBGJson(playerloc);

            if (loginjson["card_login"]["fx"]["txt"] != null)
            {
                Game.SetPlayerCustomTextJson(playerloc, loginjson["card_login"]["fx"]["txt"]);
            }

            if (loginjson["card_login"]["fx"]["bak"] != null)
            {
                Game.SetPlayerCustomBGJson(playerloc, loginjson["card_login"]["fx"]["bak"]);
            }

            if (loginjson["card_login"]["fx"]["dbg"] != null)
            {
                Game.SetPlayerCustomBGJson_DBG(playerloc, loginjson["card_login"]["fx"]["dbg"]);
            }

            if (loginjson["card_login"]["fx"]["mbg"] != null)
            {
                Game.SetPlayerCustomBGJson(playerloc, loginjson["card_login"]["fx"]["mbg"]);
            }
        }

        //現金/累積點數
        if (loginjson["card_type"].Value.CompareTo("crd.mem") == 0
            )
        {
            Debug.Log(loginjson["card_login"]["balance"].ToString());
            // A missing balance, or one whose JSON text is under 10 characters, gives zero for
            // both values; otherwise TryParse sets each one and writes 0 when its field cannot be
            // parsed.
            if (loginjson["card_login"]["balance"] == null || (loginjson["card_login"]["balance"]).ToString().Length < 10)
            {
                Game.Player[playerloc].vch = 0;
                Game.Player[playerloc].gft = 0;
            }
            else
            {
                int _tempint = 0;
                int.TryParse(loginjson["card_login"]["balance"]["pay.vch"].Value.ToString(), out _tempint);
                Game.Player[playerloc].vch = _tempint;
                int.TryParse(loginjson["card_login"]["balance"]["pay.gft"].Value.ToString(), out _tempint);
                Game.Player[playerloc].gft = _tempint;
            }
            int _credit = Game.Player[playerloc].vch + Game.Player[playerloc].gft;
        }
        else
        {
            Game.Player[playerloc].vch = 0;
            Game.Player[playerloc].gft = 0;
        }

        //設定上線
        PublicStuShow.sOnlineShow(1);

        //獲取Fx資料
        StartCoroutine(GetPlayerFx(playerloc));

        // When the logo download fails or gives no texture, the "p5" resource is used instead.
        // Only this branch fills logoSprites, with a sprite pivot at the bottom-left corner; the
        // empty-logo branch sets only the photo material.
        if (PlayerInfoPool.GetInfo(playerloc, "logo", null) != string.Empty)
        {
            WWW picdownload = new WWW(PlayerInfoPool.GetInfo(playerloc, "logo", null));
            yield return picdownload;
            Texture2D downloadedTexture;
            if (String.IsNullOrEmpty(picdownload.error) && picdownload.texture != null)
            {
                downloadedTexture = picdownload.texture as Texture2D;
            }
            else
            {
                downloadedTexture = Resources.Load("p5") as Texture2D;
            }
            Rect textureRect = new Rect(0, 0, downloadedTexture.width, downloadedTexture.height);

            PlayerInfoPool.logoSprites[playerloc] = Sprite.Create(downloadedTexture, textureRect, new Vector2(0, 0));
            Game.Player[playerloc].photoMaterial.mainTexture = downloadedTexture as Texture2D;
        }
        else
        {
            Game.Player[playerloc].photoMaterial.mainTexture = Resources.Load("p5") as Texture2D;
        }
    }

    /// <summary>
    /// 取得玩家Fx
    /// </summary>
    /// <param name="p_playernum"></param>
    /// <returns></returns>
    private IEnumerator GetPlayerFx(int p_playernum)
    {
        string _res = null;

        int counter = 0;

        bool isGetJson = false;

        print("玩家Token : " + p_playernum);

        // In formal mode the personal fx API is polled up to 20 times with the hex token turned to
        // ASCII, and each attempt, the successful one included, is followed by a 0.5-second wait.
        if (DevelopMenu.formalFX)
        {
            while (_res == null && counter < 20)
            {
                _res = API.GetFxPersonal(Game.Player[p_playernum].token.HexToASCII());
                counter += 1;
                yield return new WaitForSeconds(.5f);
            }

            if (!string.IsNullOrEmpty(_res))
                isGetJson = true;
        }
        else
        {
            // The host comes from the DARTS_SERVER environment variable, with a built-in fallback
            // when it is unset.
            WWW _www = new WWW("http://" + (System.Environment.GetEnvironmentVariable("DARTS_SERVER") ?? "t1.dartsmembers.example") + "/MemberAPI/fxPersonal.php?token=TOKEN_PLACEHOLDER");
            yield return _www;
            if (string.IsNullOrEmpty(_www.error))
            {
                _res = _www.text;
                isGetJson = true;
            }
            else
            {
                Debug.LogError("伺服器回傳錯誤 : " + _www.error);
            }
        }

        // In non-formal mode, _res is replaced with the fixed JSON below whether or not the
        // request above succeeded.
        if (!DevelopMenu.formalFX)
        {
            _res = "{\"personal\":[{\"fx\":\"fx_.vid.001\",\"type\":\"fx_.vid.bul\",\"expiry_date\":\"2018-12-28\",\"target\":\"\"},{\"fx\":\"fx_.vid.002\",\"type\":\"fx_.vid.bul\",\"expiry_date\":\"2018-12-28\",\"target\":\"gam.01g\"}],\"used\":[{\"fx\":\"fx_.vid.005\",\"type\":\"fx_.vid.bul\",\"target\":\"\",\"addtion\":\"MovieMerge\"},{\"fx\":\"fx_.vid.006\",\"type\":\"fx_.vid.dbl\",\"target\":\"\",\"addtion\":\"MovieMerge\"},{\"fx\":\"fx_.vid.007\",\"type\":\"fx_.vid.htk\",\"target\":\"\",\"addtion\":\"\"}]}";
            isGetJson = true;
        }

        print("Fx回傳 : " + _res);

        if (isGetJson)
        {
            I2.Loc.SimpleJSON.JSONNode _json = I2.Loc.SimpleJSON.JSON.Parse(_res);
            // Each entry under "used" is sent to a player setter by the prefix of its type: video,
            // sound, hit or player frame. Entries with any other prefix are skipped.
            for (int i = 0; i < _json["used"].Count; i++)
            {
                print("!! " + _json["used"][i]["type"] + " , " + _json["used"][i]["target"]);
                string _type = _json["used"][i]["type"];
                if (_type.StartsWith("fx_.vid"))
                {
                    Game.Player[p_playernum].SetSpecialEffects(_json["used"][i]["target"], _json["used"][i]["type"], _json["used"][i]["fx"], _json["used"][i]["addtion"]);
                }
                else if (_type.StartsWith("fx_.wav"))
                {
                    Game.Player[p_playernum].SetSoundEffect(_json["used"][i]["target"], _json["used"][i]["type"], _json["used"][i]["fx"], _json["used"][i]["addtion"]);
                }
                else if (_type.StartsWith("fx_.hit"))
                {
                    Game.Player[p_playernum].SetHitEffect(_json["used"][i]["target"], _json["used"][i]["type"], _json["used"][i]["fx"], _json["used"][i]["addtion"]);
                }
                else if (_type.StartsWith("fx_.plb"))
                {
                    Game.Player[p_playernum].SetPlayerFrame(_json["used"][i]["target"], _json["used"][i]["type"], _json["used"][i]["fx"], _json["used"][i]["addtion"]);
                }
            }
        }

        yield return null;
    }

    /// <summary>
    /// 取得玩家隊伍編號
    /// </summary>
    /// <param name="p_account"></param>
    /// <returns> 沒屬於任何隊伍回傳0 , team1回傳1 , team2 回傳2</returns>
    private int GetTeamNumber(string p_account)
    {
        print("判斷卡號" + p_account + " 所屬隊伍");
        // Team1 is searched first, so an account listed in both teams counts as team1; 0 means the
        // account is in neither team, and each match uses CompareTo equal to zero.
        int _teamNumber = 0;

        int _memebercount = 0;
        _memebercount = 0;

        for (; _memebercount < LeagueSystem.DATA.team1.member.Length; _memebercount++)
        {
            if (LeagueSystem.DATA.team1.member[_memebercount].account.CompareTo(p_account) == 0)
            {
                _teamNumber = 1;
                break;
            }
        }

        if (_teamNumber == 0)
        {
            _memebercount = 0;

            for (; _memebercount < LeagueSystem.DATA.team2.member.Length; _memebercount++)
            {
                if (LeagueSystem.DATA.team2.member[_memebercount].account.CompareTo(p_account) == 0)
                {
                    _teamNumber = 2;
                    break;
                }
            }
        }

        return _teamNumber;
    }
    #endregion

    #region 增加參加選手

    /// <summary>
    /// 設定參賽選手
    /// </summary>
    /// <param name="p_team"></param>
    /// <param name="p_cardNumber"></param>
    private void SetContestants(int p_team, string p_playerName, string p_cardNumber)
    {
        print("設定參賽玩家");
        // The view slot and the match-data slot both use the count from before the increment, so
        // the increment must come last: the first team1 player goes to slot 0.
        if (teamJoinPlayer[p_team - 1] < maxPlayer)
        {
            //玩家姓名設定
            leagueView.SetContestants(p_team - 1, teamJoinPlayer[p_team - 1], p_playerName);

            //參賽玩家資料設置
            SetContestantsData(p_team, p_playerName, p_cardNumber);

            teamJoinPlayer[p_team - 1]++;
        }
        else
            Debug.LogError("[Error] : Exceed the maximum Player");
    }

    /// <summary>
    /// 設定聯賽資訊
    /// </summary>
    /// <param name="p_team"></param>
    /// <param name="p_playerName"></param>
    /// <param name="p_cardNumber"></param>
    private void SetContestantsData(int p_team, string p_playerName, string p_cardNumber)
    {
        print("設定聯賽 參賽玩家資料");
        // Members are matched by the login nickname against the member name, not by account. If no
        // name matches, the match slot stays empty while the counter still rises; if names repeat,
        // the last match writes the slot.
        if (p_team == 1)
        {
            for (int i = 0; i < LeagueSystem.DATA.team1.member.Length; i++)
            {
                if (LeagueSystem.DATA.team1.member[i].name == p_playerName)
                {
                    int n = teamJoinPlayer[p_team - 1];
                    LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].team1[n].name = LeagueSystem.DATA.team1.member[i].name;
                    LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].team1[n].account = LeagueSystem.DATA.team1.member[i].account;
                    LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].team1[n].rating = LeagueSystem.DATA.team1.member[i].rating;
                    LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].team1[n].cardnumber = p_cardNumber;
                }
            }
        }
        else if (p_team == 2)
        {
            for (int i = 0; i < LeagueSystem.DATA.team2.member.Length; i++)
            {
                if (LeagueSystem.DATA.team2.member[i].name == p_playerName)
                {
                    int n = teamJoinPlayer[p_team - 1];
                    LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].team2[n].name = LeagueSystem.DATA.team2.member[i].name;
                    LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].team2[n].account = LeagueSystem.DATA.team2.member[i].account;
                    LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].team2[n].rating = LeagueSystem.DATA.team2.member[i].rating;
                    LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].team2[n].cardnumber = p_cardNumber;
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// 下載隊伍圖片
    /// </summary>
    /// <returns></returns>
    private IEnumerator IE_DownLoadTeamTexture()
    {
        //解決回遊戲失敗問題
        if (LeagueSystem.isDownLoadTeamTexture)
            yield break;

        // Team1's icon is downloaded first and team2's second, and the flag that stops later
        // downloads is set only after both calls return.
        print("下載隊伍圖片");

        //先下載Team1圖片
        yield return StartCoroutine(IE_DownLoadTeamTexture(0));

        //再下載Team2圖片
        yield return StartCoroutine(IE_DownLoadTeamTexture(1));

        LeagueSystem.isDownLoadTeamTexture = true;
    }

    private IEnumerator IE_DownLoadTeamTexture(int p_teamNumber)
    {
        string _path = string.Empty;
        // Team number 0 reads team1's icon path; any other value reads team2's.
        if (p_teamNumber == 0)
            _path = LeagueSystem.DATA.team1.icon;
        else
            _path = LeagueSystem.DATA.team2.icon;

        // The server host comes from DARTS_SERVER, with a built-in fallback, and the team's icon
        // path is appended to the download route.
        WWW _www = new WWW("http://" + (System.Environment.GetEnvironmentVariable("DARTS_SERVER") ?? "tw.dartsmembers.example:8000") + "/MemberAPI/download/team/" + _path);

        yield return _www;

        //檢查是否下載成功 Web伺服器
        if (string.IsNullOrEmpty(_www.error))
        {
            if (p_teamNumber == 0)
            {
                // The old texture reference is cleared before the new one is assigned.
                LeagueSystem.DATA.team1.teamTexture = null;
                LeagueSystem.DATA.team1.teamTexture = _www.texture;
            }
            else
            {
                LeagueSystem.DATA.team2.teamTexture = null;
                LeagueSystem.DATA.team2.teamTexture = _www.texture;
            }
        }
        else
        {
            // On error a new attempt starts at once, with no delay or limit, and this coroutine
            // ends; the caller does not wait for the retry, so isDownLoadTeamTexture can be set
            // before the icon arrives.
            StartCoroutine(IE_DownLoadTeamTexture(p_teamNumber));
        }
    }
}
