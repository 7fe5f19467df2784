/*
 * Bridges the game to an Android activity through JNI calls. Start caches the current activity and
 * applies stored preferred devices. FixedUpdate then polls the Bluetooth link state on a frame
 * counter and restarts or stops scanning on a roughly ten-second timer; while connected, it reads
 * one text packet per step. A packet's first characters choose its route: dart hits go to
 * Message.Recv, card digits build a ten-digit number, analog coin and note levels become money,
 * zero-sensor samples can raise a zero hit, and replies drive a timed channel-calibration
 * sequence. On connecting, getDevName and onNumber read the board's name and serial number,
 * sharing static guard and calibration fields.
 */
using UnityEngine;
using System;

public class bluetoothAndroid : MonoBehaviour {

    /// <summary>
    /// Receive modes held in m_recvtype; while it equals RECV_NUM, '+' packets are read as
    /// serial-number bytes instead of going through the normal first-character routing.
    /// </summary>
    static int RECV_MAC = 0x400;
    static int RECV_NUM = 0x401;
    static int RECV_NORMAL = 0x402;

    AndroidJavaClass unity;
    AndroidJavaObject currentActivity;

    bool reset = false;

    /// <summary>
    /// Set in Start so other scripts can reach the active instance; the last instance to start
    /// wins.
    /// </summary>
    public static bluetoothAndroid s_instance;

    GameParams m_lparams;
    int timeWait = 0;
    /// <summary>
    /// frameSecond paces the state poll (one poll per 71 fixed steps), frameBtTimeout paces the
    /// ten-second reconnect check.
    /// </summary>
    int frameSecond = 0;
    int frameBtTimeout = 0;
    /// <summary>
    /// Consecutive ten-second checks that found the link still scanning; reset on connect or after
    /// forcing a stop.
    /// </summary>
    int connectcounter = 0;
    /// <summary>
    /// Fixed steps left before another dart packet is accepted; it keeps falling below zero while
    /// idle.
    /// </summary>
    int dartDelay = 0;
    /// <summary>
    /// Last polled link state, 0 off, 1 scanning, 2 connected; a change to 2 triggers the
    /// device-name query.
    /// </summary>
    int btstate = 0;
    /// <summary>
    /// Name prefix used to build Game.DeviceName and to gate calibration; empty until a device is
    /// named.
    /// </summary>
    string m_devname = null;
    int m_devnum = 0;
    int m_setCoin = 0;
    int m_setNote = 0;
    float m_lastTimeCard;
    float m_lastTimeCoin;
    float m_lastTimeNote;
    /// <summary>
    /// Last analog coin and note levels (second packet character minus 'a'); -1 means no reading
    /// yet.
    /// </summary>
    int m_lastAnalogCoin;
    int m_lastAnalogNote;
    /// <summary>
    /// Note pulses counted since the last quiet period; converted to a value by NoteFix.
    /// </summary>
    int m_notebuff = 0;
    /// <summary>
    /// Card digits collected from '-' packets until a '-C' terminator.
    /// </summary>
    string m_cardbuff;
    int m_testcoinnum=0;
    int m_testnotenum = 0;
    static int m_echoSerialNumber = 0;      //0 出厂为示教模式 , 1 强制校准重置信道 
    /// <summary>
    /// Time of the last calibration step; steps run at least 2 s apart.
    /// </summary>
    static float m_echoTime = 0.0f;

    /// <summary>
    /// Polls in which the serial-derived account differed from the stored business account; reset
    /// only on a match.
    /// </summary>
    int aaaCount = 0;

    /// <summary>
    /// Zero-sensor threshold in units of 40, set by SetZeroSensorLevel.
    /// </summary>
    int m_zerosensorlevel;
    /// <summary>
    /// Time of the last dart hit or sent zero; zero samples are ignored for 0.6 s after it.
    /// </summary>
    float m_lastTimeDart;
    /// <summary>
    /// Marks a pending zero hit; m_lastzerosignal is the baseline sample, m_lastzerotime the time
    /// of the last sample, m_lastzerolevel the last measured deviation.
    /// </summary>
    bool m_haszeroflag;
    int m_lastzerosignal;
    float m_lastzerotime;
    int m_lastzerolevel;
    bool m_zeroswitch;
    int m_lastatate;

