using UnityEngine;
/// <summary>
/// 對應pc鍵盤按鍵
/// </summary>
public enum KeyBoardType
{
    /// <summary>
    /// Up starts at 0 and the rest count up: Down 1, Left 2, Right 3, Ok 4.
    /// </summary>
    Up = 0,
    Down,
    Left,
    Right,
    Ok
}
