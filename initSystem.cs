/*
 * Boots the app once and then stays alive across scene loads as a persistent supervisor. Start
 * sets up time, logging, screen sleep and settings, and keeps shared objects and the Bluetooth
 * object alive across loads. It then loads the menu and starts the money check, the repeating
 * price-form upload and, in business mode, a wait for the coin box. Update refreshes menu text,
 * music and the online session every frame, and every 150 frames btStateRefresh polls Bluetooth
 * and the coin box, counting failures in m_lostcounter and raising popups one at a time under
 * m_islostwinshow.
 */
using UnityEngine;
using System.Collections;
using System;
using I2.Loc;
using System.Collections.Generic;

public class initSystem : MonoBehaviour
{
    /// <summary>
    /// Set to 1 while a lost-connection popup is open so btStateRefresh does not stack another one;
    /// every popup button that is not quitting sets it back to 0.
    /// </summary>
    int m_islostwinshow = 0;
    /// <summary>
    /// Number of consecutive btStateRefresh polls without a usable link; once it passes 200 a popup
    /// is considered, and a successful poll resets it to 0.
    /// </summary>
    int m_lostcounter = 0;

    IEnumerator Start()
    {

        // Fast mode runs the whole game ten times faster; scaled waits such as the WaitForSeconds
        // calls below shrink by the same factor.
        if (DevelopMenu.FastMode == true)
        {
            Time.timeScale = 10f;
        }

        // ---- Log Off ---- //
        Debug.logger.logEnabled = false;

        yield return new WaitForSeconds(0.1f);

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        ServerIpControl.IS_TEST = false;

        // ---- Application ---- //
        // 取得機器資訊 //
        GetUserInformation();

        // These objects must be marked before Game.LoadLevel below, or they would be destroyed
        // along with this scene.
        DontDestroyOnLoad(gameObject);
        DontDestroyOnLoad(GameObject.Find("/BackGroundSound"));
        DontDestroyOnLoad(GameObject.Find("/MessageObject"));

        // ---- Settings ---- //
        GameObject bluetoothObject = GameObject.Find("/bluetoothObject");
        // On first run no settings file exists, so Load returns null and a default SettingData is
        // written so later loads find one.
        DataSaver setting = new DataSaver("settingData");
        SettingData SD = (SettingData)setting.Load();
        if (SD == null)
        {
            SD = new SettingData();
            setting.Save(SD);
        }
        // Loads the game settings and writes them straight back, then hands the round setting on
        // to GameParams.
        GameSettingDatas sdatas = GameSettingDatas.GetInstance();
        sdatas.LoadData();
        sdatas.SaveSettingData();
        GameParams.GetInstance().setGameRound(sdatas.GameRoundStr);
        //set business data
        GlobalData.IsBusiness = GameParams.GetInstance().IsBusiness;
        // Business mode copies the identify code into Game and runs the lock check and
        // offline-time update before the rest of start-up.
        if (GameParams.GetInstance().IsBusiness)
        {
            Game.isBusiness = true;
            Game.BusinessIdentify = GameParams.GetInstance().BusinessIdentfyCode;
            //檢查機台是否被鎖
            BusinessLockSystem.instance.CheckLock();
            AddOfflineTimeCounter.instance.BusinessIncreaseOfflineTime();
        }

        Application.targetFrameRate = 30;

        // The Bluetooth component is added only when the scene has not already attached one, so
        // the GetComponent calls below and in btStateRefresh find it.
        if (bluetoothObject.GetComponent<bluetoothAndroid>() == null)
        {
            bluetoothObject.AddComponent<bluetoothAndroid>();
        }

        if (GameParams.GetInstance().IsBusiness == true)
        {
            // ComSetFlag(1) is set only in business mode, the same mode in which btStateRefresh
            // reads the com status through ComGetStu.
            bluetoothObject.GetComponent<bluetoothAndroid>().ComSetFlag(1);
            Game.isBusiness = true;
        }

        bluetoothObject.GetComponent<bluetoothAndroid>().SetCompatible(false);       
        DontDestroyOnLoad(bluetoothObject);
        
        gameObject.AddComponent<ledctrl>();
        Game.LoadLevel(SceneMenu.Menu);
        // Picks the server set by UI language: Simplified Chinese selects control 1, every other
        // language selects 0.
        if (LocalizationManager.CurrentLanguage == "ChineseSimplified")
        {
            ServerIpControl.ChangeControl(1);
        }
        else
        {
            ServerIpControl.ChangeControl(0);
        }

        StartCoroutine(Money.MoneyCheck(null));
        // UPDATE_MONEY_TIME is multiplied by 60, so it is read as minutes: a value of 5 gives a
        // first upload after 300 seconds and then one every 300 seconds.
        InvokeRepeating("Upload_GetPriceForm", GlobalData.UPDATE_MONEY_TIME * 60, GlobalData.UPDATE_MONEY_TIME * 60);

        if (GameParams.GetInstance().IsBusiness)
        {
            // Business machines also get an early price-form upload as soon as the coin box
            // answers, rather than waiting for the first repeat.
            StartCoroutine(WaitBtsConnectChangePrice());
        }

        m_lostcounter = 0;
    }

