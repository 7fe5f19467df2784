/*
 * Runs the coin-toss screen shown before each leg of a league match. Open fills the match name,
 * the team win counts and the per-leg rows from LeagueSystem.DATA, sets the player count and team
 * flag, and decides which side throws first. On the first or last leg the side is drawn at random
 * and Up/Down can switch it once a three-second input lock ends. On other legs the loser of the
 * previous leg throws first and switching is locked. OK checks the fee through CoinController;
 * while a fee is owed, Update rechecks it and enters the game once it reaches zero.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI; // 由於本script 使用到 UI相關功能  所以必須要宣告它
using I2.Loc;

public class League_TossCionScreen : League_ScreenBase {
    /// <summary>
    /// ChangeFirstType shows exactly one of these two objects to mark the side that throws first.
    /// </summary>
    [SerializeField] private GameObject HostFirstObj;
    [SerializeField] private GameObject GuestFirstObj;

    /// <summary>
    /// GameDeatilAutoSize sizes this from the list's width, one frame after Open.
    /// </summary>
    [SerializeField] private RectTransform gameDeatileRectTransfrom;
    [SerializeField] private RectTransform gameDetaileListRectTransform;

    enum FirstType {
        Host,
        Guest
    }

    /// <summary>
    /// The side that Up/Down flip between; ShowTossCoin sets it to Guest when the random draw picks
    /// the visiting team.
    /// </summary>
    [SerializeField] private FirstType nowFirst;
    [SerializeField] private Text gameName;
    [SerializeField] private Text gameName_2;

    // 聯盟畫面產生TossCoin的  進行方向切換要求 可能因為小於等於前個遊戲的贏家  所以要被鎖住
    private bool isLockChangeFirst;
    [SerializeField] private Text team1_WinCount;
    [SerializeField] private Text team2_WinCount;
    [SerializeField] private GameObject changePlayerTipObj;
    [SerializeField] private GameObject confrimTip;
    [SerializeField] private Text cardMoney;
    [SerializeField] private Text coinMoney;
    [SerializeField] private Text firstText;
    [SerializeField] private Text whichFirst;

    /// <summary>
    /// SetEachGameContent indexes this by leg, so a match may have at most as many legs as there
    /// are rows.
    /// </summary>
    [SerializeField] private League_GameDetail[] gameDetail = new League_GameDetail[7];

    private bool isNeedPayMoney; // 判斷現在是否需要支付遊戲費用

    // Slider 時間累積
    private float _tempTime;

    // 鎖 第二局 和 先攻文字特效 時 都要鎖本畫面的 input
    bool _lockInput;

    void Start() {
    }

    void Update() {
        // The timer wraps to zero far above the 0.5 s threshold, so the float never grows without
        // limit.
        _tempTime += Time.deltaTime;
        if (_tempTime > 1000000)
            _tempTime = 0;

        // This runs only after KeyOk found a fee owed. The fee is rechecked every half second:
        // while it is above zero the prompt is shown again with the current amount; once it is
        // zero the prompt is cleared and the game starts.
        if (isNeedPayMoney && _tempTime >= 0.5f) {
            int needPayMoney = CoinController.GetNeedMoney(Game.Type.GetHashCode(), Game.MaxPlayer);
            _tempTime = 0;
            if (needPayMoney > 0) {
                string temp = string.Format(ScriptLocalization.Get("League_NeedPayMoney"), needPayMoney);
                PopupSystem.DisplayHintMessage_DontCleat(temp, CloseNeedPayMoney, 45);
            } else {
                PopupSystem.ClearPopup();
                isNeedPayMoney = false;
                GotoGame();
            }
        }
    }

    /// <summary>
    /// Close callback of the fee prompt; clearing the flag stops the polling in Update.
    /// </summary>
    void CloseNeedPayMoney() {

        isNeedPayMoney = false;
    }

    public override void Init() {
        print("<color=red><size=25>----TossCoin初始化----</size></color>");
    }

    public override void Open() {
        print("<color=red><size=25>TossCoin畫面開啟</size></color>");

        SetGameName();
        SetWinCount();
        SetEachGameContent();
        // The price labels and the current credit start refreshing now and repeat every 0.3
        // seconds.
        InvokeRepeating("SetNeedMoneyTip", 0, 0.3f);

        //------------聯盟比賽開始-----------------

        //====設定雙方隊伍顯示資訊====
        int nowGameCount = LeagueSystem.DATA.nowGameCount;
        leagueView.SetTeamInformation(Team.Host, LeagueSystem.DATA.team1, LeagueSystem.DATA.match_detail[nowGameCount].team1);
        leagueView.SetTeamInformation(Team.Guest, LeagueSystem.DATA.team2, LeagueSystem.DATA.match_detail[nowGameCount].team2);

        // The coroutine waits one frame before resizing, so the detail list has its size for the
        // current legs.
        StartCoroutine(IE_Open());

        //====設定雙方隊伍顯示資訊====
        leagueView.SetLeagueTitle(LeagueSystem.DATA.season + LeagueSystem.DATA.name);
        leagueView.SetTeamInformation(Team.Host, LeagueSystem.DATA.team1, null);
        leagueView.SetTeamInformation(Team.Guest, LeagueSystem.DATA.team2, null);

        //====開始一局遊戲初始化設定====
        //設定Player數量
        int tempMaxPlayer = 2 * LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].player_count;
        Game.MaxPlayer = tempMaxPlayer;

        //設定IsTeam布林值
        Game.IsTeam = Game.MaxPlayer == 4 ? true : false;

        //當是雙人組隊模式 且剛開始遊戲時
        if (Game.IsTeam && !LeagueSystem.isChangePlayer_2And3) {

            // The flag is set before the swap so that reopening the screen for later legs does not
            // swap players 2 and 3 back.
            LeagueSystem.isChangePlayer_2And3 = true;
            ChangePlayer2And3DataPosition();
        }

        // 如果isChangePlayer=true 代表字母要換
        // leaguesystem.isChangePlayer是用來判斷 在上一局有勝利 先攻換另外一個玩家後 在接著打的時候 應該要不需要再換一次
        if (LeagueSystem.s_isplayerchange) {
            LeagueSystem.PlayerExchange();
        }

        //非最後一局或第一局的話
        if (!IsLastGameLeg() && LeagueSystem.DATA.nowGameLeg != 0) {
            LoseTeamFirst();
            ChangePlayerTip(false);
            LockChangeFirst();
            CloseContentionTip();
        }
        //  真正進入到新的 match
        else {
            ChangePlayerTip(true);
            UnLockChangeFirst();
            // Input stays locked while the toss effect plays and is released by UnLockInput after
            // three seconds.
            _lockInput = true;
            ShowTossCoin();
            Invoke("UnLockInput", 3);
        }        

        //====遊戲進行到下一局了，紀錄現在進度====
        leagueSystem.SaveLeagueDataToLocal();
    }

    // 關閉紅心爭奪提示
    void CloseContentionTip() {
        firstText.gameObject.SetActive(false);
        whichFirst.gameObject.SetActive(false);
        print("關閉紅心爭奪提示");
    }

    void ShowTossCoin() {
        print("顯示TossCoin特效");
        // The movie starts 0.05 s later through Invoke, after the labels below have been set.
        Invoke("PlayTossCionMovie", 0.05f);

        // Random.Range with ints excludes the upper bound, so this gives 0 or 1. A result of 1
        // sets nowFirst to Guest.
        if (Random.Range(0, 2) >= 1) {// 如果隨機到訪客
            nowFirst = FirstType.Guest;// 轉換先攻方
            // ChangeFirstType also applies the player exchange for the Guest side.
            ChangeFirstType(nowFirst);
            whichFirst.gameObject.SetActive(true);
            firstText.gameObject.SetActive(true);
            firstText.text = ScriptLocalization.Get("League_Visiting");
            // The visiting side's label is drawn red; the host branch below uses yellow.
            firstText.color = new Color32(255, 51, 36, 255);
        } else {// 先攻方, 如果隨機到主隊
            firstText.text = ScriptLocalization.Get("League_Host");
            firstText.color = new Color32(255, 214, 0, 255);
        }        
    }

    void PlayTossCionMovie() {
        TossCoinMovie.instance.effPlay();
    }

    void UnLockInput() {
        _lockInput = false;
    }

    IEnumerator IE_Open() {
        yield return null;
        GameDeatilAutoSize();

    }

    /// <summary>
    /// The last leg is the final index of legs; for example, with 5 legs this is true when
    /// nowGameLeg is 4.
    /// </summary>
    bool IsLastGameLeg() {
        int nowGameCount = LeagueSystem.DATA.nowGameCount;
        int nowGameLeg = LeagueSystem.DATA.nowGameLeg;
        return nowGameLeg == LeagueSystem.DATA.match_detail[nowGameCount].legs.Length - 1;
    }

    // 當是雙方組隊模式時  2 和 3玩家要對調位置資料   Example: 4個人要打china 21 時
    // 規則為紅1 、綠2、紅3 、綠4  這樣的順序來打 21之內先到的team獲勝
    void ChangePlayer2And3DataPosition() {
        print("交換玩家2 跟玩家3 資料位置");

        // The references at indexes 1 and 2 trade places; indexes 0 and 3 keep their places.
        PlayerObject temp = Game.Player[1];
        PlayerObject temp2 = Game.Player[2];
        Game.Player[1] = temp2;
        Game.Player[2] = temp;
    }

    //====輸家會變先攻====
    void LoseTeamFirst() {
        print("輸家換成先攻玩家");
        int nowGameCount = LeagueSystem.DATA.nowGameCount;
        int nowGameLeg = LeagueSystem.DATA.nowGameLeg;
        // The previous leg's result is read, so nowGameLeg must be at least 1; Open calls this
        // only when it is not 0. A win value of 1 gives Guest, and any other value gives Host.
        if (LeagueSystem.DATA.match_detail[nowGameCount].legs[nowGameLeg - 1].win == 1) // 1 代表team1 勝利 所以訪客先發   2 代表team2 勝利 所以主隊先發
        {
            ChangeFirstType(FirstType.Guest);

        } else {
            ChangeFirstType(FirstType.Host);
        }

    }

    /// <summary>
    /// The confirm hint and the price panel are moved so that they fill the space when the
    /// change-player hint is hidden.
    /// </summary>
    void ChangePlayerTip(bool p_active) {
        changePlayerTipObj.SetActive(p_active);

        if (p_active) {
            // The price panel is reached two parents above cardMoney, so that hierarchy must stay
            // as it is.
            confrimTip.GetComponent<RectTransform>().anchoredPosition = new Vector2(331, 0);
            cardMoney.transform.parent.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        } else {
            confrimTip.GetComponent<RectTransform>().anchoredPosition = new Vector2(170, 0);
            cardMoney.transform.parent.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(168, 0);
        }
    }

    void LockChangeFirst() {
        isLockChangeFirst = true;
    }

    void UnLockChangeFirst() {
        isLockChangeFirst = false;
    }

    //====根據目前打到 match的第幾局設定  legs該場Match 的遊戲內容====
    void SetEachGameContent() {
        print("設定每局遊戲內容");
        int tempGameCount = LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].legs.Length;

        for (int i = 0; i < tempGameCount; i++) {
            // One row is shown per leg of the current match; rows after the leg count are hidden
            // by the second loop.
            gameDetail[i].gameObject.SetActive(true);

            // gameCode (遊戲code 每個人都不一樣)  對應表格的GameType
            int gameCode = LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].legs[i].game;
            string gameName = GameParams.GetGameName(gameCode);
            string gameSetIn = LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].legs[i].setting.g01_in;
            string gameSetOut = LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].legs[i].setting.g01_out;

            gameDetail[i].SetData(gameName, gameSetIn, gameSetOut);

            // 避免在遊戲尚未開始前設定winner圖片 要 > 
            if (LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].score1 + LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].score2 > i) {
                // 讀取第幾局的 獲勝隊伍編號   1 team1 ,2 team2
                int winTeamNumber = LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].legs[i].win;
                // This is reached only for legs whose index is below score1 + score2. For example,
                // 2 + 1 = 3 gives legs 0 to 2 a winner image, while later legs are cleared to
                // null. A win value of 1 shows team1, and any other value shows team2.
                if (winTeamNumber == 1) {
                    gameDetail[i].SetWinnerImage(LeagueSystem.DATA.team1.teamTexture);
                } else {
                    gameDetail[i].SetWinnerImage(LeagueSystem.DATA.team2.teamTexture);
                }
            } else {
                gameDetail[i].SetWinnerImage(null);
            }
        }

        for (int i = tempGameCount; i < 7; i++) {
            gameDetail[i].gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Both the input lock and the change-first lock block this key; otherwise it flips the first
    /// side and applies it.
    /// </summary>
    public override void KeyUp() {
        if (_lockInput) return;
        if (isLockChangeFirst) return;
        print("<color=red><size=25>keyPress : Up</size></color>");
        Game.PlayAudio(AudioName.Move);

        // GetHashCode of this enum returns its underlying value, so 0 means Host and the
        // expression flips to the other side.
        nowFirst = nowFirst.GetHashCode() == 0 ? FirstType.Guest : FirstType.Host;
        ChangeFirstType(nowFirst);
    }

    /// <summary>
    /// Works like KeyUp and only plays a different sound.
    /// </summary>
    public override void KeyDown() {
        if (_lockInput) return;
        if (isLockChangeFirst) return;
        print("<color=red><size=25>keyPress : Down</size></color>");
        Game.PlayAudio(AudioName.MoveDown);

        nowFirst = nowFirst.GetHashCode() == 0 ? FirstType.Guest : FirstType.Host;
        ChangeFirstType(nowFirst);
    }

    /// <summary>
    /// Right goes straight to GotoGame; the fee check that KeyOk runs is not part of this path.
    /// </summary>
    public override void KeyRight() {
        if (_lockInput) return;
        print("<color=red><size=25>keyPress : Right</size></color>");
        Game.PlayAudio(AudioName.Next);

        GotoGame();
    }

    /// <summary>
    /// Left only plays the back sound here.
    /// </summary>
    public override void KeyLeft() {
        if (_lockInput) return;
        print("<color=red><size=25>keyPress : Left</size></color>");
        Game.PlayAudio(AudioName.Back);

    }

    public override void KeyOk() {
        if (_lockInput) return;
        print("<color=red><size=25>keyPress : OK</size></color>");

        // While a hint popup is open, OK only dismisses it and stops the fee polling.
        if (PopupSystem.IsHintMessageShowing()) {
            PopupSystem.ClearPopup();
            isNeedPayMoney = false;
            return;
        }

        //====選擇遊戲 配置狩獵遊戲初始化====
        Game.Type = (GameType)LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].legs[LeagueSystem.DATA.nowGameLeg].game;

        // Freeze games clear IsTeam before the fee lookup.
        if (EffectObject.IsFreezeGame())
            Game.IsTeam = false;

        // The fee depends on the game type and MaxPlayer, so both must be set before this call.
        int needMony = CoinController.GetNeedMoney(Game.Type.GetHashCode(), Game.MaxPlayer);
        if (needMony > 0) {
            Debug.Log("需要金額 : " + CoinController.GetNeedMoney(Game.Type.GetHashCode(), Game.MaxPlayer) + "  遊戲類型 : " + Game.Type + "  玩家人數 : " + Game.MaxPlayer);
            string temp = string.Format(ScriptLocalization.Get("League_NeedPayMoney"), needMony);
            PopupSystem.DisplayHintMessage(temp, CloseNeedPayMoney);
            // Setting this flag hands the wait over to Update, which enters the game once the fee
            // reaches zero.
            isNeedPayMoney = true;
            return;
        }

        Game.PlayAudio(AudioName.Confirm);
        GotoGame();
    }

    /// <summary>
    /// Game.Type is set again here because the KeyRight and Update paths reach this method without
    /// passing KeyOk.
    /// </summary>
    void GotoGame() {
        print("開始遊戲");

        Game.Type = (GameType)LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].legs[LeagueSystem.DATA.nowGameLeg].game;
        SetGameName();
        //初始化設定
        for (int i = 0; i < Game.MaxPlayer; i++) {
            for (int j = 0; j < Game.MaxRound; j++) {
                for (int z = 0; z < 3; z++) {
                    // Each player's three slots for every round are cleared to -1, and the seven
                    // additional values are cleared to 0.
                    Game.Player[i].setData(j, z, -1);
                }
            }

            for (int j = 0; j < 7; j++) {
                Game.Player[i].setAdditional(j, 0);
            }

            Game.Player[i].EffCountClear();
            Game.Player[i].gameOverString.Clear();
        }

        // 因為GameManger Start 判斷要IsLeague
        Game.IsLeague = true;

        //====別動project資料與scene
        if (EffectObject.Is01Game()) {
            // Codes 201 to 207 map to 301 to 1501 in steps of 200; for example, 203 gives 701. Any
            // other code leaves MaxScore unchanged.
            if (Game.Type.GetHashCode() == 201)
                Game.MaxScore = 301;
            else if (Game.Type.GetHashCode() == 202)
                Game.MaxScore = 501;
            else if (Game.Type.GetHashCode() == 203)
                Game.MaxScore = 701;
            else if (Game.Type.GetHashCode() == 204)
                Game.MaxScore = 901;
            else if (Game.Type.GetHashCode() == 205)
                Game.MaxScore = 1101;
            else if (Game.Type.GetHashCode() == 206)
                Game.MaxScore = 1301;
            else if (Game.Type.GetHashCode() == 207)
                Game.MaxScore = 1501;

            // The in and out rules must be copied to OISystem before the OI scene loads.
            SetOISetting();
            Game.LoadLevel(SceneMenu.OI);
        } else if (EffectObject.IsFreezeGame()) {
            // Freeze codes 211 to 217 use the same 301 to 1501 scale; for example, 215 gives 1101.
            if (Game.Type.GetHashCode() == 211)
                Game.MaxScore = 301;
            else if (Game.Type.GetHashCode() == 212)
                Game.MaxScore = 501;
            else if (Game.Type.GetHashCode() == 213)
                Game.MaxScore = 701;
            else if (Game.Type.GetHashCode() == 214)
                Game.MaxScore = 901;
            else if (Game.Type.GetHashCode() == 215)
                Game.MaxScore = 1101;
            else if (Game.Type.GetHashCode() == 216)
                Game.MaxScore = 1301;
            else if (Game.Type.GetHashCode() == 217)
                Game.MaxScore = 1501;

            // Freeze games always load the OI scene with IsTeam off.
            Game.IsTeam = false;
            SetOISetting();
            Game.LoadLevel(SceneMenu.OI);
        } else if (EffectObject.IsCricketGame())
            Game.LoadLevel(SceneMenu.Cricket);
        else
            Game.LoadLevel(SceneMenu.GameManager);
    }

    /// <summary>
    /// The current leg's in and out strings are converted to codes for OISystem.
    /// </summary>
    void SetOISetting() {
        string gameSetIn = LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].legs[LeagueSystem.DATA.nowGameLeg].setting.g01_in;
        string gameSetOut = LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].legs[LeagueSystem.DATA.nowGameLeg].setting.g01_out;
        OISystem.OISetIn = SettingStringToInt(gameSetIn);
        OISystem.OISetOut = SettingStringToInt(gameSetOut);
    }

    /// <summary>
    /// "open", "double", "triple" and "master" map to 0 to 3; any other string, null included,
    /// falls through and gives 0.
    /// </summary>
    int SettingStringToInt(string p_string) {
        int temp = 0;
        switch (p_string) {
            case "open":
                temp = 0;
                break;
            case "double":
                temp = 1;
                break;
            case "triple":
                temp = 2;
                break;
            case "master":
                temp = 3;
                break;
        }
        return temp;
    }

    void SetGameName() {
        print("設定遊戲名稱");
        // The first label is always "Match"; the second shows the name of the current leg's game.
        this.gameName.text = "Match";
        int gameCode = LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].legs[LeagueSystem.DATA.nowGameLeg].game;
        string gameName = GameParams.GetGameName(gameCode);
        gameName_2.text = gameName;
    }

    void SetWinCount() {
        print("設定每隊獲勝次數");

        int nowGameCount = LeagueSystem.DATA.nowGameCount;
        team1_WinCount.text = LeagueSystem.DATA.match_detail[nowGameCount].score1.ToString();
        team2_WinCount.text = LeagueSystem.DATA.match_detail[nowGameCount].score2.ToString();
    }

    void ChangeFirstType(FirstType p_firstType) {
        print("更換為" + p_firstType.ToString() + "先攻");

        // Host calls PlayerExchange when s_isplayerchange is true, and Guest calls it when the
        // flag is false; otherwise no exchange is made.
        if (p_firstType.GetHashCode() == 0) {
            HostFirstObj.SetActive(true);
            GuestFirstObj.SetActive(false);

            if (LeagueSystem.s_isplayerchange) {
                LeagueSystem.PlayerExchange();
            }
        } else if (p_firstType == FirstType.Guest) {
            HostFirstObj.SetActive(false);
            GuestFirstObj.SetActive(true);
            if (LeagueSystem.s_isplayerchange == false) {
                LeagueSystem.PlayerExchange();
            }
        }
    }

    void SetNeedMoneyTip() {
        int nowGameCode = LeagueSystem.DATA.match_detail[LeagueSystem.DATA.nowGameCount].legs[LeagueSystem.DATA.nowGameLeg].game;
        // Entries 1 and 2 of the price list feed the card and coin labels; a value of 10000 is
        // shown as N/A.
        string money1 = PriceForm.getMonry_int(nowGameCode)[1].ToString();
        string money2 = PriceForm.getMonry_int(nowGameCode)[2].ToString();

        if (money1 == "10000") money1 = "N/A";
        if (money2 == "10000") money2 = "N/A";

        cardMoney.text = money1;
        // The coin label shows the price and the current Money balance, separated by a slash.
        coinMoney.text = money2 + "/" + Money.Get().ToString();
    }

    void GameDeatilAutoSize() {
        print("自動調整GameDeatile大小");
        // The width is the list width plus 40, and the height is fixed at 210.
        gameDeatileRectTransfrom.sizeDelta = new Vector2(gameDetaileListRectTransform.sizeDelta.x + 40, 210);
    }
}
