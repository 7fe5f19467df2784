/*
 * Runs a tabbed menu. Each button handler plays a click sound, asks the UI manager to switch to
 * the matching page, resets the assistance panel, records the page in nowPage and restyles the tab
 * images. nowPage must be set after CloseAssistancePage, which overwrites it. FadeIn and FadeOut
 * move the CanvasGroup alpha over about one second, and FadeOut deactivates the object at the end.
 */
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class PageChange : MonoBehaviour
{
    public NowPage nowPage;

    public Sprite SelectSprite;
    public Sprite UnSelectSprite;

    [System.Serializable]
    public class PageName{
        [HideInInspector]
        public string name;
        public Image image;       
    }

    /// <summary>
    /// ChangeNameColor indexes this by (int)nowPage - 1, so entry i styles the tab whose NowPage
    /// value is i + 1. Each image needs a child named Text that carries an Outline.
    /// </summary>
    public PageName[] pageName = new PageName[5];
    public CanvasGroup canvasGroup;

    private void Awake()
    {
        // Replaces any Inspector-assigned value with the CanvasGroup on this object, which the
        // fade coroutines use.
        canvasGroup = GetComponent<CanvasGroup>();
    }


	void Start ()
    {
        
	}
	
	void Update ()
    {
		
	}

    public void BtnToAboutUs()
    {
        UIManager.SOUND_BUTTON.Play();
        // Tapping the current tab again only plays the sound.
        if (nowPage == NowPage.AboutUS) return;
        UIManager.UI_MANAGER.ChangePage(UIManager.UI_MANAGER.ABOUTUS);
        CloseAssistancePage();
        nowPage = NowPage.AboutUS;
        ChangeNameColor();
    }
    public void BtnToRating()
    {
        UIManager.SOUND_BUTTON.Play();
        // There is no early return here, so each tap reopens the store page.
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game&hl=zh_HK");
        CloseAssistancePage();
        nowPage = NowPage.ToRating;
        ChangeNameColor();
    }
    public void BtnToFeedback()
    {
        UIManager.SOUND_BUTTON.Play();
        if (nowPage == NowPage.FeedBack) return;
        // Feedback needs a member id; when it is empty or missing, a hint appears and the page
        // stays as it was.
        if (string.IsNullOrEmpty(PlayerInfoPool.GetInfo(0, "member_id", null)))
        {
            PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Assistance_PleaseLoginFirst"), MainMenuEnter.ColliderOpen);
            return;
        }

        UIManager.UI_MANAGER.ChangePage(UIManager.UI_MANAGER.FeedBack);
        // This runs before nowPage is assigned because it resets nowPage to Assistance.
        CloseAssistancePage();
        nowPage = NowPage.FeedBack;
        ChangeNameColor();
        PageFeedBack.instance.Init();

        // Turns the attachment button's image, hit-testing and label back on, found by child path.
        UIManager.UI_MANAGER.FeedBack.gameObject.transform.Find("BtnAddAttachments").GetComponent<Image>().enabled = true;
        UIManager.UI_MANAGER.FeedBack.gameObject.transform.Find("BtnAddAttachments").GetComponent<Image>().raycastTarget = true;
        UIManager.UI_MANAGER.FeedBack.gameObject.transform.Find("BtnAddAttachments/Text").GetComponent<Text>().enabled = true;
    }
    public void BtnToAssistance()
    {
        PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Assistance_NotOpen"), MainMenuEnter.ColliderOpen);
    }
    public void BtnToSetting()
    {
        UIManager.SOUND_BUTTON.Play();
        if (nowPage == NowPage.Setting) return;
        UIManager.UI_MANAGER.ChangePage(UIManager.UI_MANAGER.SETTING);
        CloseAssistancePage();
        nowPage = NowPage.Setting;
        ChangeNameColor();
    }

    public void CloseAssistancePage()
    {
        UIManager.UI_MANAGER.Assistance.CloseAllDescrtionText();
        UIManager.UI_MANAGER.Assistance.CloseAllDropDown();
        UIManager.UI_MANAGER.Assistance.MenuSwitch(false);
        nowPage = NowPage.Assistance;
    }


    public void ChangeNameColor()
    {
        for (int i = 0; i < pageName.Length; i++)
        {
            RectTransform rectTrans = pageName[i].image.gameObject.GetComponent<RectTransform>();
            Text text = rectTrans.transform.Find("Text").GetComponent<Text>();
            Outline outline = text.GetComponent<Outline>();
            // Example: a nowPage with integer value 3 selects pageName[2]. A value of 0, or one
            // past the array length, leaves every tab unselected.
            if ((int)nowPage - 1 == i)
            {
                pageName[i].image.sprite = SelectSprite;
                rectTrans.localPosition = new Vector3(rectTrans.localPosition.x, 560.5f, 0);
                rectTrans.sizeDelta = new Vector2(rectTrans.sizeDelta.x, 150);
                text.color = new Color32(255, 255, 255, 255);
                outline.enabled = true;
            }
            else
            {
                pageName[i].image.sprite = UnSelectSprite;
                rectTrans.localPosition = new Vector3(rectTrans.localPosition.x, 560.5f, 0);
                rectTrans.sizeDelta = new Vector2(rectTrans.sizeDelta.x, 103);
                text.color = new Color32(164, 216, 212, 255);
                outline.enabled = false;
            }
        }
    }

    public void FadeIn()
    {
        StartCoroutine(IEFadeIn());
    }

    private IEnumerator IEFadeIn()
    {
        float _time = 0.0f;
        // Alpha tracks elapsed seconds, so the fade takes about one second whatever the frame
        // rate. The last value may fall short of 1, hence the final assignment.
        while (_time < 1.0f)
        {
            canvasGroup.alpha = _time;
            _time += Time.deltaTime;
            yield return null;
        }
        canvasGroup.alpha = 1.0f;
        yield break;
    }

    public void FadeOut()
    {
        StartCoroutine(IEFadeOut());
    }

    private IEnumerator IEFadeOut()
    {
        float _time = 1.0f;
        while (_time > 0.0f)
        {
            canvasGroup.alpha = _time;
            _time -= Time.deltaTime;
            yield return null;
        }
        canvasGroup.alpha = 0.0f;
        // Unity cannot start coroutines on an inactive object, so it must be reactivated before
        // FadeIn.
        gameObject.SetActive(false);
        yield break;
    }
}