    // Use this for initialization
    void Start () {
        // Reaches the running Android activity through JNI; every later Call targets this object,
        // so Start must run before FixedUpdate or any public method.
        unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        
        // Clear the static guard so a new scene can query the device name again.
        m_isgettingdevname = false;

        // Start all idle timers now so card, coin and note timeouts are measured from startup.
        m_lastTimeCard = m_lastTimeCoin = m_lastTimeNote = Time.time;
        m_devname = string.Empty;
        // -1 marks the analog levels as unknown so the first reading sets a baseline without
        // paying out.
        m_lastAnalogCoin = -1;
        m_lastAnalogNote = -1;
        m_cardbuff = string.Empty;
        m_setCoin = 0;
        m_setNote = 0;
        m_testcoinnum = 0;
        m_testnotenum = 0;

        s_instance = this;
        m_lparams = GameParams.GetInstance();
        // Stored preferences of five characters or fewer are treated as unset and not passed on.
        if (m_lparams.PerferedDev != null && m_lparams.PerferedDev.Length > 5)
        {
            BLE_SetPerfered(m_lparams.PerferedDev);
        }
        // The serial (COM) preference is applied only in business mode.
        if (Game.isBusiness)
        {
            if (m_lparams.PerferedCom != null && m_lparams.PerferedCom.Length > 5)
            {
                ComSetPerfered(m_lparams.PerferedCom);
            }
        }
    }
	