    /// <summary>
    /// Wrapper so InvokeRepeating, which calls by method name, can start the CoinAPI coroutine.
    /// </summary>
    void Upload_GetPriceForm()
    {
        StartCoroutine(CoinAPI.Upload_GetPriceForm());
    }

    private bool IsChangePrice = false;
    /// <summary>
    /// Waits 10 seconds, then polls once per second until btStateRefresh has set the com status to
    /// 1, uploads the price form once and ends; IsChangePrice stops the loop after that single
    /// upload.
    /// </summary>
    IEnumerator WaitBtsConnectChangePrice()
    {
        yield return new WaitForSeconds(10);

        while (IsChangePrice != true)
        {
            yield return new WaitForSeconds(1);

            if (PublicStuShow.s_getComStu() == 1)
            {
                IsChangePrice = true;
                Upload_GetPriceForm();
            }
        }
    }

    void Update()
    {
        // On the menu scene the coin label is rewritten every frame so it follows Game.Coin.
        if (Application.loadedLevel == SceneMenu.Menu)
        {
            if (GameObject.Find("/coinText") != null)
            {
                GameObject.Find("/coinText").GetComponent<GUIText>().text = Game.Coin.ToString();
            }
        }
        else if (SceneMenu.InGame)
        {
            if (GameObject.Find("/BackGroundSound").GetComponent<AudioSource>().isPlaying == false)
            {
            }
        }
        else
        {
            // Outside the menu and outside a game, background music is stopped.
            if (GameObject.Find("/BackGroundSound").GetComponent<AudioSource>().isPlaying == true)
            {
                GameObject.Find("/BackGroundSound").GetComponent<AudioSource>().Stop();
            }
        }
        // On the online scene the online menu is created if missing; when a return was flagged,
        // the flag is cleared and the player list and player info are rebuilt.
        if (Application.loadedLevelName == SceneMenu.sceneName[SceneMenu.Online])
        {
            if (Online.OnlineObject == null)
            {
                onlineMenuSystem.Init();
            }
            else if (Online.OnlineObject.GetComponent<onlineMenuSystem>().backOnlineMenu)
            {
                Online.OnlineObject.GetComponent<onlineMenuSystem>().backOnlineMenu = false;
                Online.OnlineObject.GetComponent<onlineMenuSystem>().playerList();
                Online.OnlineObject.GetComponent<onlineMenuSystem>().setPlayerInfo();

            }
        }
        else if (Online.OnlineObject != null)
        {
            // Leaving online for any of the three menu scenes ends the session; any other scene
            // keeps it and flags backOnlineMenu so the list is rebuilt on return.
            if (Application.loadedLevelName == SceneMenu.sceneName[SceneMenu.Menu] || Application.loadedLevelName == SceneMenu.sceneName[SceneMenu.NewMenu2D] || Application.loadedLevelName == SceneMenu.sceneName[SceneMenu.Menu2D])
            {
                Online.Disconnect();
            }
            else
            {
                Online.OnlineObject.GetComponent<onlineMenuSystem>().backOnlineMenu = true;
            }
        }
        // Escape toggles the exit dialog only on the menu scene, when the first message child has
        // the main camera's rotation and a WC object exists with its collider enabled.
        if (Application.loadedLevel == SceneMenu.Menu &&
            GameObject.Find("/MessageObject").transform.GetChild(0).rotation == GameObject.Find("/MainCamera").transform.rotation && Input.GetKeyDown(KeyCode.Escape) && GameObject.Find("WC") && GameObject.Find("WC").GetComponent<BoxCollider>().enabled)
        {
            // Opening fills the dialog text and the two button labels from localization; a second
            // press hides the dialog.
            if (!GameObject.Find("/MessageObject").transform.GetChild(0).gameObject.activeSelf)
            {
                GameObject.Find("/MessageObject").transform.GetChild(0).gameObject.SetActive(true);
                GameObject.Find("/MessageObject/MessageMenu/Main/Text").GetComponent<TextMesh>().text = ScriptLocalization.Get("ExitGame_TxtExit");
                GameObject.Find("/MessageObject/MessageMenu/LeftButton/Text").GetComponent<TextMesh>().text = ScriptLocalization.Get("ExitGame_TxtYes");
                GameObject.Find("/MessageObject/MessageMenu/RightButton/Text").GetComponent<TextMesh>().text = ScriptLocalization.Get("ExitGame_TxtNo");
            }
            else
            {
                GameObject.Find("/MessageObject").transform.GetChild(0).gameObject.SetActive(false);
            }
        }

        // Wraps from 65535 back to 1 so the counter stays bounded; at the 30 fps target a multiple
        // of 150 comes about every 5 seconds, with a longer gap at each wrap.
        if (m_counter < 65535)
        {
            m_counter++;
        }
        else
        {
            m_counter = 1;
        }

        if (m_counter % 150 == 0)
        {
            btStateRefresh();
        }
    }

