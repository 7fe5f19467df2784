/*
 * Runs the player sign-in screen shown before a match. Each frame, Update reads the shared
 * Message.Recv key and the card value in PublicStuShow.Card, then does one of these: starts a card
 * login, opens QR login, seats a guest, removes the last seat, or checks the price and leaves for
 * the game scene. Card logins (memberLogin) and QR logins (QRLogin) both end in AddMember, which
 * parses the server JSON, fills PlayerInfoPool and Game.Player for one seat, and redraws that
 * seat's cardLoginSystem panel. playerKey_II holds which seats are taken. RefreshPlayerKey turns
 * it into playerKey, the first free seat, which every add path targets. getGamePrice renders
 * PriceForm prices as strings, and hasEnoughMoney, Update and inGame parse those strings back into
 * numbers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using I2.Loc.SimpleJSON;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using MileRia;
using MileRia.Assets.Script.Init.Common;
using MileRia.Assets.Script.Init.Network;
using ZXing;

public class cardPlayerSystem : MonoBehaviour, MouseEvent.MouseEventRecver {
    /// <summary>
    /// Marks a game as unavailable. getGamePrice returns "N/A" when a price equals it, or, for
    /// Online and some team PK modes, when a maximum or sum reaches or passes it. Every caller then
    /// turns "N/A" into -1.
    /// </summary>
    private static int DISABLE_NUMBER = 100000;
    /// <summary>
    /// Seat panels indexed by seat number, each carrying a cardLoginSystem. Start and
    /// showPlayerData index it against four-slot arrays, so it is expected to hold four panels.
    /// </summary>
    public GameObject[] CardPlayer;

    public GameObject CardLoginBG;

    public GameObject NowCoinText;
    public GameObject GameCoinText;

    public GameObject StartBtn;
    public GameObject BackBtn;

    public GameObject m_customTitle;

    public GameObject m_SuperVCountdown;

    public Transform GameName;

    /// <summary>
    /// Card number seated on each slot. memberLogin ignores a swipe whose number is already here,
    /// AddMember writes it only after every check passes, and DeleteMember clears it.
    /// </summary>
    [SerializeField]
    private string[] memberCard = new string[4];

    private string cardNumber = string.Empty;
    /// <summary>
    /// True while memberLogin is waiting on the server. Update then skips all input and, once five
    /// seconds have passed since coroutineStartTime, stops loginCoroutine and shows the offline
    /// popup.
    /// </summary>
    private bool loginState;
    /// <summary>
    /// True while the team all-you-can-play payment started by inGame is in flight. Update blocks
    /// on it and applies the same five-second watchdog to memberConsumeCoroutine.
    /// </summary>
    private bool waitingPayFlag;

    private Coroutine loginCoroutine;
    private Coroutine memberConsumeCoroutine;
    /// <summary>
    /// Start time for the five-second watchdog in Update. It is stamped just before a card login or
    /// a member payment starts.
    /// </summary>
    private DateTime coroutineStartTime;
    private SuperVMatch m_supervmatch;
    private int m_supervLoginCountdown;
    public GameSettingDatas m_sdatas;

    [SerializeField]
    private GameObject QRBtnObj;

    private GameSettingDatas settingData;

    /// <summary>
    /// Seconds left of the login animation. memberLogin sets it to 1.8 and Update counts it down.
    /// While it is positive, inGame returns without starting, so a Start press during the animation
    /// is lost and has to be repeated.
    /// </summary>
    private float loginEffectTimeLeft;

    /// <summary>
    /// First empty seat index, or Game.MaxPlayer when all seats are filled. Only RefreshPlayerKey
    /// recomputes it, so it is stale until that runs after a seat changes.
    /// </summary>
    private int playerKey;

    /// <summary>
    /// Per-seat occupancy: 1 means filled (guest, member or SuperV fallback), 0 means empty.
    /// RefreshPlayerKey, showPlayerData and ReFreshPlayerDatas all read it.
    /// </summary>
    private int[] playerKey_II = new int[4];

    /// <summary>
    /// True while a hint popup is up. The next Start or Back key, or the next card swipe, clears
    /// the popup instead of doing its usual action.
    /// </summary>
    private bool displayMessage;

    /// <summary>
    /// Last status returned by GetSuperVTeamLogin. The value 3 means every seat of the match is
    /// filled; it ends the countdown loop in supervWaitTimeOut and suppresses the timeout result.
    /// </summary>
    private int m_supervTeamLoginStu;

    public GameObject c_qrlogin;

    /// <summary>
    /// Card number per seat, handed to RematchPlugin when the game starts. Only AddMember fills it,
    /// so guest seats stay null, and on rematch InstallOnePlayer turns a null back into a guest. A
    /// QR login stores an empty string.
    /// </summary>
    private string[] forSavePlayers = new string[4];
    /// <summary>
    /// Set to 1 by QRActions(1). After QRLogin's first polling phase times out, it waits on this
    /// flag to decide whether to poll a second time.
    /// </summary>
    private int m_handcheckflag;
    /// <summary>
    /// True while the QRLogin coroutine is active. Update then routes Start and Back to the QR
    /// widget. Clearing it through QRActions(0) makes the coroutine exit at its next wait.
    /// </summary>
    private bool m_qrloginflag;
    /// <summary>
    /// Kept so OnQRLogin can stop a QR login that is still running before it starts a new one.
    /// </summary>
    private IEnumerator QRLoginCoroutine;
    [SerializeField]
    private Texture player_Mask;

    public GameObject QR_CalsaTroAPP;
    /// <summary>
    /// True while the QR_CalsaTroAPP panel is shown. In that state Update reacts only to QRQuit,
    /// which closes the panel and restarts QR login.
    /// </summary>
    private bool ui_QRVDartsAPPflag;

    public GameObject OnlineTxt;

    private void Start() {
        // Both settingData and m_sdatas are taken from GameSettingDatas.GetInstance(): settingData
        // for the all-you-can-play card rule, m_sdatas for the QR switch.
        settingData = GameSettingDatas.GetInstance();

        // Empties every PlayerInfoPool collection and zeroes playerAmount before any login.
        // AddMember uses playerAmount as the index of the entry it is adding, so leftovers from an
        // earlier screen would shift every slot.
        PlayerInfoPool.playerAmount = 0;
        PlayerInfoPool.tokens.Clear();
        PlayerInfoPool.webtokens.Clear();
        PlayerInfoPool.loginedAccounts.Clear();
        PlayerInfoPool.loginedPasswords.Clear();
        PlayerInfoPool.logoSprites.Clear();
        PlayerInfoPool.playerCustomstr.Clear();
        PlayerInfoPool.playerInfos.Clear();
        m_sdatas = GameSettingDatas.GetInstance();
        ChangeBackground();
        // With QR turned off, the QR button is hidden and the price labels and buttons are moved
        // to fixed positions along one row.
        if (m_sdatas.IsCloseQR) {
            QRBtnObj.SetActive(false);
            transform.Find("cardprice").GetComponent<RectTransform>().anchoredPosition = new Vector2(-172f, -148.5f);
            transform.Find("gameCardText").GetComponent<RectTransform>().anchoredPosition = new Vector2(-159f, -148.5f);
            transform.Find("gameCoin").GetComponent<RectTransform>().anchoredPosition = new Vector2(-56f, -148.5f);
            transform.Find("gameCoinText").GetComponent<RectTransform>().anchoredPosition = new Vector2(-59f, -148.5f);
            transform.Find("nowCoinText").GetComponent<RectTransform>().anchoredPosition = new Vector2(-10f, -148.5f);
            transform.Find("startBtn").GetComponent<RectTransform>().anchoredPosition = new Vector2(170f, -151.5f);
            transform.Find("backBtn").GetComponent<RectTransform>().anchoredPosition = new Vector2(68f, -148.5f);
        }
        // Fresh array with every seat null. GetSuperVTeamLogin and the SuperV countdown read null
        // as an empty seat.
        Game.Player = new PlayerObject[Game.MaxPlayer];

        GameName.GetComponent<Text>().text = Game.GAME_NAME;
        StartBtn.GetComponent<Text>().text = ScriptLocalization.Get("VS_GameStart");
        BackBtn.GetComponent<Text>().text = ScriptLocalization.Get("VS_BtnReturn");
        m_qrloginflag = false;
        // Hides the panels from Game.MaxPlayer up to index 3, for example panels 2 and 3 in a
        // two-player game.
        for (var i = Game.MaxPlayer; i < 4; i++) {
            CardPlayer[i].SetActive(false);
        }
        // Recentres the visible panels. With one player, seat 0 moves halfway toward seat 3's x.
        // With two, seats 0 and 1 take the positions of seats 1 and 2. With three, every panel
        // shifts right by half the gap between seats 0 and 1. Four players keep the layout.
        switch (Game.MaxPlayer) {
            case 1:
                CardPlayer[0].transform.position = new Vector3((CardPlayer[3].transform.position.x + CardPlayer[0].transform.position.x) / 2, CardPlayer[0].transform.position.y, CardPlayer[0].transform.position.z);
                break;
            case 2:
                CardPlayer[0].transform.position = CardPlayer[1].transform.position;
                CardPlayer[1].transform.position = CardPlayer[2].transform.position;
                break;
            case 3:
                var x = (CardPlayer[1].transform.position.x - CardPlayer[0].transform.position.x) / 2;
                for (var i = 0; i < Game.MaxPlayer; i++) {
                    CardPlayer[i].transform.position = new Vector3(CardPlayer[i].transform.position.x + x, CardPlayer[i].transform.position.y, CardPlayer[i].transform.position.z);
                }
                break;
        }
        // Throughout this class, index 2 of a PriceForm row is read as the coin price and index 1
        // as the card price.
        ShowGameCoinText(getGamePrice(2));
        ShowGameCardText(getGamePrice(1));

        // In a SuperV match, each listed player's card number and nickname go to the panel with
        // the same index. m_players order is therefore seat order, which Update and AddMember also
        // assume.
        if (GameParams.GetInstance().IsSuperV && SuperVManager.GetInstance().HasMatch()) {
            m_customTitle.GetComponent<Text>().text = SuperVManager.GetInstance().GetTitleStr();
            m_supervmatch = SuperVManager.GetInstance().GetMatch();
            for (int i = 0; i < m_supervmatch.m_players.Length; i++) {
                CardPlayer[i].GetComponent<cardLoginSystem>().SetSuperVData(m_supervmatch.m_players[i].GetCardNum(), m_supervmatch.m_players[i].GetNickName());
            }
        } else {
            m_customTitle.GetComponent<Text>().text = string.Empty;
            m_supervmatch = null;
        }
        m_supervLoginCountdown = -1;
        // With the rematch feature on, the players saved at the last game start are seated again
        // one at a time.
        if (RematchPlugin.GetInstance().enabledFeature) {
            AutoMewmberForRematch();
        }

        // Registers this object for drag events; onMouseDrag turns a left drag into a Back key.
        gameObject.AddComponent<MouseEvent>();
        gameObject.GetComponent<MouseEvent>().SetRecver(this);
    }

    /// <summary>
    /// Shows a dash instead of the card price in all-you-can-play mode and for Online games. The
    /// label is found by name on every call.
    /// </summary>
    public void ShowGameCardText(string gameprice) {
        if (AllYouCanPlayManger.AllYouCanPlay_Mod == true || Game.Type == GameType.Online) {
            GameObject.Find("gameCardText").GetComponent<Text>().text = "-";
        } else {
            GameObject.Find("gameCardText").GetComponent<Text>().text = gameprice;
        }
    }

    /// <summary>
    /// The coin label ends in "/" so that the current balance written by ShowNowCoinText reads as
    /// price over balance. For example, "20/" next to "35".
    /// </summary>
    public void ShowGameCoinText(string gamecoin) {
        if (AllYouCanPlayManger.AllYouCanPlay_Mod == true || Game.Type == GameType.Online) {
            GameCoinText.GetComponent<Text>().text = "- /";
        } else {
            GameCoinText.GetComponent<Text>().text = gamecoin + "/";
        }
    }

    public void ShowNowCoinText(string nowcoin) {
        NowCoinText.GetComponent<Text>().text = nowcoin;
    }

    private void ChangeBackground() {
    }

    private void Update() {
        // 檢查網路
        NetworkConfirm();

        if (loginEffectTimeLeft > 0.0f) {
            loginEffectTimeLeft -= Time.deltaTime;
        }
        // Message.Recv is read once per frame and is not cleared here. Every branch below compares
        // against this one copy.
        var getKey = Message.Recv;
        // While a login or payment is pending, the frame ends here, after only the watchdog check.
        // Example: a login still pending 5.1 seconds after coroutineStartTime is stopped,
        // loginState is cleared and the offline popup is shown. The balance label is not refreshed
        // on these frames.
        if (loginState || waitingPayFlag) {
            if ((DateTime.Now - coroutineStartTime).TotalSeconds > 5) {
                if (loginCoroutine != null) {
                    StopCoroutine(loginCoroutine);
                    loginState = false;
                    ShowOnlineError();
                }
                if (memberConsumeCoroutine != null) {
                    StopCoroutine(memberConsumeCoroutine);
                    waitingPayFlag = false;
                    ShowOnlineError();
                }
            }
            return;
        }
        // Anything shorter than 10 characters is treated as no swipe, and handling falls through
        // to the key branches.
        cardNumber = PublicStuShow.Card;
        if (cardNumber.Length >= 10) {
            if (displayMessage) {
                PopupSystem.ClearPopup();
                displayMessage = false;
            }
            Game.PlayAudio("Login");
            // Only the first 10 characters are used, so a 14-character read is cut to its first
            // 10.
            cardNumber = cardNumber.Substring(0, 10);
            // A card is acted on only while a seat is free; with every seat filled the swipe plays
            // the login sound and is dropped.
            if (cardNumber != string.Empty && playerKey < Game.MaxPlayer) {
                var canuseloc = -1;
                // In a SuperV match the card must be one of the listed cards, and its index in
                // m_players becomes the target seat. canuseloc stays -1 otherwise, and memberLogin
                // then falls back to playerKey.
                if (m_supervmatch != null) {
                    var iscanusecard = false;
                    for (var i = 0; i < m_supervmatch.m_players.Length; i++) {
                        if (m_supervmatch.m_players[i].GetCardNum().CompareTo(cardNumber) == 0) {
                            iscanusecard = true;
                            canuseloc = i;
                            break;
                        }
                    }
                    if (!iscanusecard) {
                        // For a card not in the match list, the card is passed to GameKey.Check
                        // with a callback that sets the SuperV refresh time to 2 and returns to
                        // the menu. The hint popup below is shown either way.
                        StartCoroutine(GameKey.Check(cardNumber, () => {
                            SuperVManager.GetInstance().SetRefreshTime(2);
                            Game.LoadLevel(SceneMenu.Menu);
                        }));
                    }
                    if (!iscanusecard) {
                        PopupSystem.DisplayHintMessage("Please Use Specific Card To Login!", null, 50);
                        displayMessage = true;
                        cardNumber = string.Empty;
                        return;
                    }
                }
                coroutineStartTime = DateTime.Now;
                loginCoroutine = StartCoroutine(memberLogin(cardNumber, null, canuseloc));
                // For the three team all-you-can-play types, the card number is stored in
                // AllYouCanPlayManger as soon as the login starts, before the server has answered.
                if (Game.Type == GameType.calsaTroTeamAllYouCanPlayOI || Game.Type == GameType.calsaTroTeamAllYouCanPlayOI01 || Game.Type == GameType.calsaTroTeamAllYouCanPlayOI13) {
                    AllYouCanPlayManger.cardNumber = cardNumber;
                }
            }
            cardNumber = string.Empty;
            return;
        } else {
            // QRLogout during a QR login switches to the QR_CalsaTroAPP panel and cancels the QR
            // login through QRActions(0).
            if (m_qrloginflag && getKey == Message.QRLogout) {
                QR_CalsaTroAPP.SetActive(true);
                QRActions(0);
                ui_QRVDartsAPPflag = true;
            } else if (ui_QRVDartsAPPflag) {
                if (getKey == Message.QRQuit) {
                    c_qrlogin.SetActive(true);
                    QR_CalsaTroAPP.SetActive(false);
                    OnQRLogin();
                    ui_QRVDartsAPPflag = false;
                }
            } else if (getKey == Message.Start || getKey == Message.QRLogout) {
                Game.PlayAudio(AudioName.Select);
                // During a QR login, Start commits the QR widget only when that widget is showing
                // its button.
                if (m_qrloginflag) {
                    if (c_qrlogin.GetComponent<QRLogin>().GetIsShowButton()) {
                        print("手動");
                        c_qrlogin.GetComponent<QRLogin>().onBtnCommit();
                    }
                } else if (displayMessage) {
                    PopupSystem.ClearPopup();
                    displayMessage = false;
                } else {
                    Debug.Log(AllYouCanPlayManger.AllYouCanPlay_Mod);
                    // While a seat is free, Start tries to seat a guest. Once every seat is
                    // filled, it checks payment and starts the game.
                    if (playerKey < Game.MaxPlayer) {
                        // Guests are never allowed in a SuperV match; only the listed cards may
                        // sit.
                        if (m_supervmatch != null) {
                            PopupSystem.DisplayHintMessage("Please Use Specific Card To Login!");
                            displayMessage = true;
                            return;
                        }

                        // Guests go straight in only in paid modes that are neither Online nor
                        // all-you-can-play. Otherwise: team all-you-can-play types show an error
                        // if a card is required and seat a guest if not; all-you-can-play mode
                        // outside Online does the same with its own message; Online always shows
                        // the card-login error.
                        if (Game.Type != GameType.Online && Game.Type != GameType.calsaTroTeamAllYouCanPlayOI && Game.Type != GameType.calsaTroTeamAllYouCanPlayOI01 && Game.Type != GameType.calsaTroTeamAllYouCanPlayOI13 && !AllYouCanPlayManger.AllYouCanPlay_Mod) {
                            AddCustomer();
                        } else {
                            var isAllYouCanPlayType = Game.Type == GameType.calsaTroTeamAllYouCanPlayOI || Game.Type == GameType.calsaTroTeamAllYouCanPlayOI01 || Game.Type == GameType.calsaTroTeamAllYouCanPlayOI13;
                            if (isAllYouCanPlayType && settingData.AllYouCanPlayNeedCard) {
                                ShowAllPlayError();
                            } else if (isAllYouCanPlayType && !settingData.AllYouCanPlayNeedCard) {
                                AddCustomer();
                            } else if (AllYouCanPlayManger.AllYouCanPlay_Mod && !settingData.AllYouCanPlayNeedCard && Game.Type != GameType.Online) {
                                AddCustomer();
                            } else if (AllYouCanPlayManger.AllYouCanPlay_Mod && Game.Type != GameType.Online) {
                                ShowOnlyCardPlayError();
                            } else {
                                ShowLoginError();
                            }
                        }
                    } else {
                        // For the two PK types the price strings are parsed back into numbers.
                        // "N/A" becomes -1, and a "min~max" range uses its lower bound, so "40~90"
                        // becomes 40. If TryParse fails, the value is left at 0.
                        if (Game.Type == GameType.CalsaTroPK || Game.Type == GameType.calsaTroTeamPK) {
                            ShowGameCoinText(getGamePrice(2));
                            ShowGameCardText(getGamePrice(1));
                            var gamecoin = getGamePrice(2);
                            var gamecard = getGamePrice(1);
                            var gamecoinNum = 0;
                            var gamecardNum = 0;
                            if (gamecoin == "N/A") {
                                gamecoinNum = -1;
                            } else if (gamecoin.IndexOf('~') != -1) {
                                int.TryParse(gamecoin.Substring(0, gamecoin.IndexOf('~')), out gamecoinNum);
                            } else {
                                int.TryParse(gamecoin, out gamecoinNum);
                            }
                            if (gamecard == "N/A") {
                                gamecardNum = -1;
                            } else if (gamecard.IndexOf('~') != -1) {
                                int.TryParse(gamecard.Substring(0, gamecard.IndexOf('~')), out gamecardNum);
                            } else {
                                int.TryParse(gamecard, out gamecardNum);
                            }
                            // Simulates payment from a local copy of the machine balance. In team
                            // mode only even seats pay. A seat holding a sparring card with uses
                            // left is recorded and skipped. A seat whose gft or vch covers the
                            // card price pays by card. Any other seat deducts the coin price, and
                            // a shortfall or an "N/A" coin price marks the total as not enough.
                            var enoughmonry = true;

                            var money = Money.Get();
                            int sparringplayer = -1;
                            for (var i = 0; i < Game.MaxPlayer; i++) {
                                if (Game.IsTeam && i % 2 == 1) {
                                    continue;
                                }
                                if (Game.Player[i].card.isSparringCard && Game.Player[i].card.sparringTimes > 0) {
                                    sparringplayer = i;
                                    print("玩家" + i + "是陪練卡");
                                    continue;
                                }
                                if ((Game.Player[i].gft >= gamecardNum || Game.Player[i].vch >= gamecardNum) && gamecardNum != -1) {
                                    continue;
                                }
                                if (money >= gamecoinNum && gamecoinNum != -1) {
                                    money -= gamecoinNum;
                                } else {
                                    enoughmonry = false;
                                }
                            }
                            // Seats pair as 0/1 and 2/3. Because the loop skips odd seats in team
                            // mode, the recorded sparring seat is even, and its odd partner is
                            // charged here instead, unless that partner can pay by card. If
                            // several seats hold sparring cards, only the last one recorded is
                            // handled.
                            if (sparringplayer != -1 && Game.IsTeam) {
                                var payPos = 0;
                                if (sparringplayer == 0) {
                                    payPos = 1;
                                } else if (sparringplayer == 1) {
                                    payPos = 0;
                                } else if (sparringplayer == 2) {
                                    payPos = 3;
                                } else if (sparringplayer == 3) {
                                    payPos = 2;
                                }
                                if (!((Game.Player[payPos].gft >= gamecardNum || Game.Player[payPos].vch >= gamecardNum) && gamecardNum != -1)) {
                                    if (money >= gamecoinNum && gamecoinNum != -1) {
                                        money -= gamecoinNum;
                                    } else {
                                        enoughmonry = false;
                                    }
                                }
                            }
                            // In all-you-can-play mode the game starts whatever the balance check
                            // found.
                            if (AllYouCanPlayManger.AllYouCanPlay_Mod) {
                                inGame();
                                return;
                            }
                            if (!enoughmonry) {
                                ShowNoCoin();
                            } else {
                                inGame();
                            }
                        } else {
                            // Types other than PK use hasEnoughMoney. All-you-can-play mode and
                            // Online games start without looking at its result.
                            var iscanod = hasEnoughMoney();
                            if (AllYouCanPlayManger.AllYouCanPlay_Mod || Game.Type == GameType.Online) {
                                inGame();
                                return;
                            }
                            if (!iscanod) {
                                ShowNoCoin();
                            } else {
                                inGame();
                            }
                        }

                    }
                }
            } else if (getKey == Message.Back || getKey == Message.QRQuit) {
                Game.PlayAudio(AudioName.Back);
                // During a QR login only QRQuit acts, cancelling the login; Back is ignored.
                if (m_qrloginflag) {
                    if (getKey == Message.QRQuit) {
                        QRActions(0);
                    }
                } else if (displayMessage) {
                    PopupSystem.ClearPopup();
                    displayMessage = false;
                } else if (getKey == Message.Back) {
                    if (playerKey > 0) {
                        DeleteMember(playerKey - 1);
                    }
                } else {
                    Game.LoadLevel(SceneMenu.Menu);
                }

            } else if (getKey == Message.CardLogin) {
                // The card-login key opens QR login only when one is not already running and a
                // seat is free.
                if (!m_qrloginflag && playerKey < Game.MaxPlayer) {
                    OnQRLogin();
                }
            }
        }

        // Reached only on frames that did not return early, so the balance label lags during
        // logins, swipes and some key paths.
        ShowNowCoinText(Money.Get().ToString());
    }

    /// <summary>
    /// Seats a guest on the first free seat. The guest gets the default photo "p" + (5 - seat), so
    /// seat 0 loads "p5" and seat 3 loads "p2". The empty token and zero vch and gft keep it from
    /// paying by card in hasEnoughMoney and make ReFreshPlayerDatas show it blank.
    /// </summary>
    private void AddCustomer(Action callback = null) {
        // Game.Player.Length equals Game.MaxPlayer from Start, so a full table adds nothing and
        // the callback is not run.
        if (playerKey < Game.Player.Length) {
            Game.Player[playerKey] = new PlayerObject(Game.MaxRound, PlayerType.Human, ScriptLocalization.Get("Game_Player") + (playerKey + 1));
            Game.Player[playerKey].photoMaterial.mainTexture = (Texture)Resources.Load("p" + (5 - playerKey));
            Game.Player[playerKey].token = string.Empty;
            Game.Player[playerKey].vch = 0;
            Game.Player[playerKey].gft = 0;
            // The seat is marked before showPlayerData, which redraws the Undo state of every
            // panel from playerKey_II.
            playerKey_II[playerKey] = 1;
            showPlayerData(playerKey, string.Empty, string.Empty, string.Empty, string.Empty);
            Game.Player[playerKey].order = playerKey;
            RefreshPlayerKey();
            // The callback runs after RefreshPlayerKey, so in the rematch chain the next install
            // targets the following free seat.
            if (callback != null) {
                callback();
            }
            if (playerKey == Game.MaxPlayer) {
                if (!m_sdatas.IsCloseQR) {
                    QRBtnObj.SetActive(false);
                }
            }
        }
    }
    private void AutoMewmberForRematch() {
        // Restores the saved card list. Any non-null entry shorter than 9 characters, such as the
        // empty string stored for a QR login, cancels the whole restore, and no one is seated.
        if (RematchPlugin.GetInstance().GetIsRematch()) {
            var getsavecards = RematchPlugin.GetInstance().GetSavedPlayerCards();
            for (var g = 0; g < getsavecards.Length;g++) {
                if (getsavecards[g] != null) {
                    if (getsavecards[g].Length < 9) {
                        return;
                    }
                }

            }
            InstalPlayerOneByOne(getsavecards, 0);
        }
    }
    /// <summary>
    /// Seats saved players strictly in order: each step starts the next only from the previous
    /// step's callback. A card login that fails, or is refused by memberLogin or AddMember, never
    /// calls back, so the remaining seats stay empty.
    /// </summary>
    private void InstalPlayerOneByOne(string[] cards,int cidx) {
        if (cidx < cards.Length) {
            InstallOnePlayer(cards[cidx], () => {
                InstalPlayerOneByOne(cards, cidx+1);
            });
        }
    }
    private void InstallOnePlayer(string card, Action callback) {
        // A null entry is a saved guest and is seated with AddCustomer. Anything else is logged in
        // as a card and takes the first free seat.
        if (card == null) {
            AddCustomer(callback);
        } else {
            StartCoroutine(memberLogin(card, callback));
        }
    }
    private void SavePlayerForRematchAndThen(string card, Action callback) {
        // Runs at the end of AddMember, after RefreshPlayerKey. playerKey - 1 is then the seat
        // just filled when seats fill in order from 0, and the card number is stored there for the
        // next rematch.
        forSavePlayers[playerKey - 1] = card;
        if (callback != null) {
            callback();
        }
    }
    /// <summary>
    /// Logs a card in against the server and hands a valid answer to AddMember for seat splayerloc,
    /// or the first free seat when it is negative. The callback is passed on and runs only after
    /// AddMember succeeds.
    /// </summary>
    private IEnumerator memberLogin(string card, Action callback = null, int splayerloc = -1) {
        // When the connection fee has expired, only the popup is shown. loginState is never set,
        // so the Update watchdog is not involved.
        if (GlobalData.BUSINESS_CONNECT_FEE_IS_EXPIRED) {
            PopupSystem.DisplayHintMessage(ScriptLocalization.Get("CardLogin_NotConnectFee"), null, 80);
            displayMessage = true;
            yield break;
        }
        // A card already sitting on a seat is ignored without any message.
        if (Array.IndexOf(memberCard, card) == -1) {
            if (splayerloc < 0) {
                splayerloc = playerKey;
            }
            // Blocks input in Update for the whole request. The five-second watchdog uses
            // coroutineStartTime, which Update stamps before starting this coroutine.
            loginState = true;
            PopupSystem.DisplayLoginEffect();
            PopupSystem.LoadingEnable();
            loginEffectTimeLeft = 1.8f;
            // Yields one frame so the login effect and loading popup appear before API.LoginCard,
            // which returns its string directly on this frame.
            yield return null;

            var i = 0;
            var res = string.Empty;
            // Tries up to 100 times, 0.1 seconds apart, and stops at the first non-null answer. An
            // empty string counts as an answer and then fails the length check below.
            while (i < 100) {
                res = API.LoginCard(card, Game.GetMachine(), 8f);
                if (res != null) {
                    Debug.Log("[Card Login result] received");
                    break;
                }
                i++;
                yield return new WaitForSeconds(0.1f);
            }

            // With no answer in a SuperV match, a listed card is still seated from the match data
            // by AddSuperVPlayer and the team status is rechecked. The offline popup is shown in
            // every case.
            if (res == null || res.Length < 1) {
                if (m_supervmatch != null) {
                    for (i = 0; i < m_supervmatch.m_players.Length; i++) {
                        if (card.CompareTo(m_supervmatch.m_players[i].GetCardNum()) == 0) {
                            AddSuperVPlayer(splayerloc, m_supervmatch.m_players[i]);
                            checkSupervLogin();
                            break;
                        }
                    }
                }
                ShowOnlineError();
            } else if (res.Length < 10) {
                ShowCardError();
            } else {
                var loginjson = JSON.Parse(res);
                // ToString on a SimpleJSON string keeps its quotes, so the error text is compared
                // in its quoted form.
                if (loginjson["error_msg"].ToString() == "\"machine_mac error\"") {
                    ShowMachineError();
                } else if (string.IsNullOrEmpty(loginjson["token"].Value) || loginjson["token"].ToString().Length < 9 || loginjson["card_login"]["is_locked"].Value.ToString().CompareTo("true") == 0) {
                    ShowCardError();
                } else {
                    // AddMember runs as its own coroutine. loginState is cleared below without
                    // waiting for it, so the logo download in AddMember does not block input.
                    StartCoroutine(AddMember(res, splayerloc, card, callback));
                }
            }
            // The loading overlay is left up when an error popup is showing.
            if (!displayMessage) {
                PopupSystem.LoadingDisable();
            }
            loginState = false;
        }
    }
    private void GetRankingByGame(int splayerloc, JSONNode loginjson) {
        // Chooses the rank the seat shows: card_login.rank "2" for the first list of game types
        // (or when EffectObject.IsFreezeGame() is true), "3" for the cricket-named list, and
        // "average" for every other type.
        if (Game._Type == GameType._Game501 || Game._Type == GameType._DoubleBonusOut || Game._Type == GameType._TripleBonusOut || Game._Type == GameType._CountOut || Game._Type == GameType._CountUp || Game._Type == GameType._Five01 || Game._Type == GameType._Game01BO || EffectObject.IsFreezeGame()) {
            Game.Player[splayerloc].rankarg = loginjson["card_login"]["rank"]["2"].Value;
        } else if (Game._Type == GameType._Cricket || Game._Type == GameType._CutThroatCricket || Game._Type == GameType._TouchCricket || Game._Type == GameType._FreeCricket || Game._Type == GameType._BattleCricket || Game._Type == GameType._CricketTurboZero) {
            Game.Player[splayerloc].rankarg = loginjson["card_login"]["rank"]["3"].Value;
        } else {
            Game.Player[splayerloc].rankarg = loginjson["card_login"]["rank"]["average"].Value;
        }
    }

    private void ClearPlayerCustomBg(int player) {
        // Resets all three background URLs and dbg flags, so values from an earlier login on this
        // seat cannot carry over before AddMember applies the new fx data.
        Game.Player[player].customBG.Game01 = string.Empty;
        Game.Player[player].customBG.Cricket = string.Empty;
        Game.Player[player].customBG.CountUp = string.Empty;
        Game.Player[player].customBG.dbg_01 = false;
        Game.Player[player].customBG.dbg_Cricket = false;
        Game.Player[player].customBG.dbg_CountUp = false;
    }
    /// <summary>
    /// Copies the Cricket, 01 and CountUp background URLs that are present in the node and keeps
    /// the current value for any that are missing. AddMember calls it for "bak" and then "mbg", so
    /// an mbg entry replaces the bak one. Exceptions are logged and swallowed.
    /// </summary>
    public void SetPlayerCustomBGJson(int player, JSONNode bgjson) {
        if (bgjson == null) {
            return;
        }
        try {
            if (bgjson.Find("gam.crk", "url") != null) {
                Game.Player[player].customBG.Cricket = bgjson.Find("gam.crk", "url");
            }
            if (bgjson.Find("gam.01g", "url") != null) {
                Game.Player[player].customBG.Game01 = bgjson.Find("gam.01g", "url");
            }
            if (bgjson.Find("gam.cup", "url") != null) {
                Game.Player[player].customBG.CountUp = bgjson.Find("gam.cup", "url");
            }
        } catch (Exception e) {
            Log.Show(e.Message);
        }
    }

    /// <summary>
    /// Same lookup as SetPlayerCustomBGJson, but also sets the matching dbg flag for each URL it
    /// copies. A flag stays set even if a later mbg call replaces that URL.
    /// </summary>
    public void SetPlayerCustomBGJson_DBG(int player, JSONNode bgjson) {
        if (bgjson == null) {
            return;
        }
        try {
            if (bgjson.Find("gam.crk", "url") != null) {
                Game.Player[player].customBG.Cricket = bgjson.Find("gam.crk", "url");
                Game.Player[player].customBG.dbg_Cricket = true;
            }
            if (bgjson.Find("gam.01g", "url") != null) {
                Game.Player[player].customBG.Game01 = bgjson.Find("gam.01g", "url");
                Game.Player[player].customBG.dbg_01 = true;
            }
            if (bgjson.Find("gam.cup", "url") != null) {
                Game.Player[player].customBG.CountUp = bgjson.Find("gam.cup", "url");
                Game.Player[player].customBG.dbg_CountUp = true;
            }
        } catch (Exception e) {
            Log.Show(e.Message);
        }
    }

    public void SetPlayerCustomTextJson(int p_player, JSONNode txtjson) {
        Game.SetPlayerCustomTextJson(p_player, txtjson);
    }
    /// <summary>
    /// Reads the three background URLs under "bak" from a raw JSON string. Unlike the JSONNode
    /// versions, it writes an empty string for any that are missing. Null or empty input changes
    /// nothing.
    /// </summary>
    public void SetPlayerCustomBG(int player, string jsonstr) {
        if (String.IsNullOrEmpty(jsonstr)) {
            return;
        }
        var json = JSON.Parse(jsonstr);
        if (json != null) {
            try {
                if (json.Find("bak", "gam.crk", "url") != null) {
                    Game.Player[player].customBG.Cricket = json.Find("bak", "gam.crk", "url");
                } else {
                    Game.Player[player].customBG.Cricket = string.Empty;
                }
                if (json.Find("bak", "gam.01g", "url") != null) {
                    Game.Player[player].customBG.Game01 = json.Find("bak", "gam.01g", "url");
                } else {
                    Game.Player[player].customBG.Game01 = string.Empty;
                }
                if (json.Find("bak", "gam.cup", "url") != null) {
                    Game.Player[player].customBG.CountUp = json.Find("bak", "gam.cup", "url");
                } else {
                    Game.Player[player].customBG.CountUp = string.Empty;
                }
            } catch (Exception e) {
                Log.Show(e.Message);
            }
        }
    }

    /// <summary>
    /// Copies the nine custom callout texts from the "text" object of a raw JSON string into the
    /// seat's customText. Missing keys come through as whatever .Value returns for an absent node.
    /// </summary>
    public void SetPlayerCustomText(int p_player, string p_WWWText) {
        if (String.IsNullOrEmpty(p_WWWText)) {
            return;
        }
        var json = JSON.Parse(p_WWWText);
        var textjson = json["text"];
        Game.Player[p_player].customText.bull = textjson["bull"].Value;
        Game.Player[p_player].customText.Dbull = textjson["double_bull"].Value;
        Game.Player[p_player].customText.lowTon = textjson["low_ton"].Value;
        Game.Player[p_player].customText.highTon = textjson["high_ton"].Value;
        Game.Player[p_player].customText.whiteHorse = textjson["white_horse"].Value;
        Game.Player[p_player].customText.hatTrick = textjson["hat_trick"].Value;
        Game.Player[p_player].customText.ton80 = textjson["ton80"].Value;
        Game.Player[p_player].customText.threeInTheBlack = textjson["three_in_the_black"].Value;
        Game.Player[p_player].customText.threeInABed = textjson["three_in_a_bed"].Value;
    }

    /// <summary>
    /// Fills one seat's panel with photo, name, balance, rank, nation and a final text, then
    /// redraws the Undo state of every panel from playerKey_II. Callers set the seat's flag before
    /// calling. The loop indexes the four-slot playerKey_II by the panel count.
    /// </summary>
    public void showPlayerData(int Player, string vcoin, string vrank, string nation, string ratname) {
        CardPlayer[Player].GetComponent<cardLoginSystem>().Information(Game.Player[Player].photoMaterial.mainTexture, Game.Player[Player].name, vcoin, vrank, nation, ratname);
        for (var i = 0; i < CardPlayer.Length; i++) {
            if (playerKey_II[i] != 0) {
                CardPlayer[i].GetComponent<cardLoginSystem>().Undo(true);
            } else {
                CardPlayer[i].GetComponent<cardLoginSystem>().Undo(false);
            }
        }
    }
    public void Show_Card_Login_UI(int Player, bool isCoinLogin) {
        CardPlayer[Player].GetComponent<cardLoginSystem>().Way_Login(isCoinLogin);
    }
    /// <summary>
    /// Saves forSavePlayers as it stands at game start. Guest seats remain null, so a rematch seats
    /// them as guests again.
    /// </summary>
    private void SaveAutoRematchData() {
        RematchPlugin.GetInstance().SavePlayerCards(forSavePlayers);
    }
    /// <summary>
    /// Gives any seat without a photo its default "p" + (5 - seat) texture. Every seat up to
    /// MaxPlayer is dereferenced, so all seats must be filled before inGame.
    /// </summary>
    private void SetNullPlayerMaterial() {
        for (var i = 0; i < Game.MaxPlayer; i++) {
            if (Game.Player[i].photoMaterial.mainTexture == null) {
                Game.Player[i].photoMaterial.mainTexture = (Texture)Resources.Load("p" + (5 - i));
            }
        }
    }
    /// <summary>
    /// Leaves for the scene that matches Game.Type. Team all-you-can-play types are the exception:
    /// they pay once here and return to the menu with all-you-can-play mode switched on.
    /// </summary>
    public void inGame() {
        if (loginEffectTimeLeft > 0) {
            return;
        }

        SetNullPlayerMaterial();
        SaveAutoRematchData();
        if (Game.Type == GameType.StandardCalsaTro) {
            Game.LoadLevel(SceneMenu.GameManager);
        } else if (Game.Type == GameType.Cricket || Game.Type == GameType.CricketNxV || Game.Type == GameType.TouchCricket || Game.Type == GameType.FreeCricket || Game.Type == GameType.BattleCricket || Game.Type == GameType.GotchaCricket || Game.Type == GameType.TicTacToe || Game.Type == GameType.CricketTurboZero) {
            Game.LoadLevel(SceneMenu.Cricket);
        } else if (Game.Type == GameType.TripleBonusOut || Game.Type == GameType.CountOut || Game.Type == GameType.Five01 || Game.Type == GameType.Game501 || Game.Type == GameType.Game01BO || Game.Type == GameType.CountUp || Game.Type == GameType.DoubleBonusOut || Game.Type == GameType.StandardCalsaTroTournament || Game.Type == GameType.StandardCalsaTroTournamentFT3 || Game.Type == GameType.StandardCalsaTroTournamentFT5 || Game.Type == GameType.StandardCalsaTroTournamentQuarterFinal || Game.Type == GameType.StandardCalsaTroTournamentQuarterSemiFinal || Game.Type == GameType.StandardCalsaTroTournamentFinal || Game.Type == GameType.TrainingModeIII) {
            // DevelopMenu.NewOIGame chooses between the GameManager scene and the OI scene for
            // this group of types.
            if (DevelopMenu.NewOIGame) {
                Game.LoadLevel(SceneMenu.GameManager);
            } else {
                Game.LoadLevel(SceneMenu.OI);
            }
        } else if (Game.Type == GameType.Online) {
            Game.LoadLevel(SceneMenu.Online);
        } else if (Game.Type == GameType.CalsaTroPK || Game.Type == GameType.calsaTroTeamPK) {
            // In a SuperV match, the match is started and the results of earlier legs are loaded
            // into the players before the PK scene opens.
            if (GameParams.GetInstance().IsSuperV && SuperVManager.GetInstance().HasMatch()) {
                SuperVManager.GetInstance().StartSuperVMatch();
                checksupervpredata();
            }
            Game.LoadLevel(SceneMenu.CalsaTroPK);
        } else if (Game.Type == GameType.calsaTroTeamAllYouCanPlayOI || Game.Type == GameType.calsaTroTeamAllYouCanPlayOI01 || Game.Type == GameType.calsaTroTeamAllYouCanPlayOI13) {
            // waitingPayFlag stops a second payment while one is still pending; Update blocks
            // input during it anyway.
            if (!waitingPayFlag) {
                // Same parse as in Update: "N/A" becomes -1 and a range uses its lower bound.
                var gamecoin = getGamePrice(2);
                var gamecard = getGamePrice(1);
                var gamecoinNum = 0;
                var gamecardNum = 0;
                if (gamecoin == "N/A") {
                    gamecoinNum = -1;
                } else if (gamecoin.IndexOf('~') != -1) {
                    int.TryParse(gamecoin.Substring(0, gamecoin.IndexOf('~')), out gamecoinNum);
                } else {
                    int.TryParse(gamecoin, out gamecoinNum);
                }
                if (gamecard == "N/A") {
                    gamecardNum = -1;
                } else if (gamecard.IndexOf('~') != -1) {
                    int.TryParse(gamecard.Substring(0, gamecard.IndexOf('~')), out gamecardNum);
                } else {
                    int.TryParse(gamecard, out gamecardNum);
                }
                // Only seat 0 pays. If it has a token and vch covering the card price, one member
                // payment is sent with the first PlayerInfoPool token. Otherwise machine coins are
                // used if they cover the coin price. Otherwise the no-coin popup is shown.
                if (Game.Player[0].vch >= gamecardNum && gamecardNum != -1 && !string.IsNullOrEmpty(Game.Player[0].token)) {
                    waitingPayFlag = true;
                    coroutineStartTime = DateTime.Now;
                    PopupSystem.LoadingEnable();
                    // On success, all-you-can-play mode is switched on, seat 0's name is recorded
                    // and the menu reloads. On failure, the offline popup is shown and the flag is
                    // cleared so Start can retry. The Update watchdog stops this coroutine after
                    // five seconds.
                    memberConsumeCoroutine = StartCoroutine(Money.MemberConsume((int)Game.Type, PlayerInfoPool.tokens[0], () => {
                        PopupSystem.LoadingDisable();
                        memberConsumeCoroutine = null;
                        AllYouCanPlayManger.lastSendTime = DateTime.Now;
                        AllYouCanPlayManger.AllYouCanPlay_Mod = true;
                        AllYouCanPlayManger.AllYouNameChange = true;
                        AllYouCanPlayManger.cardName = Game.Player[0].name;
                        Game.LoadLevel(SceneMenu.Menu);
                    }, () => {
                        PopupSystem.LoadingDisable();
                        memberConsumeCoroutine = null;
                        ShowOnlineError();
                        waitingPayFlag = false;
                    }));
                } else if (Money.Get() >= gamecoinNum && gamecoinNum != -1) {
                    // The coin path charges at once and goes to the menu without any server call.
                    Money.Consume(gamecoinNum);
                    AllYouCanPlayManger.lastSendTime = DateTime.Now;
                    AllYouCanPlayManger.AllYouCanPlay_Mod = true;
                    AllYouCanPlayManger.AllYouNameChange = true;
                    AllYouCanPlayManger.cardName = Game.Player[0].name;
                    Game.LoadLevel(SceneMenu.Menu);
                } else {
                    ShowNoCoin();
                }
            }
        } else {
            Game.LoadLevel(SceneMenu.GameManager);
        }
    }

    /// <summary>
    /// Each Show* method puts up a localized hint and sets displayMessage, so the next Start, Back
    /// or swipe clears the popup instead of acting.
    /// </summary>
    public void ShowNoCoin() {
        PopupSystem.DisplayHintMessage(ScriptLocalization.Get("CardLogin_txtNoCoin"), null, 80);
        displayMessage = true;
    }

    public void ShowMachineError() {
        PopupSystem.DisplayHintMessage(ScriptLocalization.Get("CardLogin_txtMachineError"), null, 80);
        displayMessage = true;
    }

    public void ShowCardError() {
        PopupSystem.DisplayHintMessage(ScriptLocalization.Get("CardLogin_txtNoCardID"), null, 80);
        displayMessage = true;
    }

    /// <summary>
    /// Also passes 2 to PublicStuShow.sOnlineShow; AddMember passes 1 after a successful login.
    /// </summary>
    public void ShowOnlineError() {
        PopupSystem.DisplayHintMessage(ScriptLocalization.Get("CardLogin_txtNoLine"), null, 80);
        displayMessage = true;
        PublicStuShow.sOnlineShow(2);
    }

    public void ShowLoginError() {
        PopupSystem.DisplayHintMessage(ScriptLocalization.Get("OnlineMenu_TxtCardLogin"), null, 80);
        displayMessage = true;
    }

    public void ShowAllPlayError() {
        PopupSystem.DisplayHintMessage(ScriptLocalization.Get("AllPlay_Txt"), null, 80);
        displayMessage = true;
    }

    public void ShowOnlyCardPlayError() {
        PopupSystem.DisplayHintMessage(ScriptLocalization.Get("AllPlay_Txt"), null, 80);
        displayMessage = true;
    }

    private void ShowSparringCardError() {
        PopupSystem.DisplayHintMessage(ScriptLocalization.Get("CardLogin_txtCanNotUseSparringCard"), null, 80);
        displayMessage = true;
    }

    private void ShowSparringCardNoUseWithThisShopError() {
        PopupSystem.DisplayHintMessage(ScriptLocalization.Get("CardLogin_txtCanNotUseSparringCardThisShop"), null, 80);
        displayMessage = true;
    }

    /// <summary>
    /// Returns the price at index type as display text: a plain number, "N/A", or for PK types with
    /// a configured price of 0 a "min~max" range built from the prices of the games a match can
    /// contain. Callers parse this string back, so its format is part of the contract.
    /// </summary>
    public string getGamePrice(int type) {
        string result = string.Empty;
        var gameprice = PriceForm.getMonry_int((int)Game.Type)[type];
        Debug.Log("GameType:" + Game.Type + ";  Game Price:" + gameprice.ToString());
        // A PK type with a non-zero configured price skips this block and is shown as a plain
        // number below.
        if (gameprice == 0 && (Game.Type == GameType.calsaTroTeamPK || Game.Type == GameType.CalsaTroPK)) {
            var commonprice = PriceForm.getMonry_int((int)GameType.StandardCalsaTro)[type];
            var vdartscrprice = PriceForm.getMonry_int((int)GameType.Cricket)[type];
            var vdartsoiprice = PriceForm.getMonry_int((int)GameType.Game501)[type];
            var vdartsboprice = PriceForm.getMonry_int((int)GameType.Game01BO)[type];
            var vdartscuprice = PriceForm.getMonry_int((int)GameType.CountUp)[type];
            int minpriceOI = vdartsoiprice;
            // Default upper bound for the optional deciding game: the highest of the cricket,
            // standard and count-up prices. The mixed modes recompute it below.
            var max = Math.Max(vdartscrprice, Math.Max(commonprice, vdartscuprice));
            var minprice = 0;
            var maxprice = 0;
            if (Game.Type == GameType.calsaTroTeamPK) {

                // GamePK.MatchType 701 combines count-up and cricket games. Example: count-up 10,
                // cricket 20, standard 30 gives a minimum of 10 + 40 = 50 and a maximum of 20 + 40
                // + 30 = 90, so the result is "50~90".
                if ((int)GamePK.MatchType == 701) {
                    if (vdartscuprice + vdartscrprice + commonprice > DISABLE_NUMBER) {
                        return "N/A";
                    }
                    minprice = vdartscuprice + vdartscrprice * 2;
                    maxprice = vdartscuprice * 2 + vdartscrprice * 2 + max;
                } else if ((int)GamePK.MatchType == 702) {
                    // 702, 703, 708 and 707 each repeat one game: 3 legs cost 2 to 3 times its
                    // price, 5 legs 3 to 5 times, 7 legs 4 to 7 times. Example: price 20 over 5
                    // legs gives "60~100". Any other leg count leaves "0~0".
                    if (vdartsoiprice == DISABLE_NUMBER) {
                        return "N/A";
                    }

                    if (GamePK.CynoNixPKGameMaxRound == 3) {
                        minprice = vdartsoiprice * 2;
                        maxprice = vdartsoiprice * 3;
                    }
                    if (GamePK.CynoNixPKGameMaxRound == 5) {
                        minprice = vdartsoiprice * 3;
                        maxprice = vdartsoiprice * 5;
                    }
                    if (GamePK.CynoNixPKGameMaxRound == 7) {
                        minprice = vdartsoiprice * 4;
                        maxprice = vdartsoiprice * 7;
                    }
                } else if ((int)GamePK.MatchType == 703) {
                    if (vdartsboprice == DISABLE_NUMBER) {
                        return "N/A";
                    }

                    if (GamePK.CynoNixPKGameMaxRound == 3) {
                        minprice = vdartsboprice * 2;
                        maxprice = vdartsboprice * 3;
                    }
                    if (GamePK.CynoNixPKGameMaxRound == 5) {
                        minprice = vdartsboprice * 3;
                        maxprice = vdartsboprice * 5;
                    }
                    if (GamePK.CynoNixPKGameMaxRound == 7) {
                        minprice = vdartsboprice * 4;
                        maxprice = vdartsboprice * 7;
                    }
                } else if ((int)GamePK.MatchType == 708) {
                    if (vdartscuprice == DISABLE_NUMBER) {
                        return "N/A";
                    }

                    if (GamePK.CynoNixPKGameMaxRound == 3) {
                        minprice = vdartscuprice * 2;
                        maxprice = vdartscuprice * 3;
                    }
                    if (GamePK.CynoNixPKGameMaxRound == 5) {
                        minprice = vdartscuprice * 3;
                        maxprice = vdartscuprice * 5;
                    }
                    if (GamePK.CynoNixPKGameMaxRound == 7) {
                        minprice = vdartscuprice * 4;
                        maxprice = vdartscuprice * 7;
                    }
                } else if ((int)GamePK.MatchType == 707) {
                    if (vdartscrprice == DISABLE_NUMBER) {
                        return "N/A";
                    }

                    if (GamePK.CynoNixPKGameMaxRound == 3) {
                        minprice = vdartscrprice * 2;
                        maxprice = vdartscrprice * 3;
                    }
                    if (GamePK.CynoNixPKGameMaxRound == 5) {
                        minprice = vdartscrprice * 3;
                        maxprice = vdartscrprice * 5;
                    }
                    if (GamePK.CynoNixPKGameMaxRound == 7) {
                        minprice = vdartscrprice * 4;
                        maxprice = vdartscrprice * 7;
                    }
                } else if ((int)GamePK.MatchType == 704 || (int)GamePK.MatchType == 705 || (int)GamePK.MatchType == 706) {
                    minpriceOI = vdartsoiprice;
                    if ((int)GamePK.MatchType == 705) {
                        minpriceOI = vdartsboprice;
                    } else if ((int)GamePK.MatchType == 706) {
                        minpriceOI = vdartscuprice;
                    }
                    max = Math.Max(vdartscrprice, Math.Max(commonprice, minpriceOI));

                    if (max == DISABLE_NUMBER) {
                        return "N/A";
                    }

                    // Example with an 01-style price of 10, cricket 20 and max 30: 3 legs give
                    // "30~60", 5 legs "50~100", 7 legs "60~120".
                    if (GamePK.CynoNixPKGameMaxRound == 3) {
                        minprice = minpriceOI + vdartscrprice;
                        maxprice = minpriceOI + vdartscrprice + max;
                    } else if (GamePK.CynoNixPKGameMaxRound == 5) {
                        minprice = minpriceOI + vdartscrprice * 2;
                        maxprice = minpriceOI * 2 + vdartscrprice * 2 + max;
                    } else if (GamePK.CynoNixPKGameMaxRound == 7) {
                        minprice = minpriceOI * 2 + vdartscrprice * 2;
                        maxprice = minpriceOI * 3 + vdartscrprice * 3 + max;
                    }
                }
            } else if (Game.Type == GameType.CalsaTroPK) {
                // Singles PK chooses its 01-style price from GamePK.Type and otherwise matches the
                // team formulas, except that 5 legs take twice the 01-style price and once the
                // cricket price. Example: 10, 20 and max 30 over 5 legs give "40~90".
                minpriceOI = vdartsoiprice;
                if (GamePK.Type == GameType.Game01BO) {
                    minpriceOI = vdartsboprice;
                } else if (GamePK.Type == GameType.CountUp) {
                    minpriceOI = vdartscuprice;
                }
                max = Math.Max(vdartscrprice, Math.Max(commonprice, minpriceOI));

                if (max == DISABLE_NUMBER) {
                    return "N/A";
                }

                if (GamePK.CynoNixPKGameMaxRound == 3) {
                    minprice = minpriceOI + vdartscrprice;
                    maxprice = minpriceOI + vdartscrprice + max;
                } else if (GamePK.CynoNixPKGameMaxRound == 5) {
                    minprice = minpriceOI * 2 + vdartscrprice;
                    maxprice = minpriceOI * 2 + vdartscrprice * 2 + max;
                } else if (GamePK.CynoNixPKGameMaxRound == 7) {
                    minprice = minpriceOI * 2 + vdartscrprice * 2;
                    maxprice = minpriceOI * 3 + vdartscrprice * 3 + max;
                }
            }
            // A leg count other than 3, 5 or 7 leaves both bounds at 0 and returns "0~0".
            result = minprice.ToString() + "~" + maxprice.ToString();
            return result;
        }
        // Online shows the highest of the standard, cricket and BO prices, for example 10, 20 and
        // 15 show "20". A highest value that reaches DISABLE_NUMBER shows "N/A".
        if (Game.Type == GameType.Online) {
            var getstandard = PriceForm.getMonry_int((int)GameType.StandardCalsaTro);
            var getcricket = PriceForm.getMonry_int((int)GameType.Cricket);
            var getvdartsBO = PriceForm.getMonry_int((int)GameType.Game01BO);

            var getTempResult = Math.Max(getcricket[type], Math.Max(getstandard[type], getvdartsBO[type]));
            if (getTempResult < DISABLE_NUMBER) {
                result = getTempResult.ToString();
            } else {
                result = "N/A";
            }
        } else {
            // Only an exact DISABLE_NUMBER means unavailable here. Any other value, 0 included, is
            // shown as a number.
            if (gameprice == DISABLE_NUMBER) {
                result = "N/A";
            } else {
                result = gameprice.ToString();
            }
        }
        return result;
    }

    /// <summary>
    /// Checks whether the machine's coin balance covers every seat that cannot pay by card. "N/A"
    /// becomes -1 and a range uses its lower bound, as in Update. When both prices are "N/A" the
    /// answer is false.
    /// </summary>
    public bool hasEnoughMoney() {
        var enoughmonry = false;
        var gamecoin = getGamePrice(2);
        var gamecard = getGamePrice(1);
        var gamecoinNum = 0;
        var gamecardNum = 0;
        if (gamecoin == "N/A") {
            gamecoinNum = -1;
        } else if (gamecoin.IndexOf('~') != -1) {
            int.TryParse(gamecoin.Substring(0, gamecoin.IndexOf('~')), out gamecoinNum);
        } else {
            int.TryParse(gamecoin, out gamecoinNum);
        }
        if (gamecard == "N/A") {
            gamecardNum = -1;
        } else if (gamecard.IndexOf('~') != -1) {
            int.TryParse(gamecard.Substring(0, gamecard.IndexOf('~')), out gamecardNum);
        } else {
            int.TryParse(gamecard, out gamecardNum);
        }
        if (gamecardNum == -1 && gamecoinNum == -1) {
            return false;
        }
        var money = Money.Get();
        var need = 0;
        for (var i = 0; i < Game.MaxPlayer; i++) {
            // In singles, a sparring card with uses left pays nothing. In team mode sparring cards
            // get no exemption here.
            if (Game.Player[i].card.isSparringCard && Game.Player[i].card.sparringTimes > 0 && !Game.IsTeam) {
                print("玩家" + i + "是陪練卡");
            } else {
                // A member whose token is longer than 9 characters and whose gft or vch covers the
                // card price pays by card. Guests have empty tokens, so they always pay coins.
                if (Game.Player[i].token.Length > 9 && ((Game.Player[i].gft >= gamecardNum || Game.Player[i].vch >= gamecardNum) && gamecardNum != -1)) {
                    continue;
                }
                if (gamecoinNum > -1) {
                    need += gamecoinNum;
                }
            }
        }
        // Team totals are halved with integer division. Four coin-paying seats at 10 need 40,
        // halved to 20; three need 30, halved to 15.
        if (Game.IsTeam) {
            need = need / 2;
        }
        // A coin price of "N/A" makes the answer false even when every seat could pay by card.
        if (gamecoinNum == -1 || need > money) {
            enoughmonry = false;
        } else {
            enoughmonry = true;
        }
        return enoughmonry;
    }

    /// <summary>
    /// Offline fallback for a SuperV card. It builds the seat from the match data with an empty
    /// token and zero balances, so for payment it counts like a guest, but it keeps the listed card
    /// number and rating.
    /// </summary>
    private void AddSuperVPlayer(int playerloc, SuperVPlayer tplayer) {
        Debug.Log("AddSuperVPlayer");
        Game.Player[playerloc] = new PlayerObject(Game.MaxRound, PlayerType.Human, tplayer.GetNickName());
        Game.Player[playerloc].photoMaterial.mainTexture = (Texture)Resources.Load("p" + (5 - playerloc));
        Game.Player[playerloc].token = string.Empty;
        Game.Player[playerloc].vch = 0;
        Game.Player[playerloc].gft = 0;
        Game.Player[playerloc].card.number = tplayer.GetCardNum();
        Game.Player[playerloc].rankarg = tplayer.GetRatingStr();
        playerKey_II[playerloc] = 1;
        showPlayerData(playerloc, string.Empty, string.Empty, string.Empty, string.Empty);
        CardPlayer[playerloc].GetComponent<cardLoginSystem>().SetPlayerPic(Game.Player[playerloc].photoMaterial.mainTexture);
        RefreshPlayerKey();
        if (playerKey == Game.MaxPlayer) {
            if (!m_sdatas.IsCloseQR) {
                QRBtnObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Resumes a SuperV match that already has legs played. It sets the current round and fills
    /// each leg's scores and winner flags from the stored JSON. A parse error resets the round to 0
    /// and stops, leaving any legs already written in place.
    /// </summary>
    private void checksupervpredata() {
        var svmanager = SuperVManager.GetInstance();
        if (svmanager.GetPreLeg() > 0) {
            GamePK.CynoNixPKGameNowRound = svmanager.GetPreLeg();
            var getdetail = svmanager.GetPreLegsDetail();
            for (var i = 0; i < getdetail.Length; i++) {
                if (!string.IsNullOrEmpty(getdetail[i])) {
                    try {
                        var _data = JSON.Parse(getdetail[i]);
                        Game.Player[0].playerRoundScore[i] = _data["rating1"].Value;
                        Game.Player[1].playerRoundScore[i] = _data["rating2"].Value;
                        if (Game.IsTeam) {
                            Game.Player[2].playerRoundScore[i] = _data["rating3"].Value;
                            Game.Player[3].playerRoundScore[i] = _data["rating4"].Value;
                            // winner 1 marks seat 0 as the leg's winner. The seat marked as the
                            // other side's winner is seat 2 in team mode and seat 1 in singles.
                            if (_data["winner"].AsInt == 1) {
                                GamePK.CalsaTroWinnerFlag1[i] = 1;
                                GamePK.CalsaTroWinnerFlag2[i] = 0;
                                Game.Player[0].winRound[i] = true;
                                Game.Player[2].winRound[i] = false;
                            } else {
                                GamePK.CalsaTroWinnerFlag1[i] = 0;
                                GamePK.CalsaTroWinnerFlag2[i] = 1;
                                Game.Player[0].winRound[i] = false;
                                Game.Player[2].winRound[i] = true;
                            }
                        } else {
                            if (_data["winner"].AsInt == 1) {
                                GamePK.CalsaTroWinnerFlag1[i] = 1;
                                GamePK.CalsaTroWinnerFlag2[i] = 0;
                                Game.Player[0].winRound[i] = true;
                                Game.Player[1].winRound[i] = false;
                            } else {
                                GamePK.CalsaTroWinnerFlag1[i] = 0;
                                GamePK.CalsaTroWinnerFlag2[i] = 1;
                                Game.Player[0].winRound[i] = false;
                                Game.Player[1].winRound[i] = true;
                            }
                        }
                    } catch (Exception e) {
                        Debug.LogError(e.ToString());
                        GamePK.CynoNixPKGameNowRound = 0;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts the wait countdown only when the status changes to 1 or 2, meaning one side is
    /// seated. Reaching 3 later lets the running countdown end on its own.
    /// </summary>
    private void checkSupervLogin() {
        var curstatu = GetSuperVTeamLogin();
        if (curstatu != m_supervTeamLoginStu) {
            m_supervTeamLoginStu = curstatu;
            if (curstatu == 1 || curstatu == 2) {
                StartCoroutine(supervWaitTimeOut());
            }
        }
    }

    /// <summary>
    /// Status of who is seated. Team mode: 1 when seats 0 and 1 are filled but 2 or 3 is missing, 2
    /// when seats 2 and 3 are filled but 0 or 1 is missing, 3 when all four are filled. Singles: 1
    /// when only seat 0 is filled, 2 when only seat 1 is filled, 3 for both. Any other case is 0.
    /// </summary>
    private int GetSuperVTeamLogin() {
        var tstatu = 0;
        if (Game.IsTeam) {
            if (Game.Player[0] != null && Game.Player[1] != null) {
                if (Game.Player[2] == null || Game.Player[3] == null) {
                    tstatu = 1;
                }
            } else if (Game.Player[0] == null || Game.Player[1] == null) {
                if (Game.Player[2] != null && Game.Player[3] != null) {
                    tstatu = 2;
                }
            }
            if (Game.Player[0] != null && Game.Player[1] != null && Game.Player[2] != null && Game.Player[3] != null) {
                tstatu = 3;
            }
        } else {
            if (Game.Player[0] != null && Game.Player[1] == null) {
                tstatu = 1;
            } else if (Game.Player[0] == null && Game.Player[1] != null) {
                tstatu = 2;
            } else if (Game.Player[0] != null && Game.Player[1] != null) {
                tstatu = 3;
            } else {
                tstatu = 0;
            }
        }
        return tstatu;
    }

    /// <summary>
    /// Waits up to 600 one-second ticks for the other side. The labels stay blank until the counter
    /// passes 15, then show the time left under each empty seat. At counter 100 that is 500
    /// seconds, shown as "08:20". The wait ends early once m_supervTeamLoginStu reaches 3.
    /// </summary>
    private IEnumerator supervWaitTimeOut() {
        var counter = 0;
        var MAX_WAIT = 600;
        m_SuperVCountdown.SetActive(true);
        for (var i = 0; i < 4; i++) {
            m_SuperVCountdown.transform.GetChild(i).GetComponent<Text>().text = string.Empty;
        }
        do {
            yield return new WaitForSeconds(1.0f);
            if (counter > 15) {
                var tstr = string.Format("{0:D2}:{1:D2}", (MAX_WAIT - counter) / 60, (MAX_WAIT - counter) % 60);
                if (Game.IsTeam) {
                    for (var i = 0; i < 4; i++) {
                        if (Game.Player[i] == null) {
                            m_SuperVCountdown.transform.GetChild(i).GetComponent<Text>().text = tstr;
                        } else {
                            m_SuperVCountdown.transform.GetChild(i).GetComponent<Text>().text = string.Empty;
                        }
                    }
                } else {
                    // In singles, label children 1 and 2 stand for seats 0 and 1. With only seat 0
                    // filled, the countdown appears under child 2.
                    if (m_supervTeamLoginStu == 1) {
                        m_SuperVCountdown.transform.GetChild(1).GetComponent<Text>().text = string.Empty;
                        m_SuperVCountdown.transform.GetChild(2).GetComponent<Text>().text = tstr;
                    } else if (m_supervTeamLoginStu == 2) {
                        m_SuperVCountdown.transform.GetChild(1).GetComponent<Text>().text = tstr;
                        m_SuperVCountdown.transform.GetChild(2).GetComponent<Text>().text = string.Empty;
                    }
                }
            }
            counter++;
        } while ((counter < MAX_WAIT) && (m_supervTeamLoginStu < 3));
        m_SuperVCountdown.SetActive(false);
        // If the other side never arrived, a result is written with the current status, and a
        // popup announces a win for the side that is present.
        if (m_supervTeamLoginStu != 3) {
            SuperVManager.GetInstance().WriteMatchRes(0, 0, 0, m_supervTeamLoginStu, false, new string[] { "0", "0", "0", "0" }, true);
            PopupSystem.DisplayHintMessage("Wait opponent timeout. You Win!");
        }
    }

    #region QR login function

    /// <summary>
    /// Starts or restarts the QR login. Nothing happens when QR is turned off. With no network or
    /// an expired connection fee, a popup is shown instead; only the fee popup sets displayMessage.
    /// </summary>
    public void OnQRLogin() {
        if (m_sdatas.IsCloseQR) {
            return;
        }
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            PopupSystem.DisplayHintMessage(ScriptLocalization.Get("CardLogin_txtNoLine"), null, 80);
            return;
        }
        if (GlobalData.BUSINESS_CONNECT_FEE_IS_EXPIRED) {
            PopupSystem.DisplayHintMessage(ScriptLocalization.Get("CardLogin_NotConnectFee"), null, 80);
            displayMessage = true;
            return;
        }
        if (QRLoginCoroutine != null) {
            StopCoroutine(QRLoginCoroutine);
        }
        QRLoginCoroutine = QRLogin();
        StartCoroutine(QRLoginCoroutine);
    }
    /// <summary>
    /// Action callback handed to the QR widget. 0 closes the widget and cancels the running QR
    /// login; 1 asks for a second round of polling after a timeout.
    /// </summary>
    public void QRActions(int act) {
        if (act == 0) {
            c_qrlogin.SetActive(false);
            m_qrloginflag = false;
        } else if (act == 1) {
            m_handcheckflag = 1;
        }
    }

    /// <summary>
    /// Shows a QR code holding a fresh random token and polls API.LoginGameToken once a second
    /// until a valid token comes back. There is a 15-tick first round, then a wait of up to 15
    /// seconds for a manual retry, then an optional 10-tick second round. On success the answer
    /// goes to AddMember for the first free seat.
    /// </summary>
    private IEnumerator QRLogin() {
        // Set before the first yield so that Update routes Start and Back to the QR widget from
        // the next frame on.
        m_qrloginflag = true;
        yield return null;

        // Guid text without dashes gives a 32-character hex token. The same token is shown in the
        // code and sent on every poll.
        var gametoken = Guid.NewGuid().ToString().Replace("-", string.Empty);
        var showtoken = "CalsaTroQRLogin" + Time.time.ToString() + "=" + gametoken;
        Debug.Log("[showtoken] " + showtoken);

        c_qrlogin.GetComponent<QRLogin>().SetAction(QRActions);
        QRCodeShow(QRcodeGererator.GenerateQRCodeTexture(showtoken));
        var res = API.LoginGameToken(gametoken, Game.GetMachine(), 10f);
        var successflag = false;
        var qrcounter = 0;
        var qrres = 0;
        while (successflag == false && qrcounter < 15) {
            yield return new WaitForSeconds(1.0f);
            // Checked after every wait, so QRActions(0) ends the coroutine within about a second.
            if (!m_qrloginflag) {
                yield break;
            }
            qrcounter++;
            res = API.LoginGameToken(gametoken, Game.GetMachine(), 10f);
            qrres = QRLoginJudge(res);
            if (qrres == 1) {
                successflag = true;
                QRCodeShow(null);
                Debug.Log("QRLogin OK.");
            } else if (qrres < 0) {
                yield return new WaitForSeconds(5.0f);
                qrcounter += 5;
                Debug.Log("QRLogin wait.");
            }
        }
        if (!successflag) {
            m_handcheckflag = 0;

            qrcounter = 0;
            c_qrlogin.GetComponent<QRLogin>().ShowTimeout();
            // Waits up to 30 half-second steps, 15 seconds in all, for QRActions(1). If it never
            // comes, the login ends without seating anyone.
            while (qrcounter < 30 && m_handcheckflag == 0) {
                qrcounter++;
                yield return new WaitForSeconds(0.5f);
                if (!m_qrloginflag) {
                    yield break;
                }
            }
            if (m_handcheckflag > 0) {
                res = API.LoginGameToken(gametoken, Game.GetMachine(), 10f);
                qrcounter = 0;
                while (successflag == false && qrcounter < 10) {
                    yield return new WaitForSeconds(1.0f);
                    if (!m_qrloginflag) {
                        yield break;
                    }
                    qrcounter++;
                    res = API.LoginGameToken(gametoken, Game.GetMachine(), 10f);
                    qrres = QRLoginJudge(res);
                    if (qrres == 1) {
                        successflag = true;
                        QRCodeShow(null);
                    } else if (qrres < 0) {
                        yield return new WaitForSeconds(5.0f);
                        qrcounter += 5;
                        Debug.Log("QRLogin wait.");
                    }
                }
            }
        }
        QRCodeShow(null);
        if (successflag) {
            // The QR answer is passed with an empty card number. memberCard therefore cannot block
            // a second QR login, but the account check in AddMember still can.
            StartCoroutine(AddMember(res, playerKey, string.Empty, null));
        }
        m_qrloginflag = false;

    }
    private void QRCodeShow(Texture2D showtexture = null) {
        if (showtexture == null) {
            c_qrlogin.SetActive(false);
        } else {
            c_qrlogin.SetActive(true);
            c_qrlogin.GetComponent<QRLogin>().ShowQRImage(showtexture);
        }
    }
    private void QRCodeTimeoutShow() {
        c_qrlogin.GetComponent<QRLogin>().ShowTimeout();
    }

    /// <summary>
    /// Classifies a poll answer: 0 when it is null or 5 characters or fewer (no answer yet), 1 when
    /// it holds a token longer than 9 characters, -1 for any other answer, which the caller treats
    /// as a reason to wait 5 seconds.
    /// </summary>
    private int QRLoginJudge(string resstr) {
        var result = 0;
        if (resstr != null && resstr.Length > 5) {
            var numres = JSON.Parse(resstr);
            if (numres["token"] != null && numres["token"].Value != null && numres["token"].Value.Length > 9) {
                result = 1;
            } else {
                result = -1;
            }
        }
        return result;
    }
    /// <summary>
    /// Seats a logged-in member. It validates the login JSON, refuses unusable sparring cards and
    /// accounts already logged in, fills PlayerInfoPool and Game.Player, applies custom backgrounds
    /// and texts, loads the photo and finally runs the rematch callback. Every refusal returns
    /// before memberCard or playerKey_II change.
    /// </summary>
    public IEnumerator AddMember(string loginres, int splayerloc, string cardnum, Action callback) {
        var loginjson = JSON.Parse(loginres);
        if (string.IsNullOrEmpty(loginjson["token"].Value) || loginjson["token"].ToString().Length < 9 || loginjson["card_login"]["is_locked"].Value.ToString().CompareTo("true") == 0) {
            ShowCardError();
        } else {
            // A sparring card is refused when Card.CanSparring rejects the current players or the
            // game is Online. When Game.Conpany_name is set, the card's nickname must also match
            // it.
            if (loginjson["card_type"].Value.CompareTo("crd.spr") == 0) {
                if (!Card.CanSparring(Game.Player) || Game.Type == GameType.Online) {
                    ShowSparringCardError();
                    loginState = false;
                    yield break;
                } else {
                    if (!string.IsNullOrEmpty(Game.Conpany_name)) {
                        if (Game.Conpany_name != loginjson["card_login"]["nickname"].ToString()) {
                            ShowSparringCardNoUseWithThisShopError();
                            loginState = false;
                            yield break;
                        }
                    }
                }
            } else {
                // Any other card is refused when its account is already in
                // PlayerInfoPool.loginedAccounts, which keeps one account from taking two seats.
                if (PlayerInfoPool.loginedAccounts.IndexOf(loginjson["card_login"]["account"].Value) > -1) {
                    PopupSystem.DisplayHintMessage("Repeated Login");
                    loginState = false;
                    yield break;
                }
            }
            memberCard[splayerloc] = cardnum;

            // Pool entries follow login order, and seats can differ from it. The pool index is
            // playerAmount before AddPlayerInfo adds the entry, while the seat index comes from
            // the caller.
            var playerloc = PlayerInfoPool.playerAmount;
            var playernum = splayerloc;

            // The account is stored with a masked password; the pool never receives the real one.
            PlayerInfoPool.AddPlayerInfo(loginjson["card_login"]["account"].Value, "******");
            PlayerInfoPool.playerInfos[playerloc] = loginjson["card_login"];
            PlayerInfoPool.webtokens[playerloc] = loginjson["token"].Value;
            PlayerInfoPool.tokens[playerloc] = APICore.ToJavaToken(loginjson["game_token"].Value);
            PlayerInfoPool.playerCustomstr[playerloc] = loginjson["card_login"]["fx"].ToString();
            Game.Player[playernum] = new PlayerObject(Game.MaxRound, PlayerType.Human, PlayerInfoPool.GetInfo(playerloc, "nickname"));
            Game.Player[playernum].id = PlayerInfoPool.GetInfo(playerloc, "member_id");
            Game.Player[playernum].token = PlayerInfoPool.tokens[playerloc];

            GetRankingByGame(playernum, loginjson);
            Game.Player[playernum].ratingOI = loginjson["card_login"]["rank"]["2"].Value;
            Game.Player[playernum].ratingCR = loginjson["card_login"]["rank"]["3"].Value;
            Game.Player[playernum].nation = loginjson["card_login"]["nation"].Value;
            Game.Player[playernum].order = playernum;

            // In a SuperV match the seat's rating and nickname are replaced by the match data for
            // that seat, including the nickname in the pool entry.
            if (GameParams.GetInstance().IsSuperV && m_supervmatch != null) {
                Game.Player[playernum].rankarg = m_supervmatch.m_players[playernum].GetRatingStr();
                Game.Player[playernum].name = m_supervmatch.m_players[playernum].GetNickName();
                PlayerInfoPool.playerInfos[playerloc]["nickname"] = m_supervmatch.m_players[playernum].GetNickName();
            }

            // Background data is cleared and then applied in the order bak, dbg, mbg. A later node
            // replaces the URLs an earlier one set.
            if (loginjson["card_login"]["fx"] != null) {
                ClearPlayerCustomBg(playernum);
                if (loginjson["card_login"]["fx"]["txt"] != null) {
                    SetPlayerCustomTextJson(playernum, loginjson["card_login"]["fx"]["txt"]);
                }
                if (loginjson["card_login"]["fx"]["bak"] != null) {
                    SetPlayerCustomBGJson(playernum, loginjson["card_login"]["fx"]["bak"]);
                }
                if (loginjson["card_login"]["fx"]["dbg"] != null) {
                    SetPlayerCustomBGJson_DBG(playernum, loginjson["card_login"]["fx"]["dbg"]);
                }
                if (loginjson["card_login"]["fx"]["mbg"] != null) {
                    SetPlayerCustomBGJson(playernum, loginjson["card_login"]["fx"]["mbg"]);
                }
            }

            // Marked before showPlayerData, which redraws every panel's Undo state from these
            // flags.
            playerKey_II[playernum] = 1;
            // For member cards, a balance missing or serialized shorter than 10 characters counts
            // as zero. Otherwise pay.vch and pay.gft are parsed, and the panel shows their sum, so
            // vch 3 and gft 2 show "5".
            if (loginjson["card_type"].Value.CompareTo("crd.mem") == 0) {
                Debug.Log(loginjson["card_login"]["balance"].ToString());
                if (loginjson["card_login"]["balance"] == null || loginjson["card_login"]["balance"].ToString().Length < 10) {
                    Game.Player[playernum].vch = 0;
                    Game.Player[playernum].gft = 0;
                } else {
                    var vch = 0;
                    int.TryParse(loginjson["card_login"]["balance"]["pay.vch"].Value.ToString(), out vch);
                    Game.Player[playernum].vch = vch;
                    int.TryParse(loginjson["card_login"]["balance"]["pay.gft"].Value.ToString(), out vch);
                    Game.Player[playernum].gft = vch;
                }
                var carddata = Game.Player[playernum].vch + Game.Player[playernum].gft;
                showPlayerData(playernum, carddata.ToString(), Game.Player[playernum].rankarg, Game.Player[playernum].nation, loginjson["card_login"]["consume_rank"]);
            } else if (loginjson["card_type"].Value.CompareTo("crd.spr") == 0) {
                // For a sparring card, residue_sparring_times becomes both the remaining uses and
                // the points of a new sparring Card. hasEnoughMoney and Update read those uses to
                // exempt the seat from payment.
                var carddata = 0;
                int.TryParse(loginjson["residue_sparring_times"].Value, out carddata);
                Game.Player[playernum].card = new Card(cardnum, true, 0, 0);
                Game.Player[playernum].card.sparringTimes = carddata;
                Game.Player[playernum].card.sparringPoint = carddata;
                showPlayerData(playernum, carddata.ToString(), Game.Player[playernum].rankarg, Game.Player[playernum].nation, string.Empty);
            } else {
                Game.Player[playernum].vch = 0;
                Game.Player[playernum].gft = 0;
                showPlayerData(playernum, "0", Game.Player[playernum].rankarg, Game.Player[playernum].nation, string.Empty);
            }
            RefreshPlayerKey();
            // Once every seat is filled, the QR button is hidden unless QR is turned off
            // altogether.
            if (playerKey == Game.MaxPlayer) {
                if (!m_sdatas.IsCloseQR) {
                    QRBtnObj.SetActive(false);
                }
            }

            if (GameParams.GetInstance().IsSuperV && m_supervmatch != null) {
                checkSupervLogin();
            }

            PublicStuShow.sOnlineShow(1);

            // Effects for non-sparring players are fetched in a separate coroutine and may arrive
            // after this one ends.
            if (!Game.Player[playernum].card.isSparringCard) {
                StartCoroutine(GetPlayerFx(playernum));
            }

            // The player's logo is downloaded when one is set, with "p5" used if the download
            // fails. This yield delays the rematch callback below until the download finishes.
            if (PlayerInfoPool.GetInfo(playerloc, "logo") != string.Empty) {
                print("取得玩家頭像");
                var picdownload = new WWW(PlayerInfoPool.GetInfo(playerloc, "logo"));
                yield return picdownload;
                Texture2D texture;
                if (string.IsNullOrEmpty(picdownload.error) && picdownload.texture != null) {
                    texture = picdownload.texture;
                } else {
                    texture = Resources.Load("p5") as Texture2D;
                }
                Rect textureRect = new Rect(0, 0, texture.width, texture.height);

                PlayerInfoPool.logoSprites[playerloc] = Sprite.Create(texture, textureRect, new Vector2(0, 0));
                Game.Player[playernum].photoMaterial.mainTexture = texture;
            } else {
                Game.Player[playernum].photoMaterial.mainTexture = Resources.Load("p5") as Texture2D;
            }

            CardPlayer[playernum].GetComponent<cardLoginSystem>().SetPlayerPic(Game.Player[playernum].photoMaterial.mainTexture);
            
            var need_coin = getGamePrice(2);
            var need_card = getGamePrice(1);
            // Passes the current coin and card price strings to the player object's
            // Check_Way_Of_Login, with empty callbacks.
            Game.Player[playernum].Check_Way_Of_Login(need_coin, need_card, () => { }, null, () => { });
            // Last step: the card is recorded for rematch, and the callback, which in the rematch
            // chain seats the next player, runs.
            SavePlayerForRematchAndThen(cardnum, callback);
        }
    }


    /// <summary>
    /// Fetches the player's personal effects using the token after HexToASCII, and stores the raw
    /// JSON in PlayerInfoPool.customEffectJson by seat. Each "used" entry is then applied through
    /// the setter chosen by its type prefix: vid, wav, hit or plb.
    /// </summary>
    private IEnumerator GetPlayerFx(int p_playernum) {
        var _res = string.Empty;
        var isGetJson = false;
        onlineMenuSystem.PlayerToken = Game.Player[p_playernum].token.HexToASCII();
        var _www = new WWW(ServerIpControl.FxPersonal_IP + "?token=" + Game.Player[p_playernum].token.HexToASCII());
        yield return _www;
        if (string.IsNullOrEmpty(_www.error)) {
            _res = _www.text;
            isGetJson = true;
        } else {
            Debug.LogError("伺服器回傳錯誤 : " + _www.error);
        }
        // When DevelopMenu.formalFX is off, a fixed sample JSON replaces whatever the server
        // returned, including a failed request.
        if (!DevelopMenu.formalFX) {
            _res = "{\"personal\":[{\"fx\":\"fx_.vid.001\",\"type\":\"fx_.vid.bul\",\"expiry_date\":\"2018-12-28\",\"target\":\"\"},{\"fx\":\"fx_.vid.002\",\"type\":\"fx_.vid.bul\",\"expiry_date\":\"2018-12-28\",\"target\":\"gam.01g\"}],\"used\":[{\"fx\":\"fx_.vid.005\",\"type\":\"fx_.vid.bul\",\"target\":\"\",\"addtion\":\"empty\"},{\"fx\":\"fx_.vid.006\",\"type\":\"fx_.vid.dbl\",\"target\":\"\",\"addtion\":\"MovieMerge\"},{\"fx\":\"fx_.vid.007\",\"type\":\"fx_.vid.htk\",\"target\":\"\",\"addtion\":\"\"},{\"fx\":\"fx_.wav.sle.001\",\"type\":\"fx_.wav.sle\",\"target\":\"\",\"addtion\":\"\"}]}";
            isGetJson = true;
        }
        print("Fx回傳 : " + _res);
        if (isGetJson) {
            PlayerInfoPool.customEffectJson[p_playernum] = _res;
            var _jsonData = JSON.Parse(_res);
            for (var i = 0; i < _jsonData["used"].Count; i++) {
                var _type = (string)_jsonData["used"][i]["type"];
                if (_type.StartsWith("fx_.vid")) {
                    //set vid effect
                    Game.Player[p_playernum].SetSpecialEffects((string)_jsonData["used"][i]["target"], (string)_jsonData["used"][i]["type"], (string)_jsonData["used"][i]["fx"], (string)_jsonData["used"][i]["addtion"]);
                } else if (_type.StartsWith("fx_.wav")) {
                    //set wav effect
                    Game.Player[p_playernum].SetSoundEffect((string)_jsonData["used"][i]["target"], (string)_jsonData["used"][i]["type"], (string)_jsonData["used"][i]["fx"], (string)_jsonData["used"][i]["addtion"]);
                } else if (_type.StartsWith("fx_.hit")) {
                    //set hit effect
                    Game.Player[p_playernum].SetHitEffect((string)_jsonData["used"][i]["target"], (string)_jsonData["used"][i]["type"], (string)_jsonData["used"][i]["fx"], (string)_jsonData["used"][i]["addtion"]);
                } else if (_type.StartsWith("fx_.plb")) {
                    //set player frame effect
                    Game.Player[p_playernum].SetPlayerFrame((string)_jsonData["used"][i]["target"], (string)_jsonData["used"][i]["type"], (string)_jsonData["used"][i]["fx"], (string)_jsonData["used"][i]["addtion"]);
                }
            }
        }
        yield return null;
    }

    /// <summary>
    /// Empties one seat. The PlayerInfoPool entry and memberCard slot are released only when the
    /// token is longer than 5 characters, as for members. After that, the seat is nulled, its flag
    /// cleared, playerKey recomputed, the QR button shown again and the panels redrawn on the next
    /// frame.
    /// </summary>
    public void DeleteMember(int loc) {
        if (Game.Player[loc].token != null) {
            if (Game.Player[loc].token.Length > 5) {
                var getindex = PlayerInfoPool.GetIndexByToken(Game.Player[loc].token);
                if (memberCard[loc] != null) {
                    memberCard[loc] = null;
                }
                PlayerInfoPool.RemoveInfo(getindex);
            }
        }
        Game.Player[loc] = null;
        playerKey_II[loc] = 0;
        RefreshPlayerKey();
        if (!m_sdatas.IsCloseQR) {
            QRBtnObj.SetActive(true);
        }
        StartCoroutine(ReFreshPlayerDatas());
    }

    /// <summary>
    /// Takes the lowest seat whose flag is 0. Flags [1,0,1,0] give 1, and all four set give
    /// Game.MaxPlayer.
    /// </summary>
    private void RefreshPlayerKey() {
        playerKey = Game.MaxPlayer;
        for (var i = 0; i < Game.MaxPlayer; i++) {
            if (playerKey_II[i] == 0) {
                playerKey = i;
                break;
            }
        }
    }
    /// <summary>
    /// Waits one frame, then redraws every seat. A filled seat with a token shorter than 5
    /// characters shows blank data. A member shows only vch, with the fixed text "KKK". An empty
    /// seat shows player_Mask and "Player".
    /// </summary>
    public IEnumerator ReFreshPlayerDatas() {
        yield return null;
        for (var i = 0; i < Game.MaxPlayer; i++) {
            if (playerKey_II[i] == 1) {
                if (Game.Player[i].token == null || Game.Player[i].token.Length < 5) {
                    showPlayerData(i, string.Empty, string.Empty, string.Empty, string.Empty);
                } else {
                    showPlayerData(i, Game.Player[i].vch.ToString(), Game.Player[i].rankarg, Game.Player[i].nation, "KKK");
                }
            } else {
                CardPlayer[i].GetComponent<cardLoginSystem>().Information(player_Mask, "Player", string.Empty, string.Empty, string.Empty, string.Empty);
                CardPlayer[i].GetComponent<cardLoginSystem>().Undo(false);
            }
        }
    }

    /// <summary>
    /// A left drag writes Back into Message.Recv, so the next Update treats it exactly like the
    /// Back key.
    /// </summary>
    public void onMouseDrag(int direction) {
        if (direction == MouseEvent.DIR_LEFT) {
            Message.Recv = Message.Back;
        }
    }

    /// <summary>
    /// Button version of QRLogout: opens the QR_CalsaTroAPP panel and cancels any running QR login.
    /// </summary>
    public void UI_OnQRLogin() {
        QR_CalsaTroAPP.SetActive(true);
        ui_QRVDartsAPPflag = true;
        QRActions(0);
    }

    /// <summary>
    /// Button version of QRQuit in the panel state: closes the panel and starts a new QR login.
    /// </summary>
    public void UI_OnClosedQRLogin() {
        c_qrlogin.SetActive(true);
        QR_CalsaTroAPP.SetActive(false);
        OnQRLogin();
        ui_QRVDartsAPPflag = false;
    }
    #endregion
    /// <summary>
    /// Shows the offline label whenever Unity reports no internet reachability. It runs every frame
    /// from Update, including frames spent waiting on a login.
    /// </summary>
    private void NetworkConfirm() {
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            OnlineTxt.SetActive(true);
        } else {
            OnlineTxt.SetActive(false);
        }
    }
}