    // 蓝牙状态 -> 1 扫描蓝牙  0 未打开蓝牙  2 已连接
    public void FixedUpdate()
    {
        // frameSecond runs 1..71: the block below polls at 60 and the counter resets at 71, so the
        // state is polled once every 71 fixed steps.
        frameSecond++;
        frameBtTimeout++;
        int tmpState = 0;
        if (frameSecond == 60)
        {
            tmpState = currentActivity.Call<int>("BLE_State");
			// Query the device name only on the transition into connected, not on every poll.
			if (tmpState == 2 && btstate != 2) {
				btstate = 2;
				getDevName();
			}

            if (tmpState != 2)
            {

                // Any non-connected state clears the shown name and cancels calibration.
                Game.DeviceName = "Not Connected";

                Debug.LogWarning("BlueTooth Init");
                m_echoSerialNumber = 0;
            }
            btstate = tmpState;

            // With the serial switch on, a known serial shows the business account as the state
            // text; otherwise the Bluetooth and serial state texts are joined.
            if (ComGetFlag())
            {
                string tmpSerial = ComGetSerial();
                if (tmpSerial.Length > 0)
                {
                    Game.BlueToothState = Game.BusinessMac;
                }
                else
                {
                    Game.BlueToothState = currentActivity.Call<string>("BLE_StateString")+ComGetStu();
                }
            }
            else
            {
                Game.BlueToothState = currentActivity.Call<string>("BLE_StateString");
            }


            if (Game.isBusiness)
            {
                string tmpComstu = ComGetStu();

                // A status containing SEND means the serial link is live; only then is the account
                // derived from the serial, and only while BusinessMac is still empty.
                if (tmpComstu.Contains("SEND"))
                {
                    if (Game.BusinessMac.Length < 1)
                    {
                        string tmpSerial = ComGetSerial();
                        if (tmpSerial.Length > 0)
                        {
                            // With guestBusinessLoss set, a serial that differs from the stored
                            // account is adopted only on the fourth such poll (aaaCount above 3);
                            // a matching serial is adopted at once.
                            if (DevelopMenu.guestBusinessLoss)
                            {
                                if ("CalsaTroCB1_" + tmpSerial != GameParams.GetInstance().BusinessAccount)
                                {
                                    aaaCount += 1;
                                    if (aaaCount > 3)
                                    {
                                        Game.BusinessMac = "CalsaTroCB1_" + tmpSerial;
                                    }
                                }
                                else
                                {
                                    aaaCount = 0;
                                    Game.BusinessMac = "CalsaTroCB1_" + tmpSerial;
                                }
                                
                            }
                            else
                            {
                                Game.BusinessMac = "CalsaTroCB1_" + tmpSerial;
                            }
                        }
                    }
                }
                else
                {
                    // Losing the live serial status drops the account so it is derived again
                    // later.
                    if (Game.BusinessMac.Length > 0)
                    {
                        Game.BusinessMac = string.Empty;
                    }
                }

            }

        }
        else if (frameSecond > 70)
        {
            frameSecond = 0;
        }



        // Inside FixedUpdate Time.deltaTime equals the fixed step, so this product is elapsed
        // seconds; e.g. with a 0.02 s step the block runs after 501 steps.
        if (Time.deltaTime * frameBtTimeout > 10)  //10秒增加一個蓝牙初始化
        {
            frameBtTimeout = 0;
            tmpState = currentActivity.Call<int>("BLE_State");

            // Off and not lost: start the Bluetooth service. Still scanning after six checks in a
            // row (about a minute): stop it, so a later check can start it again.
            if (tmpState == 0 && GetStateStr().CompareTo("ABT_LOST") != 0)
            {
                currentActivity.Call("BLE_Start");
            }
            else if (tmpState == 1)
            {
                connectcounter++;
                if (connectcounter > 5)
                {
                    connectcounter = 0;
                    currentActivity.Call("BLE_Stop");
                }
            }
            else if (tmpState == 2)
            {
                if (tmpState == 2 && btstate != 2)
                {
                    btstate = 2;
                    getDevName();
                }
                connectcounter = 0;
            }
            btstate = tmpState;
        }

        if (btstate == 2)
        {

            
            // One packet is read per fixed step while connected; an empty string means nothing
            // arrived.
            string tmpdata = currentActivity.Call<string>("BLE_Getdata");
            // Serial-number mode: characters 1 and 3 are nibbles offset from 'A', e.g. "+BAC"
            // gives 1*16+2 = 18. Such frames skip all later handling, including the dart delay
            // countdown.
            if (m_recvtype == RECV_NUM && tmpdata.StartsWith("+"))
            {
                char[] tmpBuf = tmpdata.ToCharArray();
                if (tmpBuf.Length > 3)
                {
                    onNumber((tmpBuf[1] - 'A') * 16 + (tmpBuf[3] - 'A'));
                }
                tmpdata = string.Empty;
            }
            else
            {
                char[] tmpBuf = tmpdata.ToCharArray();
                // Empty or one-character packets fall to the else branch, where calibration steps
                // run.
                if (tmpBuf != null && tmpBuf.Length > 1)
                {
                    if (tmpBuf[0] == '-')          //卡的资料格式 "-" +  "+2" +"1613106329" 如果第一个字符是'-' ,那么认为是卡数据
                    {
                        if (tmpBuf[1] == 'C')
                        {
                            if (m_cardbuff.Length == 10)                        //设备卡的数据是10位
                            {
                                onCard(m_cardbuff);
                            }
                            // '-C' ends a card; the buffer is cleared whether or not it held
                            // exactly ten digits.
                            m_cardbuff = string.Empty;
                        }
                        else if (tmpBuf[1] > '/' && tmpBuf[1] < ':')
                        {
                            m_cardbuff += tmpBuf[1].ToString();
                        }
                        m_lastTimeCard = Time.time;
                    }
                    else if (tmpBuf[0] > '@' && tmpBuf[0] < 'N')
                    {
                        // After an accepted hit dartDelay is 4 and drops by one per step, so hits
                        // in the next three steps are dropped; e.g. accepted at step N, the next
                        // accepted is at N+4 or later.
                        if (dartDelay <= 0)
                        {
                            Message.Recv = DataMap.GetCode(tmpdata);
                            dartDelay = 4;
                        }
                        m_lastTimeDart = Time.time;
                    }
                    else if (tmpBuf[0] > 'M' && tmpBuf[0] < 'R')
                    {
                        if (tmpBuf[0] == 'O')
                        {
                            int tmpv = tmpBuf[1] - 'a';

                            // Only jumps of more than 18 count as edges; a rise from a known level
                            // pays one coin, e.g. 2 to 25. Any large jump becomes the new level,
                            // so the next coin needs the level to fall first.
                            if (m_lastAnalogCoin - tmpv  > 18 || tmpv - m_lastAnalogCoin > 18)
                            {
                                if (tmpv > m_lastAnalogCoin && m_lastAnalogCoin != -1)
                                {
                                    Game.PlayAudio("Coin");
                                    onCoin(1);
                                }
                                m_lastTimeCoin = Time.time;
                                m_lastAnalogCoin = tmpv;
                            }
                            else if (m_lastAnalogCoin == -1 && tmpv < 3)
                            {
                                m_lastTimeCoin = Time.time;
                                m_lastAnalogCoin = tmpv;
                            }
                        }
                        else if (tmpBuf[0] == 'P')
                        {
                            int tmpv = tmpBuf[1] - 'a';
                            if (m_lastAnalogNote - tmpv > 18 || tmpv - m_lastAnalogNote > 18)
                            {
                                // Notes count falling edges instead, one pulse each; pulses are
                                // summed in m_notebuff and converted later.
                                if (m_lastAnalogNote > tmpv)
                                {
                                    Game.PlayAudio("Coin");
                                    m_notebuff++;
                                }
                                m_lastAnalogNote = tmpv;
                                m_lastTimeNote = Time.time;
                            }

                        }
                        else if (tmpBuf[0] == 'N')
                        {
                            int tmpv = tmpBuf[1] - 'a';
                            onAnalogZeroSignal(tmpv);
                        }

                    }
                    else if (tmpBuf[0] == '+' && m_echoSerialNumber >= 1 && m_echoSerialNumber <= 9)          //接受信道校准命令返回
                    {
                        m_echoSerialNumber = 999;
                    }

                }
                else
                {
                    // Calibration steps only advance on frames with no data and at least 2 s
                    // apart, and only for names starting with CalsaTroH.
                    if (m_devname.StartsWith("CalsaTroH") && m_echoSerialNumber > 0 && (Time.time - m_echoTime ) > 2)
                    {
                        // Sequence started by echoSerialnumber(): 1 becomes 2, steps 2..5 each
                        // send the self-test, 6 resets to 0 on the next step, and 999 from a reply
                        // also becomes 0. Each step that leaves a value in 1..998 re-sends the
                        // fire command.
                        Debug.Log("## BLE_SendCMD 43 , m_echoSerialNumber " + m_echoSerialNumber);
                        m_echoTime = Time.time;

                        if (m_echoSerialNumber == 999)      //已经找到正确射频信道
                        {
                            m_echoSerialNumber = 0;
                        }
                        else if (m_echoSerialNumber == 1)  //通知飞镖发射
                        {
                            m_echoSerialNumber++;
                        }
                        else if (m_echoSerialNumber >= 2 && m_echoSerialNumber <= 5)           //连续4次发射自检命令
                        {
                            m_echoTime = Time.time;
                            // Fixed four-byte self-test command sent through the byte[] overload.
                            sendData(new byte[]{0x20,0x20,(byte)38,(byte)0});
                            m_echoSerialNumber++;

                        }
                        else
                        {
                            m_echoSerialNumber = 0;
                        }

                        if (m_echoSerialNumber > 0 && m_echoSerialNumber< 999)      //启动飞镖发射 , 正在校准信道时 , 通知飞镖发射
                        {
                            currentActivity.Call("BLE_SendCMD", 0x2B, 0x19, 0x4, 0x1);
                        }

                    }
                }

                // Counts down on every non-number frame, whether data arrived or not.
                dartDelay--;

                if (ComGetFlag())
                {
                    // These timeouts run only while the serial switch is on. m_setCoin follows the
                    // coin level with hysteresis: set above 18, cleared below 8, each after 1 s
                    // without a coin edge.
                    if (m_setCoin == 0 && m_lastAnalogCoin > 18 && Time.time - m_lastTimeCoin > 1)
                    {
                        m_setCoin = 1;
                    }
                    else if (m_setCoin == 1 && m_lastAnalogCoin < 8 && Time.time - m_lastTimeCoin > 1)
                    {
                        m_setCoin = 0;
                    }
                    // Note pulses are paid out once 0.5 s pass without a new edge; e.g. 48 pulses
                    // become 50 through NoteFix.
                    if (m_notebuff > 0 && Time.time - m_lastTimeNote > 0.5)
                    {
                        onNote(NoteFix(m_notebuff));
                        m_notebuff = 0;
                    }
                    // A partial card older than 2 s is discarded so stray digits cannot join the
                    // next card.
                    if (m_cardbuff.Length > 1 && Time.time - m_lastTimeCard > 2)
                    {
                        m_cardbuff = string.Empty;
                    }
                }

                // A pending zero is cancelled if a dart arrived within 0.5 s; otherwise it is sent
                // as hit code 0 once zero samples have been quiet for 0.5 s, and stamping
                // m_lastTimeDart then mutes zero samples for 0.6 s.
                if (m_haszeroflag)
                {
                    if (Time.time - m_lastTimeDart < 0.5f)
                    {
                        m_haszeroflag = false;
                    }
                    else if (Time.time - m_lastzerotime > 0.5f)
                    {
                        Log.Show1("[zero] send zero.");
                        Message.Recv = 0;
                        m_haszeroflag = false;
                        m_lastTimeDart = Time.time;
                    }
                }


            }

        }
	
	}

