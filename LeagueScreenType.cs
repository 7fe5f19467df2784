using UnityEngine;
/// <summary>
/// 賽事系統畫面類型
/// </summary>
public enum LeagueScreenType
{
    /// <summary>
    /// The league screens, with values 0 to 3 in declared order.
    /// </summary>
    Main,
    TossCoin,
    GameEnd,
    Surrender
}
