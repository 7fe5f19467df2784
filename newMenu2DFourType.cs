/// <summary>
/// 網路配對四都級別
/// </summary>
public enum newMenu2DFourType
{
    /// <summary>
    /// The levels in rising order from C to SS, with values 0 to 4.
    /// </summary>
    _Level_C,
    _Level_B,
    _Level_A,
    _Level_S,
    _Level_SS
}