    /// <summary>
    /// Returns the last measured deviation in the units SetZeroSensorLevel takes, then clears it;
    /// e.g. a deviation of 5 reads as 200, and a second call returns 0 until a new sample.
    /// </summary>
    public int GetZeroSensorLevel()
    {
        int tmpret = m_lastzerolevel * 40;
        m_lastzerolevel = 0;
        return tmpret;
    }

    /// <summary>
    /// Any nonzero value turns the switch on.
    /// </summary>
    public void SetZeroSensorSwitch(int zeroswitch)
    {
        if (zeroswitch == 0)
        {
            m_zeroswitch = false;
        }
        else
        {
            m_zeroswitch = true;
        }
    }
    /// <summary>
    /// Converts the level to a threshold in steps of 40, rounded down; e.g. 130 gives 3, and levels
    /// under 40 give 0, so any change at all flags a zero.
    /// </summary>
    public void SetZeroSensorLevel(int level)
    {
        m_zerosensorlevel = (int)(Math.Floor(level / 40.0f));
        
    }

    /// <summary>
    /// Samples more than 0.4 s after the previous one start a new baseline; closer samples are
    /// compared with it, and a difference above m_zerosensorlevel flags a zero. Samples within 0.6
    /// s of a dart are ignored and do not update the sample time.
    /// </summary>
    void onAnalogZeroSignal(int signal)
    {
        Log.Show1("[zero]" + signal);
        if (Time.time - m_lastTimeDart < 0.6)
        {
            return;
        }

        if (Time.time - m_lastzerotime > 0.4)
        {
            m_lastzerosignal = signal;
        }
        else
        {
            if (Math.Abs(m_lastzerosignal - signal) > m_zerosensorlevel)
            {
                m_haszeroflag = true;
            }

            m_lastzerolevel = Math.Abs(m_lastzerosignal - signal);
            
        }

        m_lastzerotime = Time.time;
    }