    private int m_counter = 1;
    /// <summary>
    /// Samples the Bluetooth state into PublicStuShow, and in business mode also the coin-box com
    /// status, then updates m_lostcounter and decides whether a lost-device popup is due.
    /// </summary>
    private void btStateRefresh()
    {
        int stu = 0;

        if (GameObject.Find("bluetoothObject").GetComponent<bluetoothAndroid>().GetState())
        {
            stu = 1;
        }
        else
        {
            stu = 0;
        }

        PublicStuShow.s_setBTstu(stu);
        //標記更新
        string stuStr = string.Empty;
        stuStr = GameObject.Find("bluetoothObject").GetComponent<bluetoothAndroid>().GetStateStr();
        string comstu = string.Empty;
        // In business mode a poll succeeds only when the com status contains SEND and a business
        // MAC is known; on the first such poll, while the com status is still 0, the stored
        // account is validated.
        if (Game.isBusiness)
        {
            comstu = GameObject.Find("bluetoothObject").GetComponent<bluetoothAndroid>().ComGetStu();
            if (comstu.Contains("SEND") && Game.BusinessMac.Length > 0)
            {
                if (PublicStuShow.s_getComStu() == 0)
				{
					// A MAC that differs from the saved account, or an empty account, password or
					// identify code, wipes the business credentials, saves them and shows a popup
					// whose two buttons both quit; the return skips the status update below.
					if (Game.BusinessMac.CompareTo (GameParams.GetInstance ().BusinessAccount) != 0 || GameParams.GetInstance ().BusinessAccount.Length < 1 || GameParams.GetInstance ().BusinessPassword.Length < 1 || GameParams.GetInstance ().BusinessIdentfyCode.Length < 1) {
						GameParams.GetInstance ().BusinessIdentfyCode = string.Empty;
						GameParams.GetInstance ().BusinessAccount = string.Empty;
						GameParams.GetInstance ().BusinessPassword = string.Empty;
						GameParams.GetInstance ().BusinessFlag = "false";
						GameParams.GetInstance ().PerferedCom = string.Empty;
						GameParams.GetInstance ().SaveSetting ();
						PopupSystem.DisplayYesNoMessage(ScriptLocalization.Get("Business_DataLose"), () =>
							{
								Application.Quit();
							}, () =>
							{
								Application.Quit();
							}, "OK", "Quit");
						return;
					}
                        // With valid credentials the machine record is fetched in the background
                        // by RefreshBusinessMac.
                        StartCoroutine(RefreshBusinessMac(GameParams.GetInstance().BusinessAccount, GameParams.GetInstance().BusinessPassword));
                }

                PublicStuShow.s_setComStu(1);
                m_lostcounter = 0;
            }
            else
            {
                PublicStuShow.s_setComStu(0);
                m_lostcounter++;
            }
        }
        else
        {
            // Outside business mode only the plain Bluetooth state feeds the lost counter.
            if (stu == 1)
            {
                m_lostcounter = 0;
            }
            else
            {
                m_lostcounter++;
            }
        }

        // Bluetooth is connected but the coin box has not reported SEND for more than 200 polls:
        // the popup offers to quit or keep searching, and keeping the search restarts the count.
        if (Game.isBusiness && stu == 1 && comstu.Contains("SEND") == false && m_lostcounter > 200)
        {
            if (m_islostwinshow == 1)
                return;

            m_islostwinshow = 1;
            PopupSystem.DisplayYesNoMessage(ScriptLocalization.Get("Business_CoinBoxNotFound"), () =>
                {
                    Application.Quit();
                    m_islostwinshow = 0;
                }, () =>
                {
                    m_lostcounter = 0;
                    m_islostwinshow = 0;
                }, "Quit", ScriptLocalization.Get("Business_KeepSearch"));
        }
        else
        if (m_lostcounter > 200)
        {
            if (Game.isBusiness && stu == 1 && comstu.Contains("SEND") == false)
            {
            }
            else
            {
                // The Bluetooth-not-found popup appears only when a preferred device is saved;
                // searching for another clears the preference before restarting BLE, while keeping
                // the search restarts BLE with it.
                if (GameParams.GetInstance().PerferedDev.Length > 0)
                {
                    if (m_islostwinshow == 1)
                        return;

                    m_islostwinshow = 1;
                    PopupSystem.DisplayYesNoMessage(ScriptLocalization.Get("Business_BlueNotFound"), () =>
                        {
                            GameObject.Find("bluetoothObject").GetComponent<bluetoothAndroid>().BLE_SetPerfered(string.Empty);
                            GameObject.Find("bluetoothObject").GetComponent<bluetoothAndroid>().BLE_Start();
                            m_islostwinshow = 0;
                        }, () =>
                        {
                            GameObject.Find("bluetoothObject").GetComponent<bluetoothAndroid>().BLE_Start();
                            m_lostcounter = 0;
                            m_islostwinshow = 0;
                        }, ScriptLocalization.Get("Business_SearchOther"), ScriptLocalization.Get("Business_KeepSearch"));
                }
                // The counter restarts whether or not a popup was shown, so the next check comes
                // after another 200 polls; while a popup is open the return above skips this
                // reset.
                m_lostcounter = 0;
            }

        }
    }


