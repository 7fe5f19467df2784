using UnityEngine;
/// <summary>
/// 設定系統本次設定內容
/// </summary>
public enum NowPage
{
    /// <summary>
    /// 目前沒開啟任何一個頁面
    /// </summary>
    Null,
	/// <summary>
	/// 設定頁面
	/// </summary>
	Setting,
	/// <summary>
	/// 關於我們
	/// </summary>
	AboutUS,
	/// <summary>
	/// 意見回饋
	/// </summary>
	FeedBack,
	/// <summary>
	/// 技術支援
	/// </summary>
	Assistance,
	/// <summary>
	/// 前往評分
	/// </summary>
	ToRating
}