    /// <summary>
    /// Polls the link directly; a non-connected result also resets Game.LedCtrlType to 0.
    /// </summary>
    bool state()
    {
        bool flag = false;
        if (currentActivity.Call<int>("BLE_State") == 2)
        {
            m_lastatate = 2;
            flag = true;
        }
        else
        {
            m_lastatate = 0;
            Game.LedCtrlType = 0;
        }
        return flag;
    }

    /// <summary>
    /// Sends a fixed start-up command through ledctrl; called from getDevName when a device that
    /// sets LedCtrlType to 1 is found.
    /// </summary>
    void InitDartBoard()
    {
        ledctrl.sendcmd(0x24, 0x16, 0x5, 0x79);
    }
    
    //Set data
    public void sendData(string tmpString)
    {
        currentActivity.Call("BLE_SendData", tmpString);
    }
    public void sendData(byte[] tmpByte)
    {
        currentActivity.Call("BLE_SendData",tmpByte);
    }
    /// <summary>
    /// Only the first four values are sent; arrays shorter than four are ignored.
    /// </summary>
    public void sendData(int[] val)
    {
        if (val.Length > 3)
        {
            currentActivity.Call("BLE_SendCMD", val[0], val[1], val[2], val[3]);
        }
    }

    /// <summary>
    /// Returns the state text; FixedUpdate compares it with ABT_LOST before restarting.
    /// </summary>
    public string GetStateStr()
    {
        string tmpstate = string.Empty;
        tmpstate = currentActivity.Call<string>("BLE_StateString");
        return tmpstate;
    }