    void OnDestroy()
    {
        // The online session is closed when this persistent object is destroyed.
        Online.Disconnect();
    }

    /// <summary>
    /// Queries the machine status up to 10 times, one second apart while the call returns null; a
    /// reply shorter than 10 characters ends the coroutine with no message.
    /// </summary>
    IEnumerator RefreshBusinessMac(string account, string password)
    {
        string resstr = string.Empty;
        for (int i = 0; i < 10; i++)
        {
                resstr = MileRia.Assets.Script.Init.Network.API.GetMachineStatus(account, password);
            if (resstr==null)
            {
                yield return new WaitForSeconds(1);
            }
            else
            {
				if (resstr.Length < 10) {
					yield break;
				}

                break;
            }
        }

        // A reply longer than 10 characters is parsed as JSON; any result other than an unlocked
        // record with a usable MAC or a locked record ends in the Register failed hint.
        if (resstr != null && resstr.Length > 10)
        {
            I2.Loc.SimpleJSON.JSONNode jsonObj = I2.Loc.SimpleJSON.JSON.Parse(resstr, null);
            if (jsonObj != null)
            {
                if (jsonObj["mac"] != null && jsonObj["is_locked"] != null)
                {
                    // Unlocked with a MAC longer than 3 characters: the server time is compared
                    // with the lock date and the MAC is stored as the identify code.
                    if(jsonObj["is_locked"].Value.CompareTo("false") == 0 && jsonObj["mac"].Value.Length > 3){
                        string _check_date = jsonObj["server_time"].Value;//"2013-08-30 14:58:33";
                        string _lock_date = jsonObj["lock_after"].Value;//"2013-08-30 14:56:33";
                        bool is_lock = false;

                        DateTime StartDate = System.Convert.ToDateTime(_check_date);
                        DateTime TargetDate = System.Convert.ToDateTime(_lock_date);
                        // A server time later than lock_after marks the connect fee as expired.
                        is_lock = DateTime.Compare(StartDate,TargetDate) > 0 ? true : false;
                        if (is_lock)
                        {
                            GlobalData.BUSINESS_CONNECT_FEE_IS_EXPIRED = true;
                        }
                        TimeSpan timespan1 = new TimeSpan(TargetDate.Ticks);
                        TimeSpan timespan2 = new TimeSpan(StartDate.Ticks);
                        // Duration makes the gap absolute, so the hint shows within 7 days on
                        // either side: lock_after 3 days ahead or 3 days past both give Days 3,
                        // which is under 7.
                        TimeSpan time1 = timespan1.Subtract(timespan2).Duration();
                        if (time1.Days < 7)
                        {
                            PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Business_MachineAlmose"), null);
                        }
                        GameParams.GetInstance().BusinessIdentfyCode = jsonObj["mac"].Value;
                        GameParams.GetInstance().SaveSetting();
                        Game.BusinessIdentify = GameParams.GetInstance().BusinessIdentfyCode;
                        yield break;
                    }else if(jsonObj["is_locked"].Value.CompareTo("true") == 0){
                        PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Business_MachineLock"), null);
                        yield return new WaitForSeconds(15); //等提示訊息先運行
                        Application.Quit();
                    }
                }
            }
            PopupSystem.DisplayHintMessage("Register failed.", null);
        }

        yield return null;
    }

