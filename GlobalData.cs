/*
 * Holds shared tuning values as static fields: timings, effect name lists, hit and player colors,
 * and flags such as IsBusiness and TestMode that change at run time. The fields are plain statics
 * rather than constants, so any code may change them and every reader sees the new value.
 */
using UnityEngine;

public class GlobalData
{
    //--業務模式廣告字卷--
	public static float ADVERTISINGTEXTURETIME = 6f;//刷新時間
    public static float ADVERTISINGRESENDTIME = 60f;//重抓等待時間
    public static float ADVERTISING_REFLASH_ADVERTISINGFILENAME_TIME = 120f;//重抓等待時間

    /// <summary>
    /// IdleSystem multiplies this by 60 and compares it with seconds of idle time, so 8 means 480
    /// seconds outside the menu scene.
    /// </summary>
    public static float MAXIDLETIME_NOTMENU = 8f;//隨機字幕、CountUpScene、cricket、OI 最大的id時間，就回menu
    //-------------------------------------------

    //--Keyboard的燈、Effect--
    public static float keyBoardLed_BreathingLight_MaxTime = 0.5f;//板機botton 閃爍的設定時間
    public static float keyBoardLed_IdleMaxTime = 10f;//keyboard 呼吸效果的設定
    //------------------------

    //--Effect設定--
    public static float Efx_RESENDTIME = 60f;//業務效果跑馬燈重抓時間
    public static float Efx_REFLASH_ADVERTISINGFILENAME_TIME = 120f;//重抓等待時間
    //--------------

	public static float RANKINGS_REFLASH_TIME = 12f;
    public static float RANKINGS_RESEND_TIME = 60f;
    public static float RANKINGS_PER_SHOW_TIME = 5f;
    public static int SAVE_PLAYER_COUNT = 10;
    //--選單讀取Rankings & luckyPool --
    public static float UPDATE_LEAGUERANKINGDATA_TIME = 12f;

    public static float RobotDeley = 2.3f;//動畫狀態讀取時間

    // 顯示視訊特效參數設定
    public static string[] Custom_Bull = new string[] { "fx_.vid.001", "fx_.vid.010", "fx_.vid.019" };
    public static string[] Custom_DBull = new string[] { "fx_.vid.002", "fx_.vid.011", "fx_.vid.020" };
    public static string[] Custom_HatTrick = new string[] { "fx_.vid.003", "fx_.vid.012" };
    public static string[] Custom_HighTon = new string[] { "fx_.vid.004", "fx_.vid.013" };
    public static string[] Custom_LowTon = new string[] { "fx_.vid.005", "fx_.vid.014" };
    public static string[] Custom_ThreeInTheBed = new string[] { "fx_.vid.006", "fx_.vid.015" };
    public static string[] Custom_ThreeInTheBlack = new string[] { "fx_.vid.007", "fx_.vid.016" };
    public static string[] Custom_Ton80 = new string[] { "fx_.vid.008", "fx_.vid.017" };
    public static string[] Custom_WhiteHorse = new string[] { "fx_.vid.009", "fx_.vid.018" };

    // 顯示視訊特效BG
    public static string[] Custom_BG = new string[] { "fx_.dbg.001", "fx_.dbg.002", "fx_.dbg.003",  "fx_.dbg.004" };

    public static float BLOCK_HIT_DELAY_TIME = 0.75f;//咄咄板停住時間
    public static float BLOCK_MISS_DELAY_TIME = 1.8f;//咄咄板停住時間
    public static float WEBCAMERA_PAUSE_TIME = 2f;
    public static float ONLINE_FISRT_IDLETIME = 40f;
    public static float ONLINE_NOTFIRST_IDLETIME = 15f;

    // 遊戲鍵盤射到BULL力量燃燒特效判定時間
    public static float GameBull_DBull_Time = 1.7f;
    public static int OnlineGameRemoveDartTime = 1;

    //戶板射到區域的顏色
    public static Color32 Game_MissColor = new Color32(191, 191, 191, 255);
    public static Color32 Game_BullColor = new Color32(255, 25,  25,  255);
    public static Color32 Game_DBullColor = new Color32(0, 255, 255, 255);
    public static Color32 Game_SingleColor = new Color32(255, 255, 255, 255);
    public static Color32 Game_DoubleColor = new Color32(255, 217, 25,  255);
    public static Color32 Game_TripleColor = new Color32(0, 255, 43,  255);
    /// <summary>
    /// Four entries, indexed 0 to 3.
    /// </summary>
    public static Color32[] Playercolor = new Color32[] { new Color32(255, 232, 0, 255), new Color32(255, 59, 97, 255) , new Color32(124, 221, 74, 255) , new Color32(0, 192, 225, 255) };

    public static float GameOverAutoExitTime = 20f;

    //網路部分
    public static float PING_SEVER_TIME = 1200f;

    public static int MAXOFFLINETIMEMINUTES = 2880;

    //Business Mode
    public static float UPDATE_MONEY_TIME = 10f;

    public static float ONLINEGAME_CANCEL_INVITE_TIME = 10f;

    public static float BUSINESS_MAXOFFLINETIME = 120f;
    public static float BUSINESS_CHECK_CASHBOX_IsLOCK_TIME = 120f;
    /// <summary>
    /// IdleSystem counts idle time and returns to the menu only while this is true.
    /// </summary>
    public static bool IsBusiness = false;
    public static bool BUSINESS_CONNECT_FEE_IS_EXPIRED = false;

    //TEST MODE
    public static bool TestMode = false;

    public static bool ReGetPlayersData = true;
}
