using UnityEngine;

/// <summary>
/// U3D及Flash播放系統之exe操作用
/// </summary>
public interface CustomEventRecver
{
    /// <summary>
    /// exe操作端向導向U3D
    /// </summary>
    /// <param name="type">類別編號</param>
    /// <param name="param">傳遞參數</param>
    void OnCustomEvent(int type, string[] param);
}
