/*
 * Swaps a Text component's font to the Thai font from Resources while the current language is
 * Thai, and otherwise restores the font it had at Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using I2.Loc;

public class LanguageFontChange : MonoBehaviour {

    private Font originalFont;
    private Text text;
    private TextMesh textMesh;
    private bool isChangeScene = true;

    void Start () {
        text = GetComponent<Text>();
        textMesh = GetComponent<TextMesh>();
        if (text != null)
        {
            originalFont = text.font;
        }
        else if (textMesh != null)
        {
            originalFont = textMesh.font;
        }
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void Update () {
        // The flag starts true and is raised again on every scene load. The font is therefore
        // checked once at startup and once after each load, not every frame.
        if (isChangeScene)
        {
            isChangeScene = false;
            if (LocalizationManager.CurrentLanguage == "Thai")
            {
                if (text != null)
                {
                    text.font = Resources.Load("Font/Thai") as Font;
                }
            }
            else if (text != null)
            {
                text.font = originalFont;
            }
        }
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        isChangeScene = true;
    }
}
