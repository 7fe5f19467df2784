using UnityEngine;
/// <summary>
/// 每日排行榜類別
/// </summary>
public enum DailyRankingsType
{
    /// <summary>
    /// 免安打
    /// </summary>
    hatTrick,
    /// <summary>
    /// 三飛鏢課金額
    /// </summary>
    Three_InThe_Black,
    /// <summary>
    /// 三飛鏢撞板數
    /// </summary>
    Three_InThe_Bed,
    /// <summary>
    /// 白馬的墜落
    /// </summary>
    WhitHorse,
    /// <summary>
    /// 一局內投中80分的次數
    /// </summary>
    Ton80,
    /// <summary>
    /// 總分數
    /// </summary>
    CountUp,
    /// <summary>
    /// 甜甜圈累積數量
    /// </summary>
    Sniper
}