    public void BLE_Start()
    {
        currentActivity.Call("BLE_Start");
    }

    public void BLE_SetPerfered(string val)
    {
        currentActivity.Call("BLE_SetPerferedDev",val);
    }

    public string BLE_GetMAC()
    {
        string tmpstate = string.Empty;
        tmpstate = currentActivity.Call<string>("getMac");
        return tmpstate;
    }

    public void BLE_STOP()
    {
        currentActivity.Call("BLE_Stop");
    }

    public void ShareScreenShot(byte[] val)
    {
        currentActivity.Call("setShareData", val);
    }

    public void SetUserPic()
    {
        currentActivity.Call("setUserPic");
    }

    public int getUploadPicStu()
    {
        return currentActivity.Call<int>("getUserPicStu");
    }

    public void ShowLog(string logstr)
    {
        currentActivity.Call("ShowAndroidLog", logstr);
    }

    public string getUserFilePath()
	{
		return currentActivity.Call<string> ("GetUserFilePath");
	}




    //Get State
    //--0 unconnected , 1started , 2 connected , 3 discovered
    public bool GetState()
    {
        // True only for state 2 (connected); see state().
        return state();
    }

    /// <summary>
    ///  校准和获取信道码都使用这个指令
    ///  初始化0 ， 校准获取,强制校准时为1
    /// </summary>
    /// <returns></returns>
    public static int echoSerialnumber()
    {
        // Starts a calibration run only when none is active; a value already in progress,
        // including 999, is returned unchanged.
        if (m_echoSerialNumber == 0)
        {
            m_echoSerialNumber = 1;
        }
        return m_echoSerialNumber;
    }



    /// <summary>
    /// Static guard against overlapping name queries; cleared by onNumber after four number bytes
    /// or by the branch that finishes at once. Other branches leave it set, so later connects skip
    /// the query until Start runs again.
    /// </summary>
    static bool m_isgettingdevname = false;

    int m_recvtype;              //接收飞镖编码的时候使用的分拆编码模式

    /// <summary>
    /// Four serial-number bytes and the count received so far.
    /// </summary>
    char[] m_numbuff;
    int m_numbuffcounter;
    /// <summary>
    /// 如果是VDartsH2/CalsaTroH3 , 需要根据其数据格式接收（一次性接收数据量少）
    /// </summary>
    void getDevName()
    {
        if(m_isgettingdevname)
        {
            return;
        }

        m_isgettingdevname = true;
        m_recvtype = RECV_NORMAL;

        // For the two number-reporting prefixes, reset the byte buffer, ask the board for its
        // number and switch to RECV_NUM; the name is completed in onNumber.
        string tmpstr = currentActivity.Call<string>("BLE_DeviceName");
        Log.Show1("[devname] " + tmpstr);


        if (tmpstr.StartsWith("CalsaTroH2"))
        {
            m_numbuffcounter = 0;
            m_numbuff = new char[4];
            currentActivity.Call("BLE_SendCMD", 0x2B, 0x19, 0x4, 0x1);

            Game.DeviceName = "CalsaTroH2";
            m_devname = "CalsaTroH2_";
            m_recvtype = RECV_NUM;

        }
        else if (tmpstr.StartsWith("CalsaTroH3"))
        {
            m_numbuffcounter = 0;
            m_numbuff = new char[4];
            currentActivity.Call("BLE_SendCMD", 0x2B, 0x19, 0x4, 0x1);

            Game.DeviceName = "CalsaTroH3";
            m_devname = "CalsaTroH3_";
            m_recvtype = RECV_NUM;
        }
        else if (tmpstr.StartsWith("Gran"))
        {
            Game.DeviceName = "?????";
        }
        else if (tmpstr.StartsWith("CalsaTroBLE"))
        {
            // This prefix keeps the full reported name, enables LED control and finishes the query
            // at once.
            m_devname = tmpstr;
            Game.DeviceName = tmpstr;
            Game.LedCtrlType = 1;

            Log.Show1("LedCtrl type set to 1");
            m_isgettingdevname = false;
            
            InitDartBoard();
        }
        else
        {
            // Any other name gets a generic prefix and no number.
            m_devname = "CalsaTroH_";
            Game.DeviceName = "CalsaTroH_";
        }
    }

