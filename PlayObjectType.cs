using UnityEngine;

/// <summary>
/// 播放物類型
/// </summary>
public enum PlayObjectType
{
    /// <summary>
    /// 聲音類型
    /// </summary>
    Sound = -1,

    /// <summary>
    /// 動畫類型 | 序列圖片
    /// </summary>
    Animation = 0,

    /// <summary>
    /// 影片類型 (暫時從缺)
    /// </summary>
    Movie = 1,

    /// <summary>
    /// 物件資料 | [SerializeField]
    /// </summary>
    Serialized = 2
}