    // 增加教練模式鍵盤亮光
    private void AddKeyBoardBright()
    {
        // Routes each keyboard-light message to ledctrl with the matching key.
        Message.KeyBoardBright_Up += new Message.KeyBoardBright(KeyBoardBright_up);
        Message.KeyBoardBright_Down += new Message.KeyBoardBright(KeyBoardBright_Down);
        Message.KeyBoardBright_Left += new Message.KeyBoardBright(KeyBoardBright_Left);
        Message.KeyBoardBright_Right += new Message.KeyBoardBright(KeyBoardBright_Right);
        Message.KeyBoardBright_Ok += new Message.KeyBoardBright(KeyBoardBright_Ok);
    }

    private void KeyBoardBright_up()
    {
        ledctrl.KeyBoardBright(KeyBoardType.Up);
    }
    private void KeyBoardBright_Down()
    {
        ledctrl.KeyBoardBright(KeyBoardType.Down);
    }
    private void KeyBoardBright_Left()
    {
        ledctrl.KeyBoardBright(KeyBoardType.Left);
    }
    private void KeyBoardBright_Right()
    {
        ledctrl.KeyBoardBright(KeyBoardType.Right);
    }
    private void KeyBoardBright_Ok()
    {
        ledctrl.KeyBoardBright(KeyBoardType.Ok);
    }

