/*
 * At start, for the game types listed in IsOldUISetting, switches this button bar to an
 * alternative layout. It hides the bar's own background and logo images, swaps the sprites of
 * backBtn, ReturnBtn and redBtn, and gives them fixed sizes, positions and colour-tint
 * transitions. It then moves and scales the whole bar by game type, using the values from
 * ReplacePositionForGame. Other game types keep the layout set up in the scene.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManergerSettingBtn : MonoBehaviour
{
    public Sprite returnDartsSprite;
    public Sprite redSprite;
    public Sprite gameLeftSprite;
    void Start()
    {
        if (IsOldUISetting())
        {
            ChangeToOldUIInterface();
        }
    }
    /// <summary>
    /// 切換到舊的UI介面
    /// </summary>
    private void ChangeToOldUIInterface()
    {
        transform.GetComponent<RawImage>().enabled = false;
        transform.Find("logo").GetComponent<RawImage>().enabled = false;
        transform.Find("backBtn").GetComponent<Image>().sprite = gameLeftSprite;
        // All three buttons get the same 159x137 size on the row y = -64, ordered by x: ReturnBtn
        // at 600, redBtn at 740, backBtn at 884.
        transform.Find("backBtn").GetComponent<RectTransform>().sizeDelta = new Vector2(159, 137);
        transform.Find("backBtn").GetComponent<RectTransform>().anchoredPosition = new Vector2(884, -64);
        transform.Find("backBtn").GetComponent<Button>().transition = Selectable.Transition.ColorTint;
        transform.Find("ReturnBtn").GetComponent<Image>().sprite = returnDartsSprite;
        transform.Find("ReturnBtn").GetComponent<RectTransform>().sizeDelta = new Vector2(159, 137);
        transform.Find("ReturnBtn").GetComponent<RectTransform>().anchoredPosition = new Vector2(600, -64);
        transform.Find("ReturnBtn").GetComponent<Button>().transition = Selectable.Transition.ColorTint;
        transform.Find("redBtn").GetComponent<Image>().sprite = redSprite;
        transform.Find("redBtn").GetComponent<RectTransform>().sizeDelta = new Vector2(159, 137);
        transform.Find("redBtn").GetComponent<RectTransform>().anchoredPosition = new Vector2(740, -64);
        transform.Find("redBtn").GetComponent<Button>().transition = Selectable.Transition.ColorTint;
        // The returned array holds the position at index 0 and the scale at index 1.
        Vector3[] v3 = ReplacePositionForGame();
        transform.localPosition = v3[0];
        transform.localScale = v3[1];

    }
    /// <summary>
    /// 是否為舊的UI介面
    /// </summary>
    /// <returns></returns>
    private bool IsOldUISetting()
    {
        if (Game.Type == GameType.GameSniper || 
            Game.Type == GameType.GameSniper_Bulls || 
            Game.Type == GameType.Game501_2P || 
            Game.Type == GameType.GameSniper || 
            Game.Type == GameType.GameSniper2P)
        {
            return true;
        }
        return false;
    }
    private Vector3[] ReplacePositionForGame()
    {
        Vector3 v3 = transform.localPosition;
        Vector3 v3_Scale = transform.localScale;
        // Sniper types move to (152, 597) at scale 0.8. Any other type, such as Game501_2P, which
        // also takes this layout, goes to (-2, 536) at scale 1. The z values of both vectors are
        // kept.
        switch (Game.Type)
        {
            case GameType.GameSniper:
            case GameType.GameSniper2P:
            case GameType.GameSniper_Bulls:
                v3.x = 152.0f;
                v3.y = 597.0f;
                v3_Scale.x = v3_Scale.y = 0.8f;
                break;
            default:
                v3.x = -2.0f;
                v3.y = 536.0f;
                v3_Scale.x = v3_Scale.y = 1.0f;
                break;
        }
        return new Vector3[] {v3, v3_Scale  };
    }
}
