/*
 * Six icon states, numbered 0 to 5: four HP levels, then Hit and BeingHit.
 */
using UnityEngine;
/// <summary>
/// 角色動畫類型
/// </summary>
public enum Boxing_CharacterIconType
{
    HP_100Pencent,
    HP_75Pencent,
    HP_50Pencent,
    HP_25Pencent,
    Hit,
    BeingHit
}