    private IEnumerator IE_GetCompnayName()
    {
        // Fetched only when no company name is cached; the status call is retried every 0.2
        // seconds until it returns non-null, and an empty reply leaves the name unset.
        if (string.IsNullOrEmpty(Game.Conpany_name))
        {
                string json_str = null;
                
                while(json_str==null)
                {
                    json_str = MileRia.Assets.Script.Init.Network.API.GetMachineStatus(Game.GetMachine());
                    yield return new WaitForSeconds(0.2f);
                }

            if (!string.IsNullOrEmpty(json_str))
            {
                I2.Loc.SimpleJSON.JSONNode obj = I2.Loc.SimpleJSON.JSON.Parse(json_str, null);
                Game.Conpany_name = obj["company_name"].ToString();
            }
        }
    }

    // 取得機器資訊//
    void GetUserInformation()
    {
        // Uploads the log, then writes device, graphics, OS and language details through Log.Show.
        Log.Upload();
        Log.Show("deviceModel : " + SystemInfo.deviceModel);   
        Log.Show("deviceName : " + SystemInfo.deviceName);    
        Log.Show("deviceType : " + SystemInfo.deviceType);
        Log.Show("deviceUniqueIdentifier : " + SystemInfo.deviceUniqueIdentifier);
        Log.Show("graphicsDeviceID : " + SystemInfo.graphicsDeviceID);
        Log.Show("graphicsDeviceName : " + SystemInfo.graphicsDeviceName);
        Log.Show("graphicsDeviceType : " + SystemInfo.graphicsDeviceType);
        Log.Show("graphicsDeviceVendor : " + SystemInfo.graphicsDeviceVendor);
        Log.Show("graphicsDeviceVendorID : " + SystemInfo.graphicsDeviceVendorID);
        Log.Show("graphicsDeviceVersion : " + SystemInfo.graphicsDeviceVersion);
        Log.Show("graphicsMemorySize : " + SystemInfo.graphicsMemorySize);
        Log.Show("graphicsMultiThreaded : " + SystemInfo.graphicsMultiThreaded);
        Log.Show("graphicsShaderLevel : " + SystemInfo.graphicsShaderLevel);
        Log.Show("maxTextureSize : " + SystemInfo.maxTextureSize);
        Log.Show("npotSupport : " + SystemInfo.npotSupport);
        Log.Show("operatingSystem : " + SystemInfo.operatingSystem);
        Log.Show("processorCount : " + SystemInfo.processorCount);    
        Log.Show("processorType : " + SystemInfo.processorType);
        Log.Show("supportedRenderTargetCount : " + SystemInfo.supportedRenderTargetCount);
        Log.Show("supports3DTextures : " + SystemInfo.supports3DTextures);
        Log.Show("supportsAccelerometer : " + SystemInfo.supportsAccelerometer);
        Log.Show("supportsComputeShaders : " + SystemInfo.supportsComputeShaders);
        Log.Show("supportsGyroscope : " + SystemInfo.supportsGyroscope);
        Log.Show("supportsImageEffects : " + SystemInfo.supportsImageEffects);
        Log.Show("supportsInstancing : " + SystemInfo.supportsInstancing);
        Log.Show("supportsLocationService : " + SystemInfo.supportsLocationService);
        Log.Show("supportsRenderTextures : " + SystemInfo.supportsRenderTextures);
        Log.Show("supportsRenderToCubemap : " + SystemInfo.supportsRenderToCubemap);
        Log.Show("supportsShadows : " + SystemInfo.supportsShadows);
        Log.Show("supportsSparseTextures : " + SystemInfo.supportsSparseTextures);
        Log.Show("supportsStencil : " + SystemInfo.supportsStencil);
        Log.Show("supportsVibration : " + SystemInfo.supportsVibration);
        Log.Show("systemMemorySize : " + SystemInfo.systemMemorySize);
        Log.Show("deviceLanguage :" + Application.systemLanguage);
    }
}