    void onNumber(int number)                //接受飞镖的
    {
        // Bytes after the fourth are dropped.
        if (m_numbuffcounter > 3)
        {
            return;
        }

        m_numbuff[m_numbuffcounter] = (char)number;
        m_numbuffcounter++;

        // Four bytes form a big-endian number, e.g. 0,0,1,2 gives 258, appended to the name
        // prefix; a first byte above 0xFE marks the name instead. Either way the query ends and
        // normal receive mode resumes.
        if (m_numbuffcounter > 3)
        {
            if(m_numbuff[0]> 0xfe)
            {
                Game.DeviceName += "??";
            }
            else
            {
                Debug.Log("[nums]:" + (int)m_numbuff[0] + " " + (int)m_numbuff[1] + " " + (int)m_numbuff[2] + " " + (int)m_numbuff[3]);
                int tmpnum = (int)m_numbuff[0] * 0x1000000 + m_numbuff[1] * 0x10000 + m_numbuff[2] * 0x100 + m_numbuff[3];
                Game.DeviceName = m_devname + tmpnum;
                Debug.Log("[DeviceName code]:" + Game.DeviceName);
            }
            m_isgettingdevname = false;
            m_recvtype = RECV_NORMAL;
        }
    }

    public void SetCompatible(bool val)
    {
        if (val == true)
        {
            currentActivity.Call("BLE_SetCompatible", true);
        }
        else
        {
            currentActivity.Call("BLE_SetCompatible", false);
        }
    }

    /// <summary>
    /// Any nonzero value enables the serial switch on the Java side.
    /// </summary>
    public void ComSetFlag(int stu)
    {
        if (stu != 0)
        {
            currentActivity.Call("Com_setSwitch", true);
        }
        else
        {
            currentActivity.Call("Com_setSwitch", false);
        }
    }
    public bool ComGetFlag()
    {
        return currentActivity.Call<bool>("Com_getSwitch");
    }
    public string ComGetStu()
    {
        return currentActivity.Call<string>("Com_stateString");
    }
    public string ComGetMac()
    {
        return currentActivity.Call<string>("Com_getMac");
    }
    public string ComGetSerial()
    {
        return currentActivity.Call<string>("Com_getSerial");
    }
    public void ComSetPerfered(string val)
    {
        currentActivity.Call("Com_setPerfered", val);
    }
    
    /// <summary>
    /// Test mode counts the coin for board inspection; otherwise it is credited through
    /// Money.Insert.
    /// </summary>
    void onCoin(int num)
    {
        if (GlobalData.TestMode)
        {
            BoardInspection.instance.AddCoin(num);
        }
        else
        {
            Money.Insert(num);
        }
    }

    /// <summary>
    /// Rounds a pulse count up to a denomination within a tolerance that grows with the value: e.g.
    /// 95 (95+10 &gt; 100) gives 100, 8 (8+2 &gt;= 10) gives 10, 471 gives 500, larger counts cap
    /// at 500, and counts below 3 are returned as is.
    /// </summary>
    int NoteFix(int signal)
    {
        int getnum = 0;
        if (signal + 30 > 500)
        {
            getnum = 500;
        }
        else if (signal + 15 > 200)
        {
            getnum = 200;
        }
        else if (signal + 10 > 100)
        {
            getnum = 100;
        }
        else if (signal + 5 > 50)
        {
            getnum = 50;
        }
        else if (signal + 3 > 20)
        {
            getnum = 20;
        }
        else if (signal + 2 >= 10)
        {
            getnum = 10;
        }
        else if (signal + 2 >= 5)
        {
            getnum = 5;
        }
        else
        {
            getnum = signal;

        }
        return getnum;
    }


    /// <summary>
    /// Same routing as onCoin, with the note value from NoteFix.
    /// </summary>
    void onNote(int num)
    {
        if (GlobalData.TestMode)
        {
            BoardInspection.instance.AddCoin(num);
        }
        else
        {
            Money.Insert(num);
        }
    }

    /// <summary>
    /// Hands the ten-digit card number to PublicStuShow.Card.
    /// </summary>
    void onCard(string cardnum)
    {
        PublicStuShow.Card = cardnum;
    }
}
