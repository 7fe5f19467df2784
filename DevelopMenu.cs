using UnityEngine;

/// <summary>
/// Static build switches read elsewhere; the formal flags must be true in release builds.
/// </summary>
public class DevelopMenu {
	//注意: 正式出貨前 開以下兩設定
	public  static bool formalLeagueData = true;               // TRUE  :正式 聯賽 FALSE : 測試
	public  static bool formalLotty = true;                     // TRUE  :正式 抽獎 FALSE : 測試
    public  static bool formalFX = true;                        // TRUE  :正式 Fx FALSE : 測試
    public static bool ChangeNickNameAndHead = false;		 //	修改暱稱、大頭照功能

    /// <summary>
    /// When true, the idle manager plays ads.
    /// </summary>
    public static bool IDLEADVERTISING = false;               // 閒置管理員 播放廣告模式

    //==================博彩功能=================
    public static bool Gambling = false;		// 博彩娛樂
	//=========================================

    //====================單位功能================
    public static bool LOCKGAME_48HOURS = true;                       // LockGame 功能
    public static bool NewOIGame = false;                               // 新遊戲開關
	/// <summary>
	/// Daily rankings lookup; it must be turned off when the unit changes to a store.
	/// </summary>
	public static bool DailRankingsInquiry = false;					    // 開啟每日排行 , 轉店家後需關閉

	/// <summary>
	/// Test switch for local animation files; turn it off again after testing.
	/// </summary>
	public static bool Test_LocalRobot_Linux = false;					// TRUE: 測試動畫檔，開啟完成後請務必記得關閉，後果自負

	public static bool ShootOut = false;								// TRUE : 射箭入口開啟
    public static bool Announcement = true;                            // FALSE : 關閉公告功能

	public static bool Announcement_Test = false;						// FALSE : 公告測試開關

	public static bool FPSShow = false;                                 //false:關閉FPS顯示

    public static bool TestLed = false;                                 //false:關閉LED的push封包顯示

    public static bool TestLedInOIScene = false;                            //false:關閉水號OI顯示

    public static bool TestBleLossCount = false;                            //false:關閉丟失藍芽Log

    /// <summary>
    /// When true, a guest disconnect is counted as if a member was playing.
    /// </summary>
    public static bool guestBusinessLoss = false;                           //true:當非會員斷線時，視為是由會員遊玩。

	/// <summary>
	/// Cuts win rounds to one and the round count to one.
	/// </summary>
	public static bool FastGame = false;			                            //開啟後遊戲輸贏的圈數縮為一權，回合數為1輪

	public static bool FastMode = false;			                            //快速判斷提示輸贏

	/// <summary>
	/// Runs the update as soon as the game is left.
	/// </summary>
	public static bool ForceUpdate = false;			                            //離開遊戲中即執行更新

}
