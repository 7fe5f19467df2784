using UnityEngine;

/// <summary>
/// 板面遊戲模式燈光類別
/// </summary>
public enum Efftype
{
    /// <summary>
    /// 沒指定特效類型
    /// </summary>
    Eff_Null = -1,
    /// <summary>
    /// 命中_
    /// </summary>
    Eff_hit = 1024,
    /// <summary>
    /// 循圈_
    /// </summary>
    Eff_round,
    /// <summary>
    /// 缺口從中間往外擴散_
    /// </summary>
    Eff_boardin,
    /// <summary>
    /// 缺口從外往內擴散_
    /// </summary>
    Eff_boardout,
    /// <summary>
    /// 漸亮_
    /// </summary>
    Eff_lightup,
    /// <summary>
    /// 漸暗_
    /// </summary>
    Eff_lightdown,
    /// <summary>
    /// 設定指定色_
    /// </summary>
    Eff_setcolor,
    /// <summary>
    /// 漸亮至最亮後轉漸暗停止_
    /// </summary>
    Eff_breath,
    /// <summary>
    /// 整圈內圈或外圈慢速旋轉_
    /// </summary>
    Eff_boardround,
    /// <summary>
    /// 各扇形區拆分慢速旋轉_
    /// </summary>
    Eff_sector,
    /// <summary>
    /// 十字方式從外往內閃爍_
    /// </summary>
    Eff_boardcross,
    /// <summary>
    /// 多路十字閃_
    /// </summary>
    Eff_multicross,
    /// <summary>
    /// 中左右三塊閃爍3次_
    /// </summary>
    Eff_rainbow,
    /// <summary>
    /// 上下左右4塊區域閃爍3次_
    /// </summary>
    Eff_singlecross,
    /// <summary>
    /// 由內往外旋轉擴散_
    /// </summary>
    Eff_spreadout,
    /// <summary>
    /// 扇形圖案兩秒，漸亮兩秒_
    /// </summary>
    Eff_fan,
    /// <summary>
    /// 星星圖案兩秒，漸亮兩秒_
    /// </summary>
    Eff_star,
    /// <summary>
    /// 隨機點亮 亮灭1秒_
    /// </summary>
    Eff_firework,
    /// <summary>
    /// 時鐘漸亮_
    /// </summary>
    Eff_clock,
    /// <summary>
    /// 蛇的軌跡(遊戲決勝局用)_
    /// </summary>
    Eff_snake,
    /// <summary>
    /// 內板環轉一周熄滅(遊戲決勝局用)_
    /// </summary>
    Eff_Breath,
    /// <summary>
    /// 外板環轉一周熄滅(遊戲決勝局用)_
    /// </summary>
    Eff_gearwheel,
    /// <summary>
    /// 分數區塊橫向閃三次(遊戲決勝局用)
    /// </summary>
    Eff_spreadrainbow,

    /// <summary>
    /// 版面外圍閃爍(遊戲決勝局用)
    /// </summary>
    Eff_outflag,
}
