/*
 * Drives the main menu. Each frame, Update reads one cabinet code from Message.Recv. Unless the
 * last-score panel, the game-key page or the announcement takes it, the code goes to the page
 * component held in point, which UpdatePointTarget derives from curState. Touch handlers such as
 * ClickMainItem and ClickSecondItem change curState, stepping back through the preState stack,
 * then retarget point. The same loop collects non-idle codes into a four-code window that can open
 * the game-key page, and polls the card reader into checkGameKey; that either passes a valid key
 * to Key or runs a member login whose parallel requests fill the user panel while
 * m_isgamekeychecking blocks new reads. In business mode ShowGamePrice turns PriceForm rows into
 * card and coin price texts and keeps digit-only copies that PriceMultiple scales, while Awake and
 * Start launch a network probe that gates some main items and a version check that may open extra
 * panels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MileRia.Assets.Script.Init.Common;
using I2.Loc;
using I2.Loc.SimpleJSON;
using UnityEngine.SceneManagement;
using System.Text.RegularExpressions;

/// <summary>
/// Main menu controller. Routes cabinet key codes and touch clicks to the page chosen by curState,
/// shows card and coin prices, and reads member cards. Reached through instance.
/// </summary>
public class NewMenu2D : MonoBehaviour
{
    /// <summary>
    /// UpdatePointTarget maps Player to ThirdPage, MedleyPlayer to MedleyThirdPage and RobotLevel
    /// to foruPage, so state names and page fields do not always match. Every other mapped state
    /// has a page field of the same name.
    /// </summary>
    public enum MainItemState
    {
        MAIN,
        OnlinePK,
        League,
        Medley,
        Game01,
        Cricket,
        FunZone,
        Practice,
        Setting,
        Player,
        MedleyPlayer,
        AllYouCanPlay,
        GambleRankings1,
        Rankings,
        LeagueList,
        LeagueRankList,
        LeagueRankings,
        DailyRankingsInquiry,
        RobotLevel
    }

    /// <summary>
    /// Assigning curState does not move key input by itself. point follows it only when
    /// UpdatePointTarget runs, which Update does at the start of every frame and the touch handlers
    /// do right after they change the state.
    /// </summary>
    public MainItemState curState;
    /// <summary>
    /// Backing store for the preState property, with the newest saved state on top. Within this
    /// class it is only popped, through preState in ClickSecondItem and ClickThridItem.
    /// </summary>
    public Stack<MainItemState> PreState = new Stack<MainItemState>();
    /// <summary>
    /// The frame shown around the second column. OpenSecondItem and CloseThridItem give it
    /// selectFrame, and OpenThridItem gives it UnselectFrame, so it looks selected only while no
    /// third column is open.
    /// </summary>
    public RawImage secondFrame;
    public Texture selectFrame;
    public Texture UnselectFrame;

    /// <summary>
    /// One component per page. UpdatePointTarget copies one of them into point, and each navigation
    /// code or touch selection then goes to that copy.
    /// </summary>
    public NewMenu2D_Main Main;
    public NewMenu2D_OnlinePK OnlinePK;
    public NewMenu2D_League League;
    public NewMenu2D_Medley Medley;
    public NewMenu2D_01Game Game01;
    public NewMenu2D_Cricket Cricket;
    public NewMenu2D_FunZone FunZone;
    public NewMenu2D_Practice Practice;
    public NewMenu2D_Setting Setting;
    public NewMenu2D_ThirdPage ThirdPage;
    public NewMenu2D_FourPage foruPage;
    public NewMenu2D_MedleThirdPage MedleyThirdPage;
    public NewMenu2D_AllYouCanPlay AllYouCanPlay;
    public NewMenu2D_Rankings Rankings;

    //NEW LEAGUE
    public NewMenu2D_LeagueList LeagueList;
    public NewMenu2D_LeagueRankList LeagueRankList;
    public NewMenu2D_LeagueRankings LeagueRankings;
    public NewMenu2D_DailyRankingsInquiry DailyRankingsInquiry;
    public GambleRankings1 GambleRankings1;
    /// <summary>
    /// The page that receives Up, Down, OK, Next and Back from Update, and whose ChangePrice,
    /// previews and currentItem are read elsewhere in this class. Its inspector value is replaced
    /// on the first UpdatePointTarget call, which Start makes before ChangeFirstItemText uses it.
    /// </summary>
    public NewMenu2D_Base point;

    /// <summary>
    /// Column containers shown and hidden by the Open and Close helpers further down. Start hides
    /// the third column.
    /// </summary>
    public GameObject thridItem, secondItem, fourItem;
    public static NewMenu2D instance;

    public GameObject rankingsItem;
    public GameObject leagueRankingsItem;


    /// <summary>
    /// Preview image and caption. Start hides both, and ChangePreviewImageAndText fills them from
    /// the current page's preview list.
    /// </summary>
    public GameObject preview;
    public Text previewText;

    /// <summary>
    /// checkGameKey returns at once unless this is active, so card input is acted on only while the
    /// settings view is open.
    /// </summary>
    public GameObject settingImage;
    public GameObject[] settingbtns;

    public GameObject onlinePKImage;
    /// <summary>
    /// Written by ShowGamePrice, PriceMultiple and SetNullPriceText. In business mode the coin text
    /// always ends with a slash and the current balance from Money.Get.
    /// </summary>
    public GameObject cardPriceText;
    public GameObject coinPriceText;

    /// <summary>
    /// Filled after a member login. While it is active, checkGameKey ignores any new card.
    /// </summary>
    public GameObject user_information;

    /// <summary>
    /// While this is active, checkGameKey ignores card input as well.
    /// </summary>
    public GameObject setting_item_interface;

    /// <summary>
    /// Its RawImage receives the logo texture that getpicture downloads.
    /// </summary>
    public GameObject user_img;
    public GameObject c_businessconvert;
    /// <summary>
    /// Profile texts. reset_interface_data sets them to the literal text "null", and
    /// show_user_interface_self_data overwrites them with the player info response.
    /// </summary>
    public Text nickname;
    public Text rank;
    public Text country;
    public Text vcoin;
    public Text account;
    /// <summary>
    /// Rank rows 1 to 4 as used by show_user_interface_rank_data, each filled by its own rank
    /// request. The code turns on children 0 to 3 of each row, so each row needs at least four
    /// children.
    /// </summary>
    public Text rank_01_game;
    public Text rank_02_mickey_mouse_game;
    public Text rank_03_high_score_game;
    public Text rank_04_sniper_game;

    /// <summary>
    /// Linked account rows written by show_user_interface_account_data. Child 0 of a row is turned
    /// on when the row shows "-" or when the account request fails.
    /// </summary>
    public Text gameaccount_01;
    public Text gameaccount_02;
    public Text gameaccount_03;


    //label
    public Text nick_name_label, rank_label, country_label,
                vcoin_label, account_label,
                rank_01_game_label, rank_02_mickey_mouse_game_label, rank_03_high_score_game_label, rank_04_sniper_game_label,
                user_rank_label, user_account_title_label,
                user_account_label_01, user_account_label_02, user_account_label_03;
    //AllYouCanPlay
    public Text allYouCanPlayName;
    /// <summary>
    /// Refreshed every 30 frames in Update from the static fields of AllYouCanPlayManger, but only
    /// while allYouCanPlayName is assigned.
    /// </summary>
    public Text allYouCanPlayTime;
    public Text allYouCanPlayTitle;
    public Text allYouCanPlayCardNumber;
    public RawImage allYouCanPlayIcon;

    //new Coin Stting
    public Text textTotalCoin;

    [SerializeField] RawImage background;
    /// <summary>
    /// Digit-only copies of the last card and coin price strings built by ShowGamePrice, or "0"
    /// outside business mode. PriceMultiple parses these with int.Parse.
    /// </summary>
    [SerializeField] string _cardPrice;
    [SerializeField] string _coinPrice;
    [SerializeField] GameObject toMallObj;

    /// <summary>
    /// Balance read once in Start. Update compares Money.Get with it every 30 frames to decide
    /// whether the current page redraws its price.
    /// </summary>
    int totalMoney;

    /// <summary>
    /// Card characters being collected, either copied from PublicStuShow.Card in Update or typed on
    /// the settings keyboard. It is emptied after each ten-character check and whenever the
    /// settings open or the keyboard closes.
    /// </summary>
    string m_cardNumber = string.Empty;
    int m_gamekeycounter = 1;

    /// <summary>
    /// The member panel is shown and hidden by scaling it with iTween rather than by activating it:
    /// Start and HideMemberObject scale it to 0, and OnMember scales it to 1.
    /// </summary>
    public GameObject m_memberobj;

    /// <summary>
    /// Frame counter for the 30-frame refresh in Update. It is incremented before the test, so
    /// starting at 1 puts the first refresh on the 29th frame, when the counter reaches 30.
    /// </summary>
    int m_coinNumRefreshCounter = 1;


    /// <summary>
    /// Opened when the four-code window matches. While it is open, code 85 closes it, and card
    /// reads go to its SetGameKeyPage.LoginGameKey instead of checkGameKey.
    /// </summary>
    [SerializeField] GameObject SetGameKeyPageObj;
    /// <summary>
    /// Window of the most recent non-idle codes, at most four long. IsOpenSetGameKeyPage compares
    /// it with a fixed sequence.
    /// </summary>
    [SerializeField] List<int> password = new List<int>();
    [SerializeField] GameObject DownloadMemberApp;
    /// <summary>
    /// While its IsOpen returns true, the navigation codes in Update go to it instead of to point.
    /// </summary>
    [SerializeField] NewMenu2D_Announcement Announcement;
    [SerializeField] NewMenu2D_LatestVersion latestVersion;
    [SerializeField] NewMenu2D_NewMallItem NewMallItem;

    /// <summary>
    /// The keyboard and the three setting texts are shown alternately: opening the keyboard hides
    /// the texts, and closing it shows them again.
    /// </summary>
    [SerializeField] GameObject settingKeyboardObj;
    [SerializeField] GameObject settingText;
    [SerializeField] GameObject settingMacText;
    [SerializeField] GameObject settingLockText;

    /// <summary>
    /// Mirrors m_cardNumber after every keyboard press, back press, or open or close with a flag.
    /// </summary>
    [SerializeField] Text settingKeyboardText;

    /// <summary>
    /// Result of LinkTest: 0 while the request is pending, 1 on a response with data, 2 on an empty
    /// finish. ClickMainItem and OnNetWorkMsgOPEN only test for 2.
    /// </summary>
    int CheckOnline = 0;
    bool HaveAPP;

    /// <summary>
    /// Reading this property pops the stack, so every read uses up one saved state. With an empty
    /// stack it returns MAIN. Assigning a value pushes it. Read it only once for each level you
    /// mean to step back.
    /// </summary>
    public NewMenu2D.MainItemState preState
    {
        get
        {
            if (PreState.Count > 0)
                return PreState.Pop();
            else
                return MainItemState.MAIN;
        }

        set
        {
            PreState.Push(value);
        }

    }


    /// <summary>
    /// After this opens the announcement, Update routes the five navigation codes to it for as long
    /// as it reports itself open.
    /// </summary>
    public void OpenAnnouncement()
    {
        Announcement.OnOpenAnnouncement();
    }
    private void Awake()
    {
        // The last component to wake becomes instance. ClickSecondItem reaches this component
        // through it.
        instance = this;
        ledctrl.ResetCMD();
        // Until this coroutine finishes, CheckOnline stays 0, and ClickMainItem lets every gated
        // item through.
        StartCoroutine(LinkTest());
    }

    /// <summary>
    /// Connectivity probe. CheckOnline stays 0 until it finishes, then becomes 1 if any bytes
    /// arrive, or 2 if the request finishes empty.
    /// </summary>
    IEnumerator LinkTest()
    {
        // The pattern match binds server only when DARTS_SERVER is set. The probe then goes to
        // that host over plain HTTP; otherwise it goes to a fixed public site over HTTPS.
        WWW www = new WWW(System.Environment.GetEnvironmentVariable("DARTS_SERVER") is string server ? "http://" + server + "/" : "https://www.baidu.com");
        // Yielding a WWW resumes only once the request has finished, so isDone holds in both
        // checks below. A failed connection downloads no bytes and so ends as 2.
        yield return www;
        if (www.isDone && www.bytesDownloaded > 0)
        {
            CheckOnline = 1;
        }
        else if (www.isDone && www.bytesDownloaded == 0)
        {
            CheckOnline = 2;
        }
    }
    /// <summary>
    /// Goes through the Android Java bridge: it takes UnityPlayer.currentActivity, asks its package
    /// manager for the installed packages with flags 0, and reads each one's packageName field.
    /// </summary>
    public bool search()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject pm = jo.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject packages = pm.Call<AndroidJavaObject>("getInstalledPackages", 0);
        int size = packages.Call<int>("size");
        // Walks the installed packages and returns true as soon as the member app's package is
        // found.
        for (int i = 0; i < size; i++)
        {
            AndroidJavaObject packageinfo = packages.Call<AndroidJavaObject>("get", i);
            string strpackageName = packageinfo.Get<string>("packageName");
            // CompareTo returns 0 only for a string equal to the package name, so any other name,
            // prefixes included, is passed over.
            if (strpackageName.CompareTo("net.calsatro.app2") == 0)
            {
                return true;
            }
        }
        return false;

    }
    /// <summary>
    /// Opens the store page for the same package name that search looks for.
    /// </summary>
    public void OnMemberAppDownload()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=net.calsatro.app2");
    }


    // Use this for initialization
    void Start()
    {
        // With DevelopMenu.ForceUpdate set, HaveAPP is cleared and the installed-package scan
        // runs.
        if (DevelopMenu.ForceUpdate)
        {
            HaveAPP = false;
            search();
        }

        // Returning to the menu resets the league, team and rematch flags so the next game starts
        // without them.
        Game.IsLeague = false;
        Game.IsTeam = false;
        RematchPlugin.GetInstance().SetIsRematch(false);
        // CreateBackground runs first and places the background at sibling index 0, behind
        // whatever the menu already holds.
        CreateBackground();
        set_user_interface_label();
        m_audioname = AudioName.MAIN_MENU_BACK;
        // Must come before ChangeFirstItemText, which calls point.ChangeItemText. point holds the
        // inspector value until this first assignment.
        UpdatePointTarget();
        ChangeFirstItemText();
        ClosePreviewImage();
        CloseThridItem();
        // GameType.Max selects no game, so this only gives the price texts their starting values:
        // blank prices in business mode, zeros outside it.
        ShowGamePrice(GameType.Max);
        // Sets the reference balance that the 30-frame check in Update compares against.
        totalMoney = Money.Get();

        PriceForm.initPriceForm();
        LoadingBarCtrl.LoadingBarPlayOver = false;

        // The SuperV check is a coroutine because it waits half a second between ending the
        // previous match and looking for a new one.
        if (GameParams.GetInstance().IsSuperV)
        {
            StartCoroutine(CheckSuperVMatch());
        }

        //修正字體在按鈕外的問題
        toMallObj.SetActive(false);
        // Disabling and re-enabling runs OnDisable and OnEnable on the object and its children,
        // which rebuilds their text layout.
        toMallObj.SetActive(true);

        // Scaled to zero almost at once so the member panel starts hidden. OnMember scales it back
        // to full size.
        iTween.ScaleTo(m_memberobj, iTween.Hash("x", 0, "y", 0, "z", 0, "time", 0.01f));
        m_memberobj.GetComponent<NewMenu2D_Member>().AutoLoginCheck();

        // Outside business mode the touch canvas price labels are hidden. Each is found by path,
        // and a label that is not present is skipped.
        if (!Game.isBusiness)
        {
            if (GameObject.Find("TouchCanvas/CardPrice") != null)
            {
                GameObject.Find("TouchCanvas/CardPrice").SetActive(false);
            }
            if (GameObject.Find("TouchCanvas/CoinPrice") != null)
            {
                GameObject.Find("TouchCanvas/CoinPrice").SetActive(false);
            }
        }

        // Clears the auto-handicap flag for the first four entries each time the menu starts.
        for (int i = 0; i < 4; i++)
        {
            Game.isAutoHandicapScore[i] = false;
        }

        // Started last in Start. When it completes it may show the latest-version panel and then
        // the new-mall panel.
        StartCoroutine(IE_GetLatestVersion());
    }

    /// <summary>
    /// Opens a fixed community page in the system browser.
    /// </summary>
    public void OnToFB()
    {
        Application.OpenURL("https://zh-tw.facebook.com/groups/vdartsonline/");
    }

    /// <summary>
    /// Ends any running SuperV match and sets the refresh time to 0, waits 0.5 s, then opens the
    /// match the manager holds, if any: FreeMedley through Medley, any other type through
    /// MedleyThirdPage with its team flag, legs and type. The refresh time goes back to 1 only when
    /// a match was found.
    /// </summary>
    IEnumerator CheckSuperVMatch()
    {
        if (SuperVManager.GetInstance() != null)
        {
            SuperVManager.GetInstance().EndSuperVMatch();
            SuperVManager.GetInstance().SetRefreshTime(0);
        }
        yield return new WaitForSeconds(0.5f);
        if (SuperVManager.GetInstance() != null)
        {
            if (SuperVManager.GetInstance().HasMatch())
            {
                SuperVMatch match = SuperVManager.GetInstance().GetMatch();
                if (match.MatchType == GameType.FreeMedley)
                {
                    Medley.StartSuperVgames();
                }
                else
                {
                    MedleyThirdPage.startOpenMatch(match.IsTeam, match.Legs, match.MatchType);
                }
                
                SuperVManager.GetInstance().SetRefreshTime(1);
            }
        }
    }


    void CreateBackground()
    {
        // The stored setting is cast to BackgroundType so that its enum name forms the resource
        // path. Sibling index 0 draws it behind every other menu element.
        GameObject _background = Instantiate(Resources.Load("MenuBackground/" + (NewMenu2D_Setting.BackgroundType)GameSettingDatas.GetInstance().Menu2DBackground)) as GameObject;
        // With worldPositionStays false, the prefab keeps its own local position, rotation and
        // scale under this object instead of keeping its world placement.
        _background.transform.SetParent(transform, false);
        _background.transform.SetSiblingIndex(0);
    }

    /// <summary>
    /// Lets the page in point set its item texts. It relies on UpdatePointTarget having run first.
    /// </summary>
    void ChangeFirstItemText()
    {
        point.ChangeItemText();
    }
    float priceUpdateTime = 0;
    /// <summary>
    /// Handles for the login, player-info and error-hint coroutines, kept so a new attempt can stop
    /// the previous one before starting its own.
    /// </summary>
    Coroutine cor_member_login, cor_get_memeber_info, cor_showError;
    /// <summary>
    /// Child 0 of Mask is taken as NetWorkMsg on every frame in Update, while NetworkConfirm points
    /// it at child 5 instead.
    /// </summary>
    public GameObject Mask;
    GameObject NetWorkMsg;
    /// <summary>
    /// True from OnNetWorkMsgOPEN until OnMsgClose. While it is set, ClickMainItem skips
    /// retargeting, the sound and the tip text.
    /// </summary>
    bool MaskOn;
    // Update is called once per frame
    void Update()
    {
        // Re-read every frame, so NetWorkMsg is child 0 again at the start of each Update,
        // whatever NetworkConfirm set before.
        NetWorkMsg = Mask.transform.GetChild(0).gameObject;
        // Retargets point every frame, so a curState set anywhere takes effect before this frame's
        // code is handled.
        UpdatePointTarget();

        // Prices refresh about every 0.2 s rather than every frame. The timer is added after the
        // check, so the first refresh comes once 0.2 s has built up.
        if (priceUpdateTime > 0.2f)
        {
            point.ChangePrice();
            priceUpdateTime = 0;
        }
        priceUpdateTime += Time.deltaTime;

        if (GameParams.GetInstance().IsSuperV)
        {
            if (SuperVManager.GetInstance() != null)
            {
                if (SuperVManager.GetInstance().HasMatch())
                {
                }
            }
        }
        // One code is read per frame. -1 means no key: the switch ignores it and the code buffer
        // skips it.
        int num = Message.Recv;


        if (DevelopMenu.TestLed && num == 80)
        {
            SceneManager.LoadScene("Test_Led");
        }
        // While the last-score panel is closed, codes 81 and 82 open it (unless the settings
        // keyboard is showing) and use up the frame. While it is open, any key closes it and is
        // used up, so no menu action runs in that frame.
        if (!LastScoreUI.isOpenLastScoreUI)
        {
            if (num == 81 || num == 82)
            {
                if (!settingKeyboardObj.activeSelf)
                    LastScoreUI.instance.OpenLastScore();

                return;

            }

            else if (SetGameKeyPageObj.activeSelf)
            {
                // Code 85, which means Back in the switch below, closes the game-key page here
                // instead.
                if (num == 85)
                {
                    SetGameKeyPageObj.SetActive(false);
                    password.Clear();
                }

                else
                {
                    if (GameParams.GetInstance().IsBusiness)
                    {
                        // Copying the string leaves PublicStuShow.Card itself untouched, so
                        // emptying m_cardNumber below clears only this buffer.
                        m_cardNumber = PublicStuShow.Card;


                        // A card number is acted on once it reaches ten characters, and only its
                        // first ten are passed on.
                        if (m_cardNumber.Length > 9)
                        {
                            SetGameKeyPageObj.GetComponent<SetGameKeyPage>().LoginGameKey(m_cardNumber.Substring(0, 10));
                            m_cardNumber = string.Empty;

                        }
                    }
                }
                return;
            }
        }
        else
        {
            if (num != -1)
            {
                LastScoreUI.instance.CloseLastScore();
                return;
            }
        }
        // Navigation keys are ignored while Game.isLocked, but the code buffer below is still fed.
        if (!Game.isLocked)
        {
            switch (num)
            {
                // Each key goes to the announcement while it is open, otherwise to the page held
                // in point.
                case 83:
                    // Each handled navigation code plays its sound first, whether the announcement
                    // or the page receives it.
                    Game.PlayAudio(AudioName.MAIN_MENU_UP);
                    if (Announcement.IsOpen())
                    {
                        Announcement.OnKeyUp();
                    }
                    else
                    {
                        point.Up();

                    }
                    break;
                case 84:
                    Game.PlayAudio(AudioName.MAIN_MENU_DOWN);
                    if (Announcement.IsOpen())
                    {
                        Announcement.OnKeyDown();
                    }
                    else
                    {
                        point.Down();
                    }
                    break;
                case 87:
                    Game.PlayAudio(AudioName.MAIN_MENU_OK);
                    if (Announcement.IsOpen())
                    {
                        Announcement.OnKeyOk();
                    }
                    else
                    {
                        point.OK();
                    }
                    break;
                case 86:
                    Game.PlayAudio(AudioName.MAIN_MENU_RIGHT);
                    if (Announcement.IsOpen())
                    {
                        Announcement.OnKeyRight();
                    }
                    else
                    {
                        point.Next();
                    }
                    break;
                case 85:
                    Game.PlayAudio(AudioName.MAIN_MENU_LEFT);
                    if (Announcement.IsOpen())
                    {
                        Announcement.OnKeyLeft();
                    }
                    else
                    {
                        point.Back();
                    }

                    break;
                // Code 0 only sets the settings page's gotMiss flag. No sound is played and point
                // is not called.
                case 0:
                    {
                        Setting.gotMiss = true;
                        break;
                    }
                case -1:
                    break;
                default:
                    break;
            }
        }
        // Keeps a sliding window of the last four non-idle codes, dropping the oldest when a fifth
        // arrives.
        if (num != -1)
        {
            password.Add(num);
            if (password.Count > 4)
            {
                password.RemoveAt(0);

            }

        }
        // Count is checked first because IsOpenSetGameKeyPage reads indexes 0 to 3 directly. On a
        // match the page opens and the window is cleared, so four new codes are needed before it
        // can match again.
        if (password.Count > 3 && IsOpenSetGameKeyPage())
        {
            SetGameKeyPageObj.SetActive(true);
            password.Clear();
        }
        // Card reads are skipped while a check is in flight. The flag is set in checkGameKey and
        // cleared by its callbacks.
        if (!m_isgamekeychecking)
        {
            // Same ten-character rule as on the game-key page, but the card goes to checkGameKey,
            // which then returns early unless the settings image is shown and neither the settings
            // item interface nor the user panel is open.
            if (GameParams.GetInstance().IsBusiness)
            {
                m_cardNumber = PublicStuShow.Card;

                if (m_cardNumber.Length > 9)
                {
                    checkGameKey(m_cardNumber.Substring(0, 10));
                    m_cardNumber = string.Empty;
                }
            }
        }

        // The frame counter wraps back to 1 after 65535, and the 30-frame cadence below simply
        // restarts at the wrap.
        m_coinNumRefreshCounter++;
        if (m_coinNumRefreshCounter > 65535)
        {
            m_coinNumRefreshCounter = 1;
        }

        // Every 30 frames the all-you-can-play panel and the balance are refreshed, rather than
        // every frame.
        if (m_coinNumRefreshCounter % 30 == 0)
        {
            if (allYouCanPlayName != null)
            {
                if (AllYouCanPlayManger.AllYouCanPlay_Mod)
                {
                    // D2 pads each part to two digits, so 1 h 5 min 9 s shows as 01:05:09.
                    allYouCanPlayTime.text = string.Format(
                                                        "{0:D2}:" + "{1:D2}:" + "{2:D2}",
                                                        AllYouCanPlayManger.nowhour,
                                                        AllYouCanPlayManger.nowMin,
                                                        AllYouCanPlayManger.nowSecond);
                    // While all-you-can-play is on, the time is white with its outline; otherwise
                    // it is grey without outline and the other texts are blanked.
                    allYouCanPlayTime.color = new Color32(255, 255, 255, 255);
                    allYouCanPlayTime.GetComponent<Outline>().enabled = true;
                    allYouCanPlayName.text = AllYouCanPlayManger.cardName;
                    allYouCanPlayCardNumber.text = "card : " + AllYouCanPlayManger.cardNumber;
                    allYouCanPlayTitle.text = ScriptLocalization.Get("Menu2D_AYCP");
                    allYouCanPlayIcon.texture = Resources.Load("Texture/NewMenu2D/Main_Shared_ui/Stopwatch_On") as Texture;
                }
                else
                {
                    allYouCanPlayName.text = string.Empty;
                    allYouCanPlayTime.text = "00:00:00";
                    allYouCanPlayTime.GetComponent<Outline>().enabled = false;
                    allYouCanPlayCardNumber.text = string.Empty;
                    allYouCanPlayTime.color = new Color32(161, 161, 161, 255);
                    allYouCanPlayTitle.text = string.Empty;
                    allYouCanPlayIcon.texture = Resources.Load("Texture/NewMenu2D/Main_Shared_ui/Stopwatch_Off") as Texture;
                }
            }

            int _newcoin = Money.Get();
            // Compared with the balance read in Start.
            if (_newcoin != totalMoney)
            {
                // The current page redraws its own price through ChangePrice when the balance
                // differs from the one read in Start.
                point.ChangePrice();
            }
        }


        // On Android the back button arrives as KeyCode.Escape. On the top menu it asks before
        // quitting; elsewhere it steps back like the on-screen back button.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (curState == MainItemState.MAIN)
            {
                PopupSystem.DisplayYesNoMessage(
                    ScriptLocalization.Get("ExitGame_TxtExit"),
                    () =>
                    {
                        Application.Quit();
                    }, null);

            }
            else
            {
                ClickBackBtn();
            }
        }
    }


    /// <summary>
    /// Caller must make sure the list holds at least four entries. The entries are compared with a
    /// fixed sequence of codes.
    /// </summary>
    bool IsOpenSetGameKeyPage()
    {
        bool flag = false;

        // The four codes must arrive in exactly this order with no other non-idle code between
        // them. Idle -1 frames are never added to the window, so pauses between presses do not
        // matter.
        if (password[0] == 69 && password[1] == 64 && password[2] == 65 && password[3] == 63)
            flag = true;

        return flag;
    }
    /// <summary>
    /// Clears the typed card only if m_gamekeycounter still equals the value captured when the 5 s
    /// wait began.
    /// </summary>
    IEnumerator cleargamekey(int counter)
    {
        yield return new WaitForSeconds(5f);
        if (counter == m_gamekeycounter)
        {
            m_cardNumber = string.Empty;
        }
    }

    /// <summary>
    /// Set by checkGameKey and cleared by whichever handler finishes first: the valid-key callback,
    /// getpicture, a login failure, or any of the error handlers. A failed rank request can
    /// therefore clear it while the player info request is still pending.
    /// </summary>
    bool m_isgamekeychecking;
    /// <summary>
    /// Set by getpicture once the logo loads and cleared by CloseUserLoginInterFace.
    /// OpenUserLoinInterface reopens the panel only while it is true.
    /// </summary>
    public bool m_islogin_to_get_userinterface = false;
    /// <summary>
    /// Checks run only while the settings image is shown and neither the settings item interface
    /// nor the user panel is open. A valid game key goes to Key(); otherwise the same string is
    /// tried as a member card login.
    /// </summary>
    void checkGameKey(string gamekeystr)
    {
        if (!settingImage.activeSelf)
            return;
        if (setting_item_interface.activeSelf)
        {
            return;
        }

        if (user_information.activeSelf)
        {
            return;
        }

        // Set before the coroutine starts so Update cannot begin a second check on the next frame.
        m_isgamekeychecking = true;
        // GameKey.Check takes two callbacks, one for a valid key and one for an invalid one. Only
        // the invalid path goes on to a member login with the same string.
        StartCoroutine(GameKey.Check(
            gamekeystr,
            () =>    //合法
            {//開始Login
                m_isgamekeychecking = false;
                Key();
            },
            () =>    //不合法
            {
                // Only one login coroutine runs at a time; a new attempt stops the previous one.
                if (cor_member_login != null)
                    StopCoroutine(cor_member_login);
                // The loading popup stays up until a handler calls LoadingDisable: getpicture on
                // success, or one of the failure paths.
                PopupSystem.LoadingEnable();
                // Game.memberLogin gets four callbacks: the success handler with the response and
                // card; two failure handlers that both end the check and close the loading popup;
                // and a fourth that does nothing.
                cor_member_login = StartCoroutine(Game.memberLogin(
                gamekeystr,
                (JSONNode loginWWW, string card) =>    //Member Login use
                {
                    // The login token is exchanged for a second token, which the rank and account
                    // requests use. The player info request uses the login token directly.
                    string token = loginWWW["token"];
                    // Cleared first so values from a previous card do not show while the new
                    // requests are pending.
                    reset_interface_data();
                    // The token exchange reports failure through on_error. The player info request
                    // started below runs on its own and is not affected by this outcome.
                    StartCoroutine(PHP_API.GetTokenData(
                                token,
                                (JSONNode json_data) =>
                                {
                                    // The cast uses SimpleJSON's conversion to read the token node
                                    // as text.
                                    string token_ = (string)json_data["token"];
                                    // Rank ids map to rows: 301 to the second row, 101 to the
                                    // third, 603 to the fourth and 208 to the first. The four
                                    // requests run side by side and may finish in any order.
                                    StartCoroutine(PHP_API.GetRank(
                                                        301,
                                                        token_,
                                                        (JSONNode json_rank_data) =>
                                                        {
                                                            show_user_interface_rank_data(json_rank_data["self"]["rank"], 2);
                                                        },
                                                        () =>
                                                        {
                                                            on_show_game_rank_error();
                                                        }
                                                        ));
                                    StartCoroutine(PHP_API.GetRank(
                                                        101,
                                                        token_,
                                                        (JSONNode json_rank_data) =>
                                                        {
                                                            show_user_interface_rank_data(json_rank_data["self"]["rank"], 3);
                                                        },
                                                        () =>
                                                        {
                                                            on_show_game_rank_error();
                                                        }
                                                        ));
                                    StartCoroutine(PHP_API.GetRank(
                                                        603,
                                                        token_,
                                                        (JSONNode json_rank_data) =>
                                                        {
                                                            show_user_interface_rank_data(json_rank_data["self"]["rank"], 4);
                                                        },
                                                        () =>
                                                        {
                                                            on_show_game_rank_error();
                                                        }
                                                        ));
                                    StartCoroutine(PHP_API.GetRank(
                                                        208,
                                                        token_,
                                                        (JSONNode json_rank_data) =>
                                                        {
                                                            show_user_interface_rank_data(json_rank_data["self"]["rank"], 1);
                                                        },
                                                        () =>
                                                        {
                                                            on_show_game_rank_error();
                                                        }
                                                        ));
                                    // The whole account response is passed on.
                                    // show_user_interface_account_data indexes its first three
                                    // entries.
                                    StartCoroutine(PHP_API.GetAccount(
                                                        token_,
                                                        (JSONNode json_rank_data) =>
                                                        {
                                                            show_user_interface_account_data(json_rank_data);
                                                        },
                                                        () =>
                                                        {
                                                            on_show_account_error();
                                                        }
                                                        ));
                                },
                                (Action)on_error
                                ));
                    // Stops any earlier player-info request, so only the latest card's profile is
                    // written to the panel.
                    if (cor_get_memeber_info != null)
                        StopCoroutine(cor_get_memeber_info);
                    cor_get_memeber_info = StartCoroutine(Game.GetPlayerInfo(
                        token,
                        card,
                        (string dataStr, JSONNode jsonData) =>
                        {
                            // On success the user panel opens at once. The check itself ends only
                            // when getpicture finishes loading the logo.
                            show_user_interface_self_data(jsonData);
                        },
                        () =>
                        {
                            m_isgamekeychecking = false;
                            PopupSystem.LoadingDisable();

                        }
                    ));
                },
                (Action)(() =>
                {
                    m_isgamekeychecking = false;
                    PopupSystem.LoadingDisable();
                }),
                (bool nullWWW) =>
                {
                    m_isgamekeychecking = false;
                    PopupSystem.LoadingDisable();
                },
                () =>
                {

                }
                ));
            }
        ));
    }
    /// <summary>
    /// Profile texts get the literal "null" and rank and account rows get "-". The later responses
    /// overwrite them one by one as they arrive.
    /// </summary>
    void reset_interface_data()
    {
        nickname.text = "null";
        rank.text = "null";
        country.text = "null";
        vcoin.text = "null";
        account.text = "null";


        rank_01_game.text = "-";
        rank_02_mickey_mouse_game.text = "-";
        rank_03_high_score_game.text = "-";
        rank_04_sniper_game.text = "-";


        gameaccount_01.text = "-";
        gameaccount_02.text = "-";
        gameaccount_03.text = "-";
    }

    /// <summary>
    /// Called only from Start, so the labels keep the language that was active when the menu
    /// started.
    /// </summary>
    void set_user_interface_label()
    {
        nick_name_label.text = ScriptLocalization.Get("VS_TxtNickname");
        rank_label.text = ScriptLocalization.Get("VS_TxtRating");
        country_label.text = ScriptLocalization.Get("PlayerInfo_Nation");
        vcoin_label.text = ScriptLocalization.Get("PlayerInfo_MoneyRemain");
        account_label.text = ScriptLocalization.Get("PlayerInfo_Account");
        user_rank_label.text = ScriptLocalization.Get("PlayerInfo_PersonalRank");
        rank_01_game_label.text = ScriptLocalization.Get("Menu_TxtTitle01Game");
        rank_02_mickey_mouse_game_label.text = ScriptLocalization.Get("Menu_TxtTitleCricket");
        rank_03_high_score_game_label.text = ScriptLocalization.Get("Menu_TxtGameCountUp");
        rank_04_sniper_game_label.text = ScriptLocalization.Get("Menu_TxtGameSniper");
        // All three account rows share one label key, so they show the same text.
        user_account_title_label.text = ScriptLocalization.Get("PlayerInfo_SameCard");
        user_account_label_01.text = ScriptLocalization.Get("PlayerInfo_Card");
        user_account_label_02.text = ScriptLocalization.Get("PlayerInfo_Card");
        user_account_label_03.text = ScriptLocalization.Get("PlayerInfo_Card");
    }

    /// <summary>
    /// json_rank_data is indexed as an array: entry i's "no" field fills row i + 1. A response with
    /// five entries shows only the first three, and one with a single entry fills row 1 and marks
    /// rows 2 and 3 with "-".
    /// </summary>
    void show_user_interface_account_data(JSONNode json_rank_data)
    {
        string[] m_accounts = new string[3];

        for (int i = 0; i < 3; i++)
        {
            Debug.Log("check ~~~~~~~~~~~~~~");
            // Up to three linked accounts are shown. A missing entry becomes "-" and turns on the
            // row's first child.
            if (json_rank_data[i] != null)
            {
                m_accounts[i] = json_rank_data[i]["no"];
            }
            else
            {
                m_accounts[i] = "-";
            }
        }


        gameaccount_01.text = m_accounts[0];
        gameaccount_02.text = m_accounts[1];
        gameaccount_03.text = m_accounts[2];

        if (gameaccount_01.text == "-")
        {
            gameaccount_01.transform.GetChild(0).gameObject.SetActive(true);
        }
        if (gameaccount_02.text == "-")
        {
            gameaccount_02.transform.GetChild(0).gameObject.SetActive(true);
        }
        if (gameaccount_03.text == "-")
        {
            gameaccount_03.transform.GetChild(0).gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Runs as soon as the profile arrives, before the logo downloads, so the rank and account rows
    /// may still show "-" while their requests run.
    /// </summary>
    void show_user_interface_self_data(JSONNode jsonData)
    {
        user_information.SetActive(true);

        nickname.text = jsonData["nickname"];
        // The rating shown is the nested "average" field under "rank".
        rank.text = jsonData["rank"]["average"];
        country.text = jsonData["nation"];
        // A missing balance, or one that serializes to fewer than ten characters, shows 0. For
        // example, an empty object "{}" has two characters.
        if (jsonData["balance"] == null || jsonData["balance"].ToString().Length < 10)
        {
            vcoin.text = "0";
        }
        else if (jsonData["balance"]["pay.vch"] == null)
        {
            vcoin.text = "0";
        }
        else
        {
            // SimpleJSON looks up "pay.vch" as one key that contains a dot, not as a nested path.
            vcoin.text = jsonData["balance"]["pay.vch"];
        }
        account.text = jsonData["account"];

        // The logo URL comes from the same response. Loading it is the step that sets
        // m_islogin_to_get_userinterface and ends the check.
        StartCoroutine(getpicture(jsonData["logo"]));


    }
    /// <summary>
    /// i picks the row, from 1 to 4. "-" turns on child 0. Ranks 1 to 3 turn on children 1 to 3 and
    /// blank the text. Any other rank is written as text.
    /// </summary>
    void show_user_interface_rank_data(string rank, int i)
    {
        // A value of i outside 1 to 4 matches no case and changes nothing.
        switch (i)
        {
            case 1:
                {
                    // Comparisons are on the string form, so a rank sent as "01" or " 1" falls
                    // through to the plain text branch.
                    if (rank == "-")
                    {
                        rank_01_game.transform.GetChild(0).gameObject.SetActive(true);
                        rank_01_game.text = "-";
                    }
                    else if (rank == "1")
                    {
                        rank_01_game.transform.GetChild(1).gameObject.SetActive(true);
                        rank_01_game.text = "-";
                    }
                    else if (rank == "2")
                    {
                        rank_01_game.transform.GetChild(2).gameObject.SetActive(true);
                        rank_01_game.text = "-";
                    }
                    else if (rank == "3")
                    {
                        rank_01_game.transform.GetChild(3).gameObject.SetActive(true);
                        rank_01_game.text = "-";
                    }
                    else
                    {
                        rank_01_game.text = rank;
                    }
                    break;
                }
            case 2:
                {
                    if (rank == "-")
                    {
                        rank_02_mickey_mouse_game.transform.GetChild(0).gameObject.SetActive(true);
                        rank_02_mickey_mouse_game.text = "-";
                    }
                    else if (rank == "1")
                    {
                        rank_02_mickey_mouse_game.transform.GetChild(1).gameObject.SetActive(true);
                        rank_02_mickey_mouse_game.text = "-";
                    }
                    else if (rank == "2")
                    {
                        rank_02_mickey_mouse_game.transform.GetChild(2).gameObject.SetActive(true);
                        rank_02_mickey_mouse_game.text = "-";
                    }
                    else if (rank == "3")
                    {
                        rank_02_mickey_mouse_game.transform.GetChild(3).gameObject.SetActive(true);
                        rank_02_mickey_mouse_game.text = "-";
                    }
                    else
                    {
                        rank_02_mickey_mouse_game.text = rank;
                    }
                    break;
                }
            case 3:
                {
                    if (rank == "-")
                    {
                        rank_03_high_score_game.transform.GetChild(0).gameObject.SetActive(true);
                        rank_03_high_score_game.text = "-";
                    }
                    else if (rank == "1")
                    {
                        rank_03_high_score_game.transform.GetChild(1).gameObject.SetActive(true);
                        rank_03_high_score_game.text = "-";
                    }
                    else if (rank == "2")
                    {
                        rank_03_high_score_game.transform.GetChild(2).gameObject.SetActive(true);
                        rank_03_high_score_game.text = "-";
                    }
                    else if (rank == "3")
                    {
                        rank_03_high_score_game.transform.GetChild(3).gameObject.SetActive(true);
                        rank_03_high_score_game.text = "-";
                    }
                    else
                    {
                        rank_03_high_score_game.text = rank;
                    }
                    break;
                }
            case 4:
                {
                    if (rank == "-")
                    {
                        rank_04_sniper_game.transform.GetChild(0).gameObject.SetActive(true);
                        rank_04_sniper_game.text = "-";
                    }
                    else if (rank == "1")
                    {
                        rank_04_sniper_game.transform.GetChild(1).gameObject.SetActive(true);
                        rank_04_sniper_game.text = "-";
                    }
                    else if (rank == "2")
                    {
                        rank_04_sniper_game.transform.GetChild(2).gameObject.SetActive(true);
                        rank_04_sniper_game.text = "-";
                    }
                    else if (rank == "3")
                    {
                        rank_04_sniper_game.transform.GetChild(3).gameObject.SetActive(true);
                        rank_04_sniper_game.text = "-";
                    }
                    else
                    {
                        rank_04_sniper_game.text = rank;
                    }
                    break;
                }
        }
    }
    /// <summary>
    /// On success this also marks the user panel as available for OpenUserLoinInterface and ends
    /// the check.
    /// </summary>
    IEnumerator getpicture(string url)
    {
        // On failure the logo keeps its old texture and m_islogin_to_get_userinterface stays as it
        // was, so OpenUserLoinInterface cannot reopen the panel on the strength of this login.
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            Debug.Log("~~~~~~~~~~~~~~~~~~~~~~~~~~" + www.error);
            PopupSystem.LoadingDisable();
            m_isgamekeychecking = false;
        }
        else
        {
            m_islogin_to_get_userinterface = true;
            user_img.GetComponent<RawImage>().texture = www.texture;
            PopupSystem.LoadingDisable();
            m_isgamekeychecking = false;
        }

    }


    /// <summary>
    /// Handles failure of the token exchange: it closes the loading popup, shows the network hint
    /// and ends the check.
    /// </summary>
    void on_error()
    {

        PopupSystem.LoadingDisable();
        StartToShowError();
        m_isgamekeychecking = false;
    }
    /// <summary>
    /// Any one of the four rank failures marks all four rows with child 0, including rows whose own
    /// request may still succeed later.
    /// </summary>
    void on_show_game_rank_error()
    {
        PopupSystem.LoadingDisable();
        StartToShowError();
        rank_01_game.transform.GetChild(0).gameObject.SetActive(true);
        rank_02_mickey_mouse_game.transform.GetChild(0).gameObject.SetActive(true);
        rank_03_high_score_game.transform.GetChild(0).gameObject.SetActive(true);
        rank_04_sniper_game.transform.GetChild(0).gameObject.SetActive(true);
        m_isgamekeychecking = false;
    }
    /// <summary>
    /// Account failure marks all three account rows with child 0 and ends the check.
    /// </summary>
    void on_show_account_error()
    {
        PopupSystem.LoadingDisable();
        StartToShowError();
        gameaccount_01.transform.GetChild(0).gameObject.SetActive(true);
        gameaccount_02.transform.GetChild(0).gameObject.SetActive(true);
        gameaccount_03.transform.GetChild(0).gameObject.SetActive(true);
        m_isgamekeychecking = false;
    }
    /// <summary>
    /// Restarting the 3 s timer lets each new error keep the hint up for a full 3 s before it is
    /// cleared.
    /// </summary>
    void StartToShowError()
    {
        PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Popup_NetCheckFail"), null);
        if (cor_showError != null)
        {
            StopCoroutine(cor_showError);
        }
        cor_showError = StartCoroutine(DelayCall(3f, () =>
                {
                    PopupSystem.ClearPopup();
                }));
    }
    /// <summary>
    /// If the coroutine is stopped before the delay ends, the callback never runs. StartToShowError
    /// relies on this to replace a pending clear.
    /// </summary>
    IEnumerator DelayCall(float delay, System.Action callback)
    {
        yield return new WaitForSeconds(delay);
        callback();
    }

    /// <summary>
    /// Of the items listed, only Setting acts on a valid game key; the rest do nothing here.
    /// </summary>
    public void Key()
    {
        // The action depends on the main item highlighted now, whichever page point holds. An item
        // name not listed matches no case and only the audio name is set.
        switch (Main.items[Main.currentItem])
        {

            case "Online":
            case "League":
            case "OpenMatch":
            case "01Game":
            case "Cricket":
            case "FunZone":
            case "Practice":
            case "BtnLogin":
                {
                    break;
                }
            case "Setting":
                {

                    Setting.Key();

                    break;

                }
        }
        m_audioname = AudioName.MAIN_MENU_OK;
    }

    /// <summary>
    /// Maps the current state to the page that receives key input. States without a case, such as
    /// GambleRankings1, leave point unchanged.
    /// </summary>
    public void UpdatePointTarget()
    {
        switch (curState)
        {
            case MainItemState.MAIN:
                {
                    point = Main;
                    break;
                }
            case MainItemState.League:
                {
                    point = League;
                    break;
                }
            case MainItemState.LeagueList:
                {
                    point = LeagueList;
                    break;
                }
            case MainItemState.LeagueRankings:
                {
                    point = LeagueRankings;
                    break;
                }
            case MainItemState.DailyRankingsInquiry:
                {
                    point = DailyRankingsInquiry;
                    break;
                }
            case MainItemState.LeagueRankList:
                {
                    point = LeagueRankList;
                    break;
                }
            case MainItemState.OnlinePK:
                {
                    point = OnlinePK;
                    break;
                }
            case MainItemState.Medley:
                {
                    point = Medley;
                    break;
                }
            case MainItemState.Game01:
                {
                    point = Game01;
                    break;
                }
            case MainItemState.Cricket:
                {
                    point = Cricket;
                    break;
                }
            case MainItemState.FunZone:
                {
                    point = FunZone;
                    break;
                }
            case MainItemState.Practice:
                {
                    point = Practice;
                    break;
                }
            case MainItemState.Setting:
                {
                    point = Setting;
                    break;
                }
            case MainItemState.Player:
                {
                    point = ThirdPage;
                    break;
                }
            case MainItemState.RobotLevel:
                {
                    point = foruPage;
                    break;
                }
            case MainItemState.AllYouCanPlay:
                {
                    point = AllYouCanPlay;
                    break;
                }
            case MainItemState.MedleyPlayer:
                {
                    point = MedleyThirdPage;
                    break;
                }
            case MainItemState.Rankings:
                {
                    point = Rankings;
                    break;
                }
        }
    }

    /// <summary>
    /// Touch entry for the first column. "League" leaves the state unchanged. Items gated on
    /// CheckOnline open the network message instead of moving.
    /// </summary>
    public void ClickMainItem(int p_number)
    {
        // p_number indexes Main.items directly, so it must be within that array.
        switch (Main.items[p_number])
        {
            // "Online" moves to OnlinePK without looking at CheckOnline, unlike "OpenMatch", which
            // leads to the same state.
            case "Online":
                {
                    curState = MainItemState.OnlinePK;
                    break;
                }
            case "League":
                {
                    break;
                }
            case "OpenMatch":
                {
                    // Only the value 2 blocks entry; 0 and 1 let the player through.
                    if (CheckOnline == 2)
                    {
                        OnNetWorkMsgOPEN();
                    }
                    else
                    {
                        curState = MainItemState.OnlinePK;
                    }
                    break;
                }
            case "01Game":
                {
                    curState = MainItemState.Game01;
                    break;
                }
            case "Cricket":
                {
                    curState = MainItemState.Cricket;
                    break;
                }
            case "FunZone":
                {
                    if (CheckOnline == 2)
                    {
                        OnNetWorkMsgOPEN();
                    }
                    else
                    {
                        curState = MainItemState.FunZone;
                    }
                    break;
                }
            case "Practice":
                {
                    if (CheckOnline == 2)
                    {
                        OnNetWorkMsgOPEN();
                    }
                    else
                    {
                        curState = MainItemState.Practice;
                    }
                    break;
                }
            // "BtnLogin" and "Setting" both lead to the settings page.
            case "BtnLogin":
                {

                    curState = MainItemState.Setting;
                    break;

                }
            case "Setting":
                {
                    curState = MainItemState.Setting;
                    break;
                }
        }
        // While the network message is open the key target does not switch, so keys keep going to
        // the previous page; the highlight still moves.
        if (!MaskOn)
        {
            UpdatePointTarget();
            Game.PlayAudio(AudioName.MAIN_MENU_RIGHT);

            // Resets the OK tip to the fixed text "Ok" after each successful move.
            ChangeTip_OK_Text("Ok");
        }

        Main.Touch_ChangeSelect(p_number);
    }

    /// <summary>
    /// Touch entry for the second column. Overlay states are first unwound through preState, so the
    /// touched index goes to the page underneath.
    /// </summary>
    public void ClickSecondItem(int p_number)
    {
        if (curState == MainItemState.Player ||
                curState == MainItemState.MedleyPlayer ||
                curState == MainItemState.AllYouCanPlay ||
                curState == MainItemState.LeagueList ||
                curState == MainItemState.LeagueRankList)
        {
            // These pages open on top of a parent page, so one pop returns to that parent before
            // the new selection is applied.
            curState = preState;
        }

        if (curState == MainItemState.RobotLevel)
        {
            curState = preState;
            // RobotLevel sits two levels above the state to return to, so the property is read
            // twice. Two saved states are popped and the first value is overwritten.
            curState = preState;
            instance.CloseFourItem();
        }
        // Once back on MAIN, Main.Next(false) is called before point is retargeted, so the main
        // page acts before the touched selection is applied.
        if (instance.curState == MainItemState.MAIN)
        {
            instance.Main.Next(false);
        }

        UpdatePointTarget();
        Game.PlayAudio(AudioName.MAIN_MENU_RIGHT);
        // point is the page chosen by the retarget just above, so the touched index goes to the
        // page now in focus.
        point.Touch_ChangeSelect(p_number);

    }

    public void ClickThridItem(int p_number)
    {
        if (curState == MainItemState.RobotLevel)
        {
            // Only one state is popped here, unlike in ClickSecondItem, because the selection
            // stays in the third column.
            curState = preState;
            instance.CloseFourItem();
            UpdatePointTarget();
        }
        Game.PlayAudio(AudioName.MAIN_MENU_RIGHT);
        // When the state was not RobotLevel, point is not retargeted here, and the touch goes to
        // the page point already held.
        point.Touch_ChangeSelect(p_number);

    }

    /// <summary>
    /// No state change or retarget: the touched index goes straight to whatever page point holds.
    /// </summary>
    public void ClickFourItem(int p_number)
    {
        Game.PlayAudio(AudioName.MAIN_MENU_RIGHT);
        point.Touch_ChangeSelect(p_number);
    }

    public void OpenPreviewImage()
    {
        preview.SetActive(true);
        previewText.gameObject.SetActive(true);
    }

    public void ClosePreviewImage()
    {
        preview.SetActive(false);
        previewText.gameObject.SetActive(false);
    }

    public void ChangePreviewImageAndText(string p_text)
    {
        // The preview texture comes from the current page's list at its current index. A null
        // entry logs an error and keeps the old image and text.
        if (point.previews[point.currentItem] != null)
        {
            preview.GetComponent<RawImage>().texture = point.previews[point.currentItem];
            previewText.text = p_text;
        }
        else
        {
            Debug.LogError(point + " Preview " + point.currentItem + " is null");
        }

    }

    /// <summary>
    /// Also resets the second-column frame to selected, matching CloseThridItem.
    /// </summary>
    public void OpenSecondItem()
    {
        secondItem.SetActive(true);
        secondFrame.texture = selectFrame;
    }

    public void CloseSecondItem()
    {
        secondItem.SetActive(false);
    }

    public void OpenThridItem()
    {
        thridItem.SetActive(true);
        // Opening the third column shows the second column's frame as unselected; closing it
        // restores the selected frame.
        secondFrame.texture = UnselectFrame;
    }

    public void CloseThridItem()
    {
        thridItem.SetActive(false);
        secondFrame.texture = selectFrame;
    }

    public void CloseFourItem()
    {
        fourItem.SetActive(false);
    }
    public void OpenFourItem()
    {
        fourItem.SetActive(true);
    }
    public void OpenRankingsItem()
    {
        rankingsItem.SetActive(true);
    }
    public void CloseRankingsItem()
    {
        rankingsItem.SetActive(false);
    }
    public void OpenLeagueRankingsItem()
    {
        leagueRankingsItem.SetActive(true);
    }

    public void CloseLeagueRankingsItem()
    {
        leagueRankingsItem.SetActive(false);
    }

    public void OpenSettingImage()
    {
        // Any partly collected card is thrown away each time the settings open.
        m_cardNumber = string.Empty;
        // Index 2 of price row 998 is read as the auto-lock time. Values 0 to 9 show "not
        // locking"; any other value, negatives included, is shown in minutes, so 15 appears as the
        // locking text, 15 and the minute text.
        int everylock = PriceForm.getMonry_int(998)[2];
        if (everylock >= 0 && everylock < 10)
        {
            // The lock text is found by path under this object on every call, so the object must
            // keep the name SettingImage/Lock.
            transform.Find("SettingImage/Lock").GetComponent<Text>().text = ScriptLocalization.Get("NewMenu2D_Setting_LockingState") + ScriptLocalization.Get("NewMenu2D_Setting_DontLocking");
        }
        else
        {
            transform.Find("SettingImage/Lock").GetComponent<Text>().text = ScriptLocalization.Get("NewMenu2D_Setting_LockingState") + ScriptLocalization.Get("NewMenu2D_Setting_Locking") + everylock + ScriptLocalization.Get("NewMenu2D_Setting_Minute");
        }

        // Opening always starts with the keyboard hidden and the three setting texts shown,
        // whatever state they were left in.
        settingImage.SetActive(true);
        settingKeyboardObj.SetActive(false);
        settingText.SetActive(true);
        settingMacText.SetActive(true);
        settingLockText.SetActive(true);
        // Outside business mode the member panel opens together with the settings.
        if (!Game.isBusiness)
        {
            OnMember();
        }

    }


    public void OpenOnlinePKImage()
    {
        onlinePKImage.SetActive(true);
    }

    /// <summary>
    /// Hides both panels and shrinks the member panel over 0.5 s.
    /// </summary>
    public void CloseSettingAndOnlinePKImage()
    {
        onlinePKImage.SetActive(false);
        settingImage.SetActive(false);
        HideMemberObject();
    }

    public void OpenUserLoinInterface()
    {
        if (m_islogin_to_get_userinterface)
        {
            user_information.SetActive(true);
        }

    }
    /// <summary>
    /// Clearing the flag keeps OpenUserLoinInterface from reopening the panel until another logo
    /// loads. m_menu_success_times is reset to 0 here as well.
    /// </summary>
    public void CloseUserLoginInterFace()
    {
        m_menu_success_times = 0;
        m_islogin_to_get_userinterface = false;
        user_information.SetActive(false);
    }


    public int m_menu_success_times = 0;
    /// <summary>
    /// Business mode goes to the card login scene, anything else to the player login scene.
    /// </summary>
    public void loadGame()
    {
        if (Game.isBusiness)
        {
            Game.LoadLevel(SceneMenu.CardLogin);
        }
        else
        {
            Game.LoadLevel(SceneMenu.PlayerLogin);
        }
    }

    private AudioName m_audioname;
    /// <summary>
    /// gametype picks the pricing rule, matchtype picks the sub-game within Medley and TeamMedley,
    /// and legs picks the multiplier. The texts are written at the end of each branch, and the
    /// digit copies are written everywhere except in all-you-can-play.
    /// </summary>
    public void ShowGamePrice(GameType gametype, GameType matchtype = GameType.Max, int legs = 3, bool isteam = false)
    {
        if (Game.isBusiness)
        {
            string _cardPriceString = string.Empty;
            string _coinPriceString = string.Empty;
            if (AllYouCanPlayManger.AllYouCanPlay_Mod == true)
            {
                // All-you-can-play shows "-" for both prices. The stored digit prices keep their
                // previous values.
                _cardPriceString = "-";
                _coinPriceString = "-";
                cardPriceText.GetComponent<Text>().text = _cardPriceString;
                coinPriceText.GetComponent<Text>().text = _coinPriceString + " /" + Money.Get().ToString();
            }
            else
            {
                int payFormatIntCard = 2;
                int payFormatIntCoin = 2;
                // GameType.Max, as Start passes it, takes no pricing branch. The card text ends up
                // empty and the coin text shows only "/" and the balance.
                if (gametype == GameType.Max)
                {
                }
                else if (gametype == GameType.Medley || gametype == GameType.TeamMedley)
                {
                    // Index 1 of each price row feeds the card price and index 2 feeds the coin
                    // price. A value of 100000 in a row marks that game as unavailable, and it is
                    // shown as N/A.
                    int _01 = PriceForm.getMonry_int(101)[1];
                    int _301 = PriceForm.getMonry_int(301)[1];
                    int _201 = PriceForm.getMonry_int(201)[1];
                    int _202 = PriceForm.getMonry_int(202)[1];
                    int _203 = PriceForm.getMonry_int(203)[1];
                    int _starting = 0;
                    int _bull = 0;

                    int _01_2 = PriceForm.getMonry_int(101)[2];
                    int _301_2 = PriceForm.getMonry_int(301)[2];
                    int _201_2 = PriceForm.getMonry_int(201)[2];
                    int _202_2 = PriceForm.getMonry_int(202)[2];
                    int _203_2 = PriceForm.getMonry_int(203)[2];
                    int _starting_2 = 0;
                    int _bull_2 = 0;
                    int _cardPriceInt = 0;
                    int _coinPriceInt = 0;
                    // For solo medley, matchtype chooses which rows feed the two texts. A
                    // matchtype with no branch leaves both strings empty, so the card text is
                    // blank and the coin text shows only "/" and the balance.
                    if (gametype == GameType.Medley)
                    {
                        if (matchtype == GameType.Medley)
                        {
                            //check over 10w
                            if ((_203 + _301 + _01) > 1000 * 100)
                            {
                                _cardPriceString = "N/A";
                            }
                            else
                            {
                                // Unlike the other branches, N/A here depends on the sum of three
                                // rows being strictly above 100000. With _203 = 3 and _301 = 2 the
                                // card price is (3 + 2 × 2) × 2 = 14.
                                _cardPriceInt = (_203 + _301 * 2) * 2;
                                _starting = _203 * 2 + _301 * 2 + System.Math.Max(_301, System.Math.Max(_01, _203));
                                _cardPriceString = _cardPriceInt.ToString();
                            }
                            if ((_203_2 + _301_2 + _01_2) > 1000 * 100)
                            {
                                _coinPriceString = "N/A";

                            }
                            else
                            {
                                // The coin price uses the same formula on index 2 of each row:
                                // with _203_2 = 5 and _301_2 = 1 it is (5 + 2) × 2 = 14.
                                _coinPriceInt = (_203_2 + _301_2 * 2) * 2;
                                _starting_2 = _203_2 * 2 + _301_2 * 2 + System.Math.Max(_301_2, System.Math.Max(_01_2, _203_2));
                                _coinPriceString = _coinPriceInt.ToString();
                            }
                        }
                        else if (matchtype == GameType.Game201)
                        {
                            // Only exact equality with 100000 gives N/A here; a larger value is
                            // priced normally, so 100001 with 3 legs shows 200002.
                            if (_201 == 1000 * 100)
                            {
                                _cardPriceString = "N/A";
                            }
                            else
                            {
                                // Price scales with legs: 3 legs is ×2, 5 legs is ×3, 7 legs is
                                // ×4. With _201 = 5 and 5 legs the card price is 15. Any other
                                // legs value leaves the price at 0, which is shown as "0".
                                if (legs == 3)
                                {
                                    _cardPriceInt = _201 * 2;
                                    _starting = _201 * 3;
                                }
                                else if (legs == 5)
                                {
                                    _cardPriceInt = _201 * 3;
                                    _starting = _201 * 5;
                                }
                                else if (legs == 7)
                                {
                                    _cardPriceInt = _201 * 4;
                                    _starting = _201 * 7;
                                }
                                _cardPriceString = _cardPriceInt.ToString();
                            }
                            if (_201_2 == 1000 * 100)
                            {
                                _coinPriceString = "N/A";
                            }
                            else
                            {
                                if (legs == 3)
                                {
                                    _coinPriceInt = _201_2 * 2;
                                    _starting_2 = _201_2 * 3;
                                }
                                else if (legs == 5)
                                {
                                    _coinPriceInt = _201_2 * 3;
                                    _starting_2 = _201_2 * 5;
                                }
                                else if (legs == 7)
                                {
                                    _coinPriceInt = _201_2 * 4;
                                    _starting_2 = _201_2 * 7;
                                }
                                _coinPriceString = _coinPriceInt.ToString();
                            }
                        }
                        else if (matchtype == GameType.Game301)
                        {
                            if (_202 == 1000 * 100)
                            {
                                _cardPriceString = "N/A";
                            }
                            else
                            {
                                // Same leg table as the 201 branch, priced from _202.
                                if (legs == 3)
                                {
                                    _cardPriceInt = _202 * 2;
                                    _starting = _202 * 3;
                                }
                                else if (legs == 5)
                                {
                                    _cardPriceInt = _202 * 3;
                                    _starting = _202 * 5;
                                }
                                else if (legs == 7)
                                {
                                    _cardPriceInt = _202 * 4;
                                    _starting = _202 * 7;
                                }
                                _cardPriceString = _cardPriceInt.ToString();
                            }
                            if (_202_2 == 1000 * 100)
                            {
                                _coinPriceString = "N/A";
                            }
                            else
                            {
                                if (legs == 3)
                                {
                                    _coinPriceInt = _202_2 * 2;
                                    _starting_2 = _202_2 * 3;
                                }
                                else if (legs == 5)
                                {
                                    _coinPriceInt = _202_2 * 3;
                                    _starting_2 = _202_2 * 5;
                                }
                                else if (legs == 7)
                                {
                                    _coinPriceInt = _202_2 * 4;
                                    _starting_2 = _202_2 * 7;
                                }
                                _coinPriceString = _coinPriceInt.ToString();
                            }

                        }
                        else if (matchtype == GameType.Game501)
                        {
                            if (_203 == 1000 * 100)
                            {
                                _cardPriceString = "N/A";
                            }
                            else
                            {
                                // Same leg table, priced from _203.
                                if (legs == 3)
                                {
                                    _cardPriceInt = _203 * 2;
                                    _starting = _203 * 3;
                                }
                                else if (legs == 5)
                                {
                                    _cardPriceInt = _203 * 3;
                                    _starting = _203 * 5;
                                }
                                else if (legs == 7)
                                {
                                    _cardPriceInt = _203 * 4;
                                    _starting = _203 * 7;
                                }

                                _cardPriceString = _cardPriceInt.ToString();
                            }
                            if (_203_2 == 1000 * 100)
                            {
                                _coinPriceString = "N/A";
                            }
                            else
                            {
                                if (legs == 3)
                                {
                                    _coinPriceInt = _203_2 * 2;
                                    _starting_2 = _203_2 * 3;
                                }
                                else if (legs == 5)
                                {
                                    _coinPriceInt = _203_2 * 3;
                                    _starting_2 = _203_2 * 5;
                                }
                                else if (legs == 7)
                                {
                                    _coinPriceInt = _203_2 * 4;
                                    _starting_2 = _203_2 * 7;
                                }
                                _coinPriceString = _coinPriceInt.ToString();
                            }
                        }
                        else if (matchtype == GameType.Game101)
                        {
                            if (_301 == 1000 * 100)
                            {
                                _cardPriceString = "N/A";
                            }
                            else
                            {
                                // Same leg table, priced from _301.
                                if (legs == 3)
                                {
                                    _cardPriceInt = _301 * 2;
                                    _starting = _301 * 3;
                                }
                                else if (legs == 5)
                                {
                                    _cardPriceInt = _301 * 3;
                                    _starting = _301 * 5;
                                }
                                else if (legs == 7)
                                {
                                    _cardPriceInt = _301 * 4;
                                    _starting = _301 * 7;
                                }
                                _cardPriceString = _cardPriceInt.ToString();
                            }
                            if (_301_2 == 1000 * 100)
                            {
                                _coinPriceString = "N/A";
                            }
                            else
                            {
                                if (legs == 3)
                                {
                                    _coinPriceInt = _301_2 * 2;
                                    _starting_2 = _301_2 * 3;
                                }
                                else if (legs == 5)
                                {
                                    _coinPriceInt = _301_2 * 3;
                                    _starting_2 = _301_2 * 5;
                                }
                                else if (legs == 7)
                                {
                                    _coinPriceInt = _301_2 * 4;
                                    _starting_2 = _301_2 * 7;
                                }
                                _coinPriceString = _coinPriceInt.ToString();
                            }
                        }
                        else if (matchtype == GameType.Game001 || matchtype == GameType.Game002 || matchtype == GameType.Game003)
                        {
                            switch (matchtype)
                            {
                                case GameType.Game001:
                                    // Game001, Game002 and Game003 take their bull price from rows
                                    // 201, 202 and 203.
                                    _bull = _201;
                                    break;
                                case GameType.Game002:
                                    _bull = _202;
                                    break;
                                case GameType.Game003:
                                    _bull = _203;
                                    break;
                            }
                            // N/A depends on the largest of _301, _01 and _bull, and only exact
                            // equality with 100000 triggers it.
                            _starting = System.Math.Max(_301, System.Math.Max(_01, _bull));
                            if (_starting == 1000 * 100)
                            {
                                _cardPriceString = "N/A";
                            }
                            else
                            {
                                // 3 legs is _bull + _301, 5 legs is _bull + 2 × _301, and 7 legs
                                // is 2 × (_bull + _301). With _bull = 4 and _301 = 2 this gives 6,
                                // 8 and 12.
                                if (legs == 3)
                                {
                                    _cardPriceInt = _bull + _301;
                                    _starting = _bull + _301 + _starting;
                                }
                                else if (legs == 5)
                                {
                                    _cardPriceInt = _bull + _301 * 2;
                                    _starting = _bull * 2 + _301 * 2 + _starting;
                                }
                                else if (legs == 7)
                                {
                                    _cardPriceInt = _bull * 2 + _301 * 2;
                                    _starting = _bull * 3 + _301 * 3 + _starting;
                                }
                                _cardPriceString = _cardPriceInt.ToString();
                            }
                            switch (matchtype)
                            {
                                case GameType.Game001:
                                    _bull_2 = _201_2;
                                    break;
                                case GameType.Game002:
                                    _bull_2 = _202_2;
                                    break;
                                case GameType.Game003:
                                    _bull_2 = _203_2;
                                    break;
                            }
                            _starting_2 = System.Math.Max(_301_2, System.Math.Max(_01_2, _bull_2));
                            if (_starting_2 == 1000 * 100)
                            {
                                _coinPriceString = "N/A";
                            }
                            else
                            {
                                if (legs == 3)
                                {
                                    _coinPriceInt = _bull_2 + _301_2;
                                    _starting_2 = _bull_2 + _301_2 + _starting_2;
                                }
                                else if (legs == 5)
                                {
                                    _coinPriceInt = _bull_2 + _301_2 * 2;
                                    _starting_2 = _bull_2 * 2 + _301_2 * 2 + _starting_2;
                                }
                                else if (legs == 7)
                                {
                                    _coinPriceInt = _bull_2 * 2 + _301_2 * 2;
                                    _starting_2 = _bull_2 * 3 + _301_2 * 3 + _starting_2;
                                }
                                _coinPriceString = _coinPriceInt.ToString();
                            }

                        }
                    }
                    else if (gametype == GameType.TeamMedley)
                    {
                        // Team medley uses _201 as the bull price for every match type except
                        // TeamGame301 and TeamGame501.
                        _bull = _201;
                        switch (matchtype)
                        {
                            case GameType.TeamGame301:
                                _bull = _202;
                                break;
                            case GameType.TeamGame501:
                                _bull = _203;
                                break;
                        }
                        _starting = System.Math.Max(_301, System.Math.Max(_01, _bull));
                        if (_starting == 1000 * 100)
                        {
                            _cardPriceString = "N/A";
                        }
                        else
                        {
                            // Unlike the solo branch, 5 legs here is 2 × _bull + _301. With _bull
                            // = 4 and _301 = 2 this gives 6, 10 and 12 for 3, 5 and 7 legs.
                            if (legs == 3)
                            {
                                _cardPriceInt = _bull + _301;
                                _starting = _bull + _301 + _starting;
                            }
                            else if (legs == 5)
                            {
                                _cardPriceInt = _bull * 2 + _301;
                                _starting = _bull * 2 + _301 * 2 + _starting;
                            }
                            else if (legs == 7)
                            {
                                _cardPriceInt = _bull * 2 + _301 * 2;
                                _starting = _bull * 3 + _301 * 3 + _starting;
                            }
                            _cardPriceString = _cardPriceInt.ToString();
                        }

                        _bull_2 = _201_2;
                        switch (matchtype)
                        {
                            case GameType.TeamGame301:
                                _bull_2 = _202_2;
                                break;
                            case GameType.TeamGame501:
                                _bull_2 = _203_2;
                                break;
                        }
                        _starting_2 = System.Math.Max(_301_2, System.Math.Max(_01_2, _bull_2));
                        if (_starting_2 == 1000 * 100)
                        {
                            _coinPriceString = "N/A";
                        }
                        else
                        {
                            if (legs == 3)
                            {
                                _coinPriceInt = _bull_2 + _301_2;
                                _starting_2 = _bull_2 + _301_2 + _starting_2;
                            }
                            else if (legs == 5)
                            {
                                _coinPriceInt = _bull_2 * 2 + _301_2;
                                _starting_2 = _bull_2 * 2 + _301_2 * 2 + _starting_2;
                            }
                            else if (legs == 7)
                            {
                                _coinPriceInt = _bull_2 * 2 + _301_2 * 2;
                                _starting_2 = _bull_2 * 3 + _301_2 * 3 + _starting_2;
                            }
                            _coinPriceString = _coinPriceInt.ToString();
                        }
                    }
                }
                else if (gametype == GameType.Choice)
                {
                    int[] _01Price = PriceForm.getMonry_int(101);
                    int[] _301Price = PriceForm.getMonry_int(301);
                    int[] _202Price = PriceForm.getMonry_int(202);
                    // Choice shows the highest of three prices. Here any value at or above 100000
                    // gives N/A, not only an exact match.
                    int _maxCard = System.Math.Max(_301Price[1], System.Math.Max(_01Price[1], _202Price[1]));
                    int _maxCoin = System.Math.Max(_301Price[2], System.Math.Max(_01Price[2], _202Price[2]));
                    if (_maxCard < 1000 * 100)
                    {
                        _cardPriceString = _maxCard.ToString();
                    }
                    else
                    {
                        _cardPriceString = "N/A";
                    }
                    if (_maxCoin < 1000 * 100)
                    {
                        _coinPriceString = _maxCoin.ToString();
                    }
                    else
                    {
                        _coinPriceString = "N/A";
                    }
                }
                else
                {
                    // Any other game type uses its enum value as the price row id.
                    payFormatIntCard = PriceForm.getMonry_int((int)gametype)[1];
                    payFormatIntCoin = PriceForm.getMonry_int((int)gametype)[2];
                    if (payFormatIntCard == 1000 * 100)
                    {
                        _cardPriceString = "N/A";
                    }
                    else
                    {
                        _cardPriceString = payFormatIntCard.ToString();
                    }
                    if (payFormatIntCoin == 1000 * 100)
                    {
                        _coinPriceString = "N/A";

                    }
                    else
                    {
                        _coinPriceString = payFormatIntCoin.ToString();
                    }
                }

                // A price string that is "N/A" is shown as is. The coin text joins the coin price
                // and the balance, so a price of 10 with a balance of 250 shows "10/250".
                cardPriceText.GetComponent<Text>().text = _cardPriceString;
                coinPriceText.GetComponent<Text>().text = _coinPriceString + "/" + Money.Get().ToString();
                // Only digits are kept, so that PriceMultiple can parse and multiply them.
                _cardPrice = Regex.Replace(_cardPriceString, "[^0-9]", "");
                _coinPrice = Regex.Replace(_coinPriceString, "[^0-9]", "");
            }
        }
        else
        {
            // Outside business mode both prices are zero, and the stored "0" keeps PriceMultiple
            // at 0.
            _cardPrice = "0";
            _coinPrice = "0";
            cardPriceText.GetComponent<Text>().text = "0";
            coinPriceText.GetComponent<Text>().text = "0";
        }
    }

    public void PriceMultiple(int p_multiple)
    {
        if (!AllYouCanPlayManger.AllYouCanPlay_Mod)
        {
            // Multiplies the last prices stored by ShowGamePrice: with _cardPrice "14" and
            // p_multiple 2 the card shows 28. Skipped in all-you-can-play mode so the "-" texts
            // stay.
            cardPriceText.GetComponent<Text>().text = (int.Parse(_cardPrice) * p_multiple).ToString();
            coinPriceText.GetComponent<Text>().text = (int.Parse(_coinPrice) * p_multiple) + "/" + Money.Get().ToString();
        }
    }

    /// <summary>
    /// Leaves the card text blank and the coin text as "/" and the balance, except in
    /// all-you-can-play mode, where the "-" texts are kept.
    /// </summary>
    public void SetNullPriceText()
    {
        if (!AllYouCanPlayManger.AllYouCanPlay_Mod)
        {
            cardPriceText.GetComponent<Text>().text = string.Empty;
            coinPriceText.GetComponent<Text>().text = "/" + Money.Get().ToString();
        }
    }

    /// <summary>
    /// Outside business mode, settings open through Setting.Key directly; in business mode that
    /// call happens through checkGameKey and Key after a valid card.
    /// </summary>
    public void ClickSetting()
    {
        if (!Game.isBusiness)
        {
            Setting.Key();
        }

        Game.PlayAudio(AudioName.MAIN_MENU_RIGHT);
    }





    public void ClickOKBtn()
    {
        // When the last main item is selected, OK only plays the sound.
        if (Main.currentItem != Main.items.Length - 1)
        {
            Main.Move(Main.currentItem);
            point.Next(true);
        }
        Game.PlayAudio(AudioName.MAIN_MENU_RIGHT);
    }

    public void DownloadBtn()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=net.calsatro.app2");
    }

    public void ClickBackBtn()
    {
        // When the last main item is selected, back only plays the sound.
        if (Main.currentItem != Main.items.Length - 1)
        {
            point.Back();
        }
        Game.PlayAudio(AudioName.MAIN_MENU_RIGHT);
    }

    /// <summary>
    /// The tip text is found by path on every call, so the path TipGroup/Tip_OK/Tip_OK_Text must
    /// exist under this object.
    /// </summary>
    public void ChangeTip_OK_Text(string p_string)
    {
        transform.Find("TipGroup/Tip_OK/Tip_OK_Text").GetComponent<Text>().text = p_string;
    }

    /// <summary>
    /// Hides the network message, grows the member panel to full size over 0.5 s and then
    /// initialises it. NetWorkMsg is the child that Update stored most recently.
    /// </summary>
    public void OnMember()
    {
        if (m_memberobj != null)
        {
            NetWorkMsg.SetActive(false);
            iTween.ScaleTo(m_memberobj, iTween.Hash("x", 1, "y", 1, "z", 1, "time", 0.5f));
            m_memberobj.GetComponent<NewMenu2D_Member>().init();
        }
    }

    public void HideMemberObject()
    {
        if (m_memberobj != null)
            iTween.ScaleTo(m_memberobj, iTween.Hash("x", 0, "y", 0, "z", 0, "time", 0.5f));
    }

    /// <summary>
    /// Shows or hides the business convert object as requested.
    /// </summary>
    public void SetBusinessConvertShow(bool isshow)
    {
        c_businessconvert.SetActive(isshow);
    }

    public void CreateMenuBackground()
    {

    }

    public void OnToMall()
    {
        print("切換到商城");
        // The mall needs at least one logged-in player; otherwise the hint's callback moves the
        // menu to the login item.
        if (PlayerInfoPool.playerAmount > 0)
        {
            Game.LoadLevel(SceneMenu.Mall);
        }
        else
        {
            PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Mall_NeedPlayerLogin"), ToLogin);
        }
    }
    void ToLogin()
    {
        int _index = Main.GetLoginIndex();
        // GetLoginIndex returns -1 when there is no login item, and then nothing happens.
        if (_index != -1)
        {
            ClickMainItem(_index);
        }
    }

    /// <summary>
    /// Fetches the version file from the DARTS_SERVER host, or from a default host when the
    /// variable is unset, then parses it with SimpleJSON and logs its fields.
    /// </summary>
    IEnumerator IE_GetLatestVersion()
    {
        string _url = "http://" + (System.Environment.GetEnvironmentVariable("DARTS_SERVER") ?? "api.calsatro.example") + "/download/app/mileria.android.ver";
        WWW _www = new WWW(_url);
        yield return _www;
        JSONNode _json = JSON.Parse(_www.text);
        print("版本 : " + _json["ver"]);
        print("日期 : " + _json["date"]);
        print("連結 : " + _json["url"]);
        print("內容 : " + _json["en-us"]);

        //取得目前版本
        string _localVersion = "01.61.11";
        string _version = _json["ver"];
        string _localversions = Regex.Replace(_localVersion, "[^0-9]", "");
        // Both sides keep only digits. The latest version is padded on the right with zeros to the
        // local length, six digits, before the two are parsed as integers.
        string _latestVersions = Regex.Replace(_version, "[^0-9]", "").PadRight(_localversions.Length, '0');

        // Versions are compared as plain integers after the dots are dropped, the latest padded
        // with zeros to the local length, so "01.61.11" becomes 16111 and "01.62" 16200.
        if (int.Parse(_localversions) < int.Parse(_latestVersions))
        {
            // The panel is activated first and then given the whole raw response text.
            latestVersion.gameObject.SetActive(true);
            latestVersion.SetData(_www.text);
        }

        // The new-mall panel is considered only after the version check finishes, whether or not
        // an update was shown.
        OpenNewMallItem();
    }

    void OpenNewMallItem()
    {
        // GetInt returns 0 when the key was never stored, so the new-mall panel keeps showing
        // until a nonzero value is saved.
        int _isDone = PlayerPrefs.GetInt("ShowNewMallItem");
        if (_isDone == 0)
        {
            NewMallItem.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Closes the latest-version panel through its own Close method.
    /// </summary>
    public void OnCloseLatestVersion()
    {
        latestVersion.Close();
    }



    public void OnPressKeyBoard(int p_number)
    {

        // Digits typed on the settings keyboard collect until ten characters. The first ten are
        // then checked and the buffer is emptied.
        m_cardNumber += p_number;
        // p_number is appended as decimal text, so a value of 12 adds two characters and brings
        // the tenth character sooner.
        if (m_cardNumber.Length > 9)
        {
            // A run of ten zeros is dropped without a check, but the buffer is still emptied.
            if (m_cardNumber.Substring(0, 10) != "0000000000")
            {
                checkGameKey(m_cardNumber.Substring(0, 10));
            }
            m_cardNumber = string.Empty;
        }
        settingKeyboardText.text = m_cardNumber;
    }

    public void OnKeyBoardBack()
    {
        // Back on an empty buffer leaves it empty.
        if (m_cardNumber.Length > 0)
        {
            m_cardNumber = m_cardNumber.Substring(0, m_cardNumber.Length - 1);
        }
        settingKeyboardText.text = m_cardNumber;
    }

    /// <summary>
    /// Shows the keyboard without touching the buffer or its text. The overload below also updates
    /// the text and empties the buffer when closing.
    /// </summary>
    public void OpenKeyBoard()
    {
        settingKeyboardObj.SetActive(true);
        settingText.SetActive(false);
        settingMacText.SetActive(false);
        settingLockText.SetActive(false);
    }
    public void OpenKeyBoard( bool open)
    {
        settingKeyboardObj.SetActive(open);
        settingText.SetActive(!open);
        settingMacText.SetActive(!open);
        settingLockText.SetActive(!open);
        // Closing the keyboard throws away any partly typed card number.
        if (!open)
        {
            m_cardNumber = string.Empty;

        }
        settingKeyboardText.text = m_cardNumber;
    }

    void NetworkConfirm()
    {
        // Only lasts until the next Update, which points NetWorkMsg back at child 0 of Mask.
        NetWorkMsg = Mask.transform.GetChild(5).gameObject;
    }

    /// <summary>
    /// The panel's children are switched into one of two layouts. If neither condition holds, the
    /// panel opens with its children as they were last set. MaskOn stays true until OnMsgClose.
    /// </summary>
    public void OnNetWorkMsgOPEN()
    {
        MaskOn = true;
        // Opens whatever NetWorkMsg holds now, which is child 0 of Mask unless NetworkConfirm ran
        // earlier in the same frame.
        NetWorkMsg.SetActive(true);
        if (CheckOnline == 2)
        {
            NetWorkMsg.transform.GetChild(2).gameObject.SetActive(false);
            NetWorkMsg.transform.GetChild(3).gameObject.SetActive(true);
            NetWorkMsg.transform.GetChild(5).gameObject.SetActive(true);
            NetWorkMsg.transform.GetChild(4).gameObject.SetActive(false);
            NetWorkMsg.transform.GetChild(6).gameObject.SetActive(false);
            HideMemberObject();
        }
        else if (PlayerInfoPool.playerAmount == 0)
        {
            NetWorkMsg.transform.GetChild(2).gameObject.SetActive(true);
            NetWorkMsg.transform.GetChild(3).gameObject.SetActive(false);
            NetWorkMsg.transform.GetChild(5).gameObject.SetActive(false);
            NetWorkMsg.transform.GetChild(4).gameObject.SetActive(true);
            NetWorkMsg.transform.GetChild(6).gameObject.SetActive(true);
            HideMemberObject();
        }

    }
    /// <summary>
    /// Closing reloads the menu scene, which rebuilds this component from scratch.
    /// </summary>
    public void OnMsgClose()
    {
        // MaskOn is cleared before the reload, so ClickMainItem retargets normally again until the
        // scene is replaced.
        NetWorkMsg.SetActive(false);
        MaskOn = false;
        Game.LoadLevel(SceneMenu.NewMenu2D);
    }
}
