using UnityEngine;
using UnityEngine.UI;
using I2.Loc.SimpleJSON;

/// <summary>
/// 更新進度
/// </summary>
public class UpdateProgress : MonoBehaviour
{
    /// <summary>
    /// 是否獲取到Json
    /// </summary>
    private bool isGetJson;

    /// <summary>
    /// 最大尺寸(MB)
    /// </summary>
    private float maxSize;

    /// <summary>
    /// 進度文字
    /// </summary>
    [SerializeField] private Text progressText;

    /// <summary>
    /// 顯示時間
    /// </summary>
    private float showTime;
    #region --- 生命週期 ---
    /// <summary>
    /// 一開始
    /// </summary>
    private void Start()
    {
    }

    /// <summary>
    /// 每幀更新
    /// </summary>
    private void Update()
    {
    }
    #endregion
    #region --- 方法 ---
    /// <summary>
    /// IE 取得Json
    /// </summary>
    /// <returns>The get json</returns>
    private System.Collections.IEnumerator IE_GetJson()
    {
        while (isGetJson == false)
        {
            WWW _www = new WWW("http://" + (System.Environment.GetEnvironmentVariable("DARTS_SERVER") ?? "ftp.downloads.example") + "/download/game-u3d.tar.gz.php");
            // The coroutine resumes here once the request has finished.
            yield return _www;
            print("更新進度 回傳：" + _www.text);
            // Only an empty error counts as success; the body is parsed without further checks.
            if (string.IsNullOrEmpty(_www.error))
            {
                var _json = JSON.Parse(_www.text);
                maxSize = _json["size"].AsFloat;
                isGetJson = true;
            }
            // This wait runs after a success as well, so the coroutine ends 300 seconds after the
            // size is read; after a failure the request repeats every 300 seconds.
            yield return new WaitForSeconds(300);
        }
    }
    #endregion
}
