using UnityEngine;

/// <summary>
/// 狀態：沒事站在那 / 攻擊狀態
/// (取用角色動畫狀態時注意，需要需要使用此類別的方式取用，名稱會跟隨型態呈現可能需要轉型)
/// </summary>
public enum Boxing_CharacterAnimatorStatus
{
    /// <summary>
    /// The character's animation states; cast as the summary says.
    /// </summary>
    Stop,
    Ready,
    Hit,
    BeingHit
}
