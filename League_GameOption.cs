/*
 * Selectable option entry: Select shows the selected background and tints the description in the
 * highlight color (255, 214, 0), and UnSelect restores the plain background and white text.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 遊戲選項
/// </summary>
public class League_GameOption : MonoBehaviour
{
    [SerializeField]
    GameObject selectObj;
    [SerializeField]
    GameObject unselectObj;
    [SerializeField]
    Text descriptText;

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// 選擇
    /// </summary>
    public void Select()
    {
        selectObj.SetActive(true);
        unselectObj.SetActive(false);
        descriptText.color = new Color32(255, 214, 0, 255);

    }

    /// <summary>
    /// 取消選擇
    /// </summary>
    public void UnSelect()
    {
        selectObj.SetActive(false);
        unselectObj.SetActive(true);
        descriptText.color = Color.white;
    }
}
