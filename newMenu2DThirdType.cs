/// <summary>
/// 本地模式三都類別
/// </summary>
public enum newMenu2DThirdType
{
    /// <summary>
    /// Values count from 0 in declaration order, so _1P is 0 and _VSRobot is 7.
    /// </summary>
    _1P,
    _2P,
    _3P,
    _4P,
    _Rankings,
    _2v2,
    _Freeze_2v2,
    _VSRobot,
}
