/*
 * Runs the settings menu. Start loads GameSettingDatas, sends its zero-sensor switch and miss
 * threshold to bluetoothAndroid, and builds the list of category names: Normal, Advanced, and
 * GameInformation, plus Round and FeedBack when Game.isBusiness is false. Each name maps to a
 * NewMenu2D_Setting_* component on the same object, and `point` holds the active one. The input
 * overrides route on typeStatus: in Main they cycle categories, and in Second they forward to
 * `point`. Key opens the panel, and OK saves both settings stores and reloads the menu scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using System;


/// <summary>
/// 設定選單
/// </summary>
public class NewMenu2D_Setting : NewMenu2D_Base
{
    /// <summary>
    /// Assigned in Awake so other menus can reach the live instance.
    /// </summary>
    public static NewMenu2D_Setting instance;

    /// <summary>
    /// Root settings panel; InitSettingItems reads its "MainItem" and "SecondItem" children, and
    /// Key and OK show and hide it.
    /// </summary>
    public GameObject m_settingobj;
    /// <summary>
    /// Titles and buttons are parallel child lists addressed by index: RefreshSettingData uses
    /// Setting values and Key uses fixed indices 8 to 11.
    /// </summary>
    public GameObject m_settingTitles;
    public GameObject m_settingBtns;
    public GameObject m_versionTitle;
    public GameObject m_versionText;
    public GameObject m_btnSave;
    public GameObject m_BlueToothStuText;
    public GameObject m_MacText;
    public GameObject m_DevLockTitle;
    public GameObject m_DevLockButton;

    /// <summary>
    /// Filled in Key from LocalizationManager and used there only for the first-launch language
    /// pick.
    /// </summary>
    List<string> list_language;  // :語言
    List<int> list_coinSensitivity = new List<int>//投幣感應靈敏度列表
    {
    200,
    300,
    400,
    500,
    600,
    700,
    800
    };

    /// <summary>
    /// Lower bound applied to MissThreshold in RefreshSettingData when the zero sensor is on; a
    /// stored 5 becomes 10.
    /// </summary>
    int MissSensitivityAddCount = 10;  // :Miss靈敏度+數值

    /// <summary>
    /// True from Key until OK; Up, Down, Back, OK and the category part of Next do nothing while it
    /// is false.
    /// </summary>
    private bool m_isopen;
    private int m_btnloc;
    public GameSettingDatas m_gamesettingdatas;

    public bool gotMiss;

    /// <summary>
    /// Values index children of m_settingBtns, counting from language = 0, so missSensor is 7 and
    /// RefreshSettingData writes into button child 7.
    /// </summary>
    private enum Setting
    {
        language,     //:語言 0
        volume,

        bull,   //:內側下靶行為
        rmdWait,   //:重摸等待
        isLedBoard,//:LED飛鏢盤
        oiLedTips, //:LED字提示
        Background, //:背景選單

        missSensor,          //:失誤感應器靈敏度  
        coinSensor,          //:投幣感應器靈敏度  

        QR,                  //:虛擬條碼        
        superv,              //:卡號約束+
        allYouCanPlayNeedCard,  //:無限刷卡需要卡片

        DailyRankingsInquiry,

    }

    public enum BackgroundType
    {
        Classic,
        ScienceFiction,
        Length,
    }

    private NewMenu2D_Setting_Normal newMenu2D_Setting_Normal;
    private NewMenu2D_Setting_Advanced newMenu2D_Setting_Advanced;
    private NewMenu2D_Setting_Round newMenu2D_Setting_Round;
    private NewMenu2D_Setting_FeedBack newMenu2D_Setting_FeedBack;
    private NewMenu2D_Setting_GameInformation newMenu2D_Setting_GameInformation;
    /// <summary>
    /// Active sub-page chosen by ChangeMainType; navigation and onSettingBtnClicked forward to it,
    /// and it is first set by the ChangeMainType call in Start.
    /// </summary>
    private NewMenu2D_Setting_Base point;


    private NewMenu2D_Setting_MainItem[] setting_MainItems;
    private NewMenu2D_Setting_SecondItem[] setting_SecondItems;
    /// <summary>
    /// Main means focus is on the category tabs; Second means focus is inside the active page.
    /// </summary>
    public enum TypeStatus
    {
        Main,
        Second,
    }
    private TypeStatus typeStatus;

    /// <summary>
    /// Index shared by mainItemType and setting_MainItems; OnChangeMainType, Next and Back keep it
    /// in range before use.
    /// </summary>
    private int mainItemNumber = 0;

    /// <summary>
    /// Toggle callback; off events are ignored, so only the toggle turning on acts. It takes the
    /// first tab whose toggle is on, or falls back to 0 if none is.
    /// </summary>
    public void OnChangeMainType(bool p_bool)
    {
        if(p_bool == false)
        {
            return;
        }
        int changeNumber = 0;
        for (int i = 0; i < mainItemType.Length; i++)
        {
            if(setting_MainItems[i].GetToggle().isOn)
            {
                changeNumber = i;
                break;
            }
        }
        OnChangeMainType(changeNumber);
    }

    /// <summary>
    /// There is no range check, so the index must be below mainItemType.Length.
    /// </summary>
    public void OnChangeMainType(int p_MainTypeNumber)
    {
        mainItemNumber = p_MainTypeNumber;
        ChangeMainType(mainItemType[p_MainTypeNumber]);
    }

    /// <summary>
    /// An unknown name logs an error and returns before anything is closed, leaving the current
    /// page open. Otherwise all five pages close so only `point` is visible. The tab lit is the one
    /// at mainItemNumber, so callers set that index first; Start and Key pass "Normal" with index
    /// 0.
    /// </summary>
    private void ChangeMainType(string p_Type)
    {
        switch (p_Type)
        {
            case "Normal":
                point = newMenu2D_Setting_Normal;
                break;
            case "Advanced":
                point = newMenu2D_Setting_Advanced;
                break;
            case "Round":
                point = newMenu2D_Setting_Round;
                break;
            case "FeedBack":
                point = newMenu2D_Setting_FeedBack;
                break;
            case "GameInformation":
                point = newMenu2D_Setting_GameInformation;
                break;
             default:
                Debug.LogError("錯誤 沒有" + p_Type + "類別");
                return;
        }

        newMenu2D_Setting_Normal.Close();
        newMenu2D_Setting_Advanced.Close();
        newMenu2D_Setting_Round.Close();
        newMenu2D_Setting_FeedBack.Close();
        newMenu2D_Setting_GameInformation.Close();

        point.Open();
        setting_MainItems[mainItemNumber].Select();
        setting_MainItems[mainItemNumber].ToLight();
    }

    /// <summary>
    /// Built in SetMainItem; holds 3 names in business mode and 5 otherwise.
    /// </summary>
    private string[] mainItemType;

    void Awake()
    {
        instance = this;
    }
    private GameParams m_lparams;

    /// <summary>
    /// Snapshot of IsSuperV taken at Start; OK compares it with the current value.
    /// </summary>
    private bool m_org_superv;


    void Start()
    {
        m_isopen = false;
        m_btnloc = 0;
        // Non-business layout: clears a text, moves the Mac label up 70 units, and hides the
        // business-only images.
        if (!Game.isBusiness)
        {
            transform.Find("SettingImage/Text").GetComponent<Text>().text = string.Empty;
            Vector2 MaclocationPosition = transform.Find("SettingImage/Mac").GetComponent<RectTransform>().anchoredPosition;
            MaclocationPosition.y += 70;
            transform.Find("SettingImage/Mac").GetComponent<RectTransform>().anchoredPosition = MaclocationPosition;
            transform.Find("RawImage").gameObject.SetActive(false);
            transform.Find("AllYouCanPlay_Icon").gameObject.SetActive(false);
            transform.Find("AllYouCanPlay_Time").gameObject.SetActive(false);
        }
        m_lparams = GameParams.GetInstance();
        if (null != m_lparams)
            m_org_superv = m_lparams.IsSuperV;


        // Pushing the stored sensor values right after loading keeps the hardware in step before
        // the menu is ever opened.
        m_gamesettingdatas = GameSettingDatas.GetInstance();
        m_gamesettingdatas.LoadData();
        bluetoothAndroid.s_instance.SetZeroSensorSwitch(m_gamesettingdatas.ZeroSensor);
        bluetoothAndroid.s_instance.SetZeroSensorLevel(m_gamesettingdatas.MissThreshold);

        // Order matters. SetMainItem reads the setting_MainItems array filled by InitSettingItems,
        // and ChangeMainType calls Close on every page, so the pages must be fetched first.
        InitSettingItems();
        SetMainItem();
        SetNewMenu2D_Setting_Class();
        ChangeMainType("Normal");
    }


    /// <summary>
    /// In business mode the order is Normal, Advanced, GameInformation, so GameInformation sits at
    /// index 2 there but at index 4 otherwise.
    /// </summary>
    private void SetMainItem()
    {
        List<string> mainItemTypeList = new List<string>();
        mainItemTypeList.Add("Normal");
        mainItemTypeList.Add("Advanced");
        if (!Game.isBusiness)
        {
            mainItemTypeList.Add("Round");
        }
        if (!Game.isBusiness)
        {
            mainItemTypeList.Add("FeedBack");
        }
        mainItemTypeList.Add("GameInformation");
        mainItemType = mainItemTypeList.ToArray();
        // Tab objects beyond the category count are hidden; ChangeMainTypeTitleText then activates
        // and labels the ones in use.
        for (int i = mainItemType.Length; i < setting_MainItems.Length; i++)
        {
            setting_MainItems[i].gameObject.SetActive(false);
        }

        ChangeMainTypeTitleText();
    }

    /// <summary>
    /// All five page components must sit on this GameObject. Each one is initialized with the same
    /// GameSettingDatas, including Round and FeedBack in business mode.
    /// </summary>
    private void SetNewMenu2D_Setting_Class()
    {
        newMenu2D_Setting_Normal = GetComponent<NewMenu2D_Setting_Normal>();
        newMenu2D_Setting_Advanced = GetComponent<NewMenu2D_Setting_Advanced>();
        newMenu2D_Setting_Round = GetComponent<NewMenu2D_Setting_Round>();
        newMenu2D_Setting_FeedBack = GetComponent<NewMenu2D_Setting_FeedBack>();
        newMenu2D_Setting_GameInformation = GetComponent<NewMenu2D_Setting_GameInformation>();

        newMenu2D_Setting_Normal.Init(m_gamesettingdatas);
        newMenu2D_Setting_Advanced.Init(m_gamesettingdatas);
        newMenu2D_Setting_Round.Init(m_gamesettingdatas);
        newMenu2D_Setting_FeedBack.Init(m_gamesettingdatas);
        newMenu2D_Setting_GameInformation.Init(m_gamesettingdatas);
    }

    /// <summary>
    /// Child order under MainItem and SecondItem sets the array indices, and each child is expected
    /// to carry the matching component.
    /// </summary>
    private void InitSettingItems()
    {
        Transform mainItem = m_settingobj.transform.Find("MainItem");
        Transform secondItem = m_settingobj.transform.Find("SecondItem");
        setting_SecondItems = new NewMenu2D_Setting_SecondItem[secondItem.childCount];
        setting_MainItems = new NewMenu2D_Setting_MainItem[mainItem.childCount];

        for (int i = 0; i < mainItem.childCount; i++)
        {
            setting_MainItems[i] = mainItem.GetChild(i).GetComponent<NewMenu2D_Setting_MainItem>();
        }
        for (int i = 0; i < secondItem.childCount; i++)
        {
            setting_SecondItems[i] = secondItem.GetChild(i).GetComponent<NewMenu2D_Setting_SecondItem>();
        }
    }
    int secondCount;
    /// <summary>
    /// Updates the Bluetooth status text only on a change to an odd second, which is about every
    /// two seconds. At 13 s it updates and records 13; 14 is even and skipped; 15 updates again.
    /// </summary>
    void Update()
    {
        if(DateTime.Now.Second != secondCount)
        {
            if (DateTime.Now.Second % 2 == 1)
            {
                secondCount = DateTime.Now.Second;
                // The Mac label shows live status only in business mode while the panel is closed.
                if (((GameParams.GetInstance().IsBusiness) && !m_isopen))
                {
                    transform.Find("SettingImage/Mac").GetComponent<Text>().text = Game.DeviceName + "  " + Game.BlueToothState;
                }

                m_BlueToothStuText.GetComponent<Text>().text = Game.DeviceName + "  " + Game.BlueToothState;
            }
        }

    }

    /// <summary>
    /// Up does nothing while the tab row has focus.
    /// </summary>
    public override void Up()
    {
        if (!m_isopen)
            return;
        switch (typeStatus)
        {
            case TypeStatus.Main:
                break;
            case TypeStatus.Second:
                point.Up();
                break;
        }
    }

    /// <summary>
    /// From the tab row, Down enters the page only when point.CanEntered allows it, and darkens the
    /// tab to show focus has moved.
    /// </summary>
    public override void Down()
    {
        if (!m_isopen)
            return;
        switch (typeStatus)
        {
            case TypeStatus.Main:
                if (point.CanEntered())
                {
                    typeStatus = TypeStatus.Second;
                    setting_MainItems[mainItemNumber].ToDark();
                    point.Entered();
                }
                break;
            case TypeStatus.Second:
                point.Down();
                break;
        }

    }

    /// <summary>
    /// The keyboard is toggled on every call, open or not. When closed, the Mac label gets a masked
    /// MAC: the first 5 characters, then "-**-**-", then the text from index 12.
    /// "AA:BB:CC:DD:EE:FF" becomes "AA:BB-**-**-EE:FF", so the MAC needs at least 12 characters.
    /// </summary>
    public override void Next(bool p_isTouch)
    {//功能鍵
        NewMenu2D.instance.OpenKeyBoard(!BoolKeyBoard);
        BoolKeyBoard = !BoolKeyBoard;
        if (!m_isopen)
        {
            transform.Find("SettingImage/Mac").GetComponent<Text>().text = ServerIpControl.MACHINE_MAC.Substring(0, 5) + "-**-**-" + ServerIpControl.MACHINE_MAC.Substring(12) + "\t Version:01.61.11 _" + (Game.isSteelBoard ? "H" : "S");
            return;
        }
        switch (typeStatus)
        {
            case TypeStatus.Main:
                // Wraps forward; with 3 categories, index 2 goes to 0.
                mainItemNumber += 1;
                if (mainItemNumber >= mainItemType.Length)
                {
                    mainItemNumber = 0;
                }
                ChangeMainType(mainItemType[mainItemNumber]);
                break;
            case TypeStatus.Second:
                point.Right();
                break;
        }
    }

    private int curMaxMiss;

    /// <summary>
    /// In Main this cycles backward, with 0 wrapping to the last index; in Second it returns focus
    /// to the tab row and relights the tab.
    /// </summary>
    public override void Back()
    {
        if (!m_isopen)
            return;
        switch (typeStatus)
        {
            case TypeStatus.Main:
                mainItemNumber -= 1;
                if (mainItemNumber < 0)
                {
                    mainItemNumber = mainItemType.Length - 1;
                }
                ChangeMainType(mainItemType[mainItemNumber]);
                break;
            case TypeStatus.Second:
                typeStatus = TypeStatus.Main;
                setting_MainItems[mainItemNumber].ToLight();
                point.Left();
                break;
        }
    }

    /// <summary>
    /// 左下角按鈕OK，將參數寫入資料
    /// </summary>
    public override void OK()
    {
        // Closes every page and the panel, saves GameParams and GameSettingDatas, resends the
        // sensor values, returns NewMenu2D to MAIN, and reloads the Menu scene.
        if (!m_isopen)
            return;


        newMenu2D_Setting_Normal.Close();
        newMenu2D_Setting_Advanced.Close();
        newMenu2D_Setting_Round.Close();
        newMenu2D_Setting_FeedBack.Close();
        newMenu2D_Setting_GameInformation.Close();

        m_isopen = false;
        m_settingobj.SetActive(false);

        m_lparams.SaveSetting();
        m_gamesettingdatas.SaveSettingData();
        // 通知 bt 設定靈敏度等資訊
        bluetoothAndroid.s_instance.SetZeroSensorSwitch(m_gamesettingdatas.ZeroSensor);
        bluetoothAndroid.s_instance.SetZeroSensorLevel(m_gamesettingdatas.MissThreshold);

        NewMenu2D.instance.curState = NewMenu2D.MainItemState.MAIN;
        NewMenu2D.instance.UpdatePointTarget();

        // The SuperVManager refresh-time calls run only when IsSuperV went from off at Start to on
        // now; any other case clears the snapshot.
        if (m_lparams.IsSuperV && !m_org_superv)
        {
            MileRia.Assets.Script.Init.Common.SuperVManager.GetInstance().SetRefreshTime(1);
            MileRia.Assets.Script.Init.Common.SuperVManager.GetInstance().SetRefreshTime(0);
        }
        else
        {
            m_org_superv = false;
        }
        Game.LoadLevel(SceneMenu.Menu);
    }
    /// <summary>
    /// 打開機能
    /// </summary>
    public override void Key()
    {
        // Only the first press opens and initializes the panel; later presses skip this block but
        // still rerun the row layout below.
        if (!m_isopen)
        {
            m_settingobj.SetActive(true);
            m_isopen = true;

            NewMenu2D.instance.curState = NewMenu2D.MainItemState.Setting;
            NewMenu2D.instance.UpdatePointTarget();

            typeStatus = TypeStatus.Main;
            mainItemNumber = 0;
            setting_MainItems[mainItemNumber].ToLight();
            ChangeMainType("Normal");
            LocalizationManager.UpdateSources();
            list_language = LocalizationManager.GetAllLanguages();
            // On first launch only, while the PlayerPrefs key is absent, the system language is
            // chosen if LocalizationManager lists it, otherwise English; storing the key makes
            // later opens skip this.
            if (!PlayerPrefs.HasKey("isFristOpenApp"))
            {
                LocalizationManager.CurrentLanguage = list_language.Contains(Application.systemLanguage.ToString()) ? Application.systemLanguage.ToString() : "English";
                PlayerPrefs.SetInt("isFristOpenApp", 1);
            }

            if (Game.isBusiness)
            {
                m_MacText.GetComponent<Text>().text = Game.BusinessMac;
            }
            else
            {
                m_MacText.GetComponent<Text>().text = Game.DeviceName;
            }

            RefreshSettingData();

        }


        //------- Login 按鈕
        m_settingTitles.transform.GetChild(10).gameObject.SetActive(false);
        m_settingBtns.transform.GetChild(10).gameObject.SetActive(false);
        // Row 10 is relabeled. Non-business shows a business-mode register entry and hides rows 9
        // and 11. Business mode shows a home-mode confirm. Both cases then show row 10 and hide
        // row 8.
        if (!Game.isBusiness)
        {
            m_settingTitles.transform.GetChild(10).GetComponent<Text>().text = ScriptLocalization.Get("Business_BusinessMode");
            m_settingBtns.transform.GetChild(10).GetChild(0).GetComponent<Text>().text = ScriptLocalization.Get("Business_Register");
            m_settingTitles.transform.GetChild(10).gameObject.SetActive(true);
            m_settingBtns.transform.GetChild(10).gameObject.SetActive(true);
            m_settingBtns.transform.GetChild(9).gameObject.SetActive(false);//每週排名開關
            m_settingTitles.transform.GetChild(9).gameObject.SetActive(false);

            m_settingTitles.transform.GetChild(11).gameObject.SetActive(false);//無限刷開關
            m_settingBtns.transform.GetChild(11).gameObject.SetActive(false);
        }
        else
        {
            m_settingTitles.transform.GetChild(10).GetComponent<Text>().text = ScriptLocalization.Get("Setting_HomeMode");
            m_settingBtns.transform.GetChild(10).GetChild(0).GetComponent<Text>().text = ScriptLocalization.Get("OnlineMenu_TxtConfirm");
        }
        m_settingTitles.transform.GetChild(10).gameObject.SetActive(true);
        m_settingBtns.transform.GetChild(10).gameObject.SetActive(true);
        m_settingBtns.transform.GetChild(8).gameObject.SetActive(false);
        m_settingTitles.transform.GetChild(8).gameObject.SetActive(false);

        // The lock button is shown and its title hidden, whatever the mode.
        m_DevLockButton.SetActive(true);
        m_DevLockTitle.SetActive(false);
        // IsSuperV is cleared on every Key, so OK triggers the SuperV refresh only if it is turned
        // back on during this visit.
        if (m_lparams.IsSuperV)
        {
            m_lparams.IsSuperV = false;
        }
        int visItemCount = 0;
        for (int i = 0, cnt = m_settingTitles.transform.childCount; i < cnt; i++)
        {
            if (m_settingTitles.transform.GetChild(i).gameObject.activeSelf == true)
            {
                visItemCount++;
            }
        }
    }
    //------- Login 按鈕
    private Coroutine cor_login;
    /// <summary>
    /// Any running login coroutine is stopped first, so repeated clicks start just one scene load.
    /// </summary>
    public void To3DMenu()
    {
        if (null != cor_login)
        {
            StopCoroutine(cor_login);
        }
        cor_login = StartCoroutine(ShowLoginEffectAndJumpPage());
    }
    /// <summary>
    /// Plays the login sound and effect, waits one second, then sets Game.menutype to 0 and
    /// Game.isopensetting to 2 before loading the Menu scene.
    /// </summary>
    IEnumerator ShowLoginEffectAndJumpPage()
    {
        Game.PlayAudio("Login");
        PopupSystem.DisplayLoginEffect();
        yield return new WaitForSeconds(1);
        Game.menutype = 0;
        Game.isopensetting = 2;
        Game.LoadLevel(SceneMenu.Menu);
    }

    /// <summary>
    /// 設定點擊按鈕函式
    /// </summary>
    public void onSettingBtnClicked(int loc)
    {
        onSettingBtnClicked(loc,true);
    }
    /// <summary>
    /// Every settings button sends its position index to the active page's DoAction, then the
    /// labels are redrawn.
    /// </summary>
    public void onSettingBtnClicked(int loc, bool playsound)
    {//所有鍵都會跑這裡
        point.DoAction(loc);
        RefreshSettingData();

    }

    /// <summary>
    /// Toggles the preferred Bluetooth device. A stored MAC is cleared. If none is stored, the
    /// current BLE MAC is stored when it is not empty, and the label then reads LOCK.
    /// </summary>
    public void onDevLock()
    {
        if (null != bluetoothAndroid.s_instance)
        {
            string mac = bluetoothAndroid.s_instance.BLE_GetMAC();
            bluetoothAndroid.s_instance.ShowLog("[prefered dev]" + mac);
            if (m_lparams.PerferedDev.Length > 0)
            {
                m_lparams.PerferedDev = "";
                bluetoothAndroid.s_instance.BLE_SetPerfered("");
            }
            else if (mac.Length > 0)
            {
                m_lparams.PerferedDev = mac;
                bluetoothAndroid.s_instance.BLE_SetPerfered(mac);
            }
        }
        RefreshSettingData();
    }

    /// <summary>
    /// Same path as OK.
    /// </summary>
    public void onButtonSave()
    {
        OK();
    }

    /// <summary>
    /// 依照數值顯示設置內容
    /// </summary>
    private void RefreshSettingData()
    {

        // With the zero sensor off, the miss row reads OFF. Otherwise MissThreshold is raised to
        // at least MissSensitivityAddCount in memory, which OK later saves, and the row shows
        // curMaxMiss / threshold.
        if (m_gamesettingdatas.ZeroSensor == 0)
        {
            m_settingBtns.transform.GetChild((int)Setting.missSensor).transform.GetChild(0).GetComponent<Text>().text = "OFF";
        }
        else
        {
            int maxValue = MissSensitivityAddCount;
            if (m_gamesettingdatas.MissThreshold < maxValue)
            {
                m_gamesettingdatas.MissThreshold = maxValue;
            }
            m_settingBtns.transform.GetChild((int)Setting.missSensor).transform.GetChild(0).GetComponent<Text>().text = curMaxMiss + " / " + m_gamesettingdatas.MissThreshold;
        }

        // Label reads LOCK when a preferred device is stored, OPEN when it is empty.
        String mac = m_lparams.PerferedDev;
        if (mac.Length > 0)
        {
            m_DevLockButton.transform.GetChild(0).GetComponent<Text>().text = "LOCK";
        }
        else
        {
            m_DevLockButton.transform.GetChild(0).GetComponent<Text>().text = "OPEN";
        }
        ChangeVersionText();
    }

    /// <summary>
    /// 改變最後一行客服資訊字串
    /// </summary>
    public void ChangeVersionText()
    {
        //-- 客服資訊，改以多行提示文字表示
        string strVersionTxt = GameParams.GetLocalString("Setting_TxtHint");
        // Only the first line of the localized hint is used; Split always returns at least one
        // element, so index 0 exists.
        string[] strVerSegs = strVersionTxt.Split('\n');

        m_versionText.GetComponent<Text>().text = strVerSegs[0] + "  01.61.11";
    }

	/// <summary>
	/// Passes GameType.MAX for both game types when asking NewMenu2D to show the price.
	/// </summary>
	public override void ChangePrice()
	{
        GameType gameType = GameType.MAX;
        NewMenu2D.instance.ShowGamePrice(gameType, GameType.MAX, 3, false);
	}

    /// <summary>
    /// Labels each used tab from the localization key "NewMenu2D_Setting_" plus its name, such as
    /// "NewMenu2D_Setting_Advanced".
    /// </summary>
    public void ChangeMainTypeTitleText()
    {
        for (int i = 0; i < mainItemType.Length; i++)
        {
            setting_MainItems[i].gameObject.SetActive(true);
            setting_MainItems[i].SetData(ScriptLocalization.Get("NewMenu2D_Setting_" + mainItemType[i]));
        }
    }


    /// <summary>
    /// Starts true, so the first Next calls OpenKeyBoard(false) and then flips the flag to false.
    /// </summary>
    bool BoolKeyBoard = true;

}
