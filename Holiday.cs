public enum Holiday
{
    /// <summary>
    /// The values are explicit, so inserting an entry leaves the rest unchanged. A new entry takes
    /// the next free number, 19.
    /// </summary>
    NORMAL = 0, // 一般日子
    NEW_YEAR = 1, // 2014春節
    SUPER_V = 2, // 超決牛2015
    MERRY_CHRISTMAS = 3, // 2014聖誕節
    MERRY_CHRISTMAS_2017 = 4, // 2017聖誕節
    HELLOWEEN = 5, // 萬聖節
    VALENTINE = 6, //情人节
    Easter = 7, //复活节
    MotherDay = 8, //母亲节
    Tanabata = 9, //七夕
    dragon = 10, //五月節
    HELLOWEEN_Special = 11, //萬聖節特殊版
    DynamicBackground_Default = 12, // 動態桌布預設版本
    Fox = 13, // 狐狸版本
    Thanksgiving = 14, // 感恩節
    Elite = 15, // 最優精英版, 過了就消失
    Elite_Special = 16, // 最優特別版, 一點才出現
    Easter_2018 = 17, //復活節2018
    MotherDay_2018 = 18, //母亲节2018
}
