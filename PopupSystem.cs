/*
 * Drives one persistent overlay built from named children found in Awake: a black mask that blocks
 * input, a loading indicator, a timed hint message and two yes/no dialogs. All methods work on
 * static references, so Awake must run before any of them is called. The yes/no classes' Init
 * methods read the Image fields PopupSystem sets just before calling them. A hint closes either by
 * a click on the mask's Button or by an 8-second coroutine. ClearPopup resets all of it: it strips
 * button listeners, snaps every animator to the end of "End" and bumps a counter that cancels
 * pending hint timeouts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PopupSystem : MonoBehaviour
{
    private static GameObject PopupManager;
    private static RawImage BLACKMASK;
    private static Image LOADING;
    public static Text HINTMESSAGE;
    public static Image YESNOMESSAGE;
    public static Text YESNOMESSAGETEXT;
    private static GameObject LASTPOPUP;
    private static Animator[] animators;
    private static Button[] buttons;
    public static Image YESNOMESSAGEONLINE;
    /// <summary>
    /// Set true by every hint and yes/no display and set false only by ClearPopup, so it stays true
    /// after a hint closes by mask click or timeout.
    /// </summary>
    private static bool m_isShow;

    private static PopupSystem m_instance = null;
    /// <summary>
    /// Generation counter: each increment makes any WaitHideHint coroutine already waiting ignore
    /// its timeout.
    /// </summary>
    private int m_hintcounter = 0;

    private void Awake()
    {
        PopupManager = this.gameObject;
        DontDestroyOnLoad(PopupManager);
        HINTMESSAGE = transform.Find("HintMessage").GetComponent<Text>();
        BLACKMASK = transform.Find("BlackMask").GetComponent<RawImage>();
        LOADING = transform.Find("Loading").GetComponent<Image>();
        YESNOMESSAGE = transform.Find("YesNoMessage").GetComponent<Image>();
        YESNOMESSAGETEXT = YESNOMESSAGE.transform.Find("Text").GetComponent<Text>();

        // Collected once here; objects parented later, such as the login effect, are not in these
        // arrays, so ClearPopup never touches them.
        animators = PopupManager.GetComponentsInChildren<Animator>();
        buttons = PopupManager.GetComponentsInChildren<Button>();

        YesNoMessage.Init();

        YESNOMESSAGEONLINE = transform.Find("YesNoMessageOnline").GetComponent<Image>();
        YesNoMessageOnline.Init();

        // Needs animators and buttons assigned first. m_instance is still null here, so this call
        // does not bump the counter.
        ClearPopup();

        m_instance = this;
    }

    public static void BlackMaskEnable()
    {
        BLACKMASK.enabled = true;

    }

    public static void BlackMaskDisable()
    {
        BLACKMASK.enabled = false;
    }

    public static void LoadingEnable()
    {
        // Bumping the counter stops a pending hint timeout from disabling the mask while loading
        // is shown.
        if (m_instance != null) m_instance.m_hintcounter++;
        LOADING.gameObject.SetActive(true);
        // Making the mask non-interactable stops a click from firing the hint-close listeners
        // during loading.
        BLACKMASK.GetComponent<Button>().interactable = false;
        BlackMaskEnable();
    }

    public static void LoadingDisable()
    {
        LOADING.gameObject.SetActive(false);
        BLACKMASK.GetComponent<Button>().interactable = true;
        BlackMaskDisable();
    }

    /// <summary>
    /// Checks activeSelf, so it reports true even if a parent object is inactive.
    /// </summary>
    public static bool isLoading()
    {
        bool result = false;
        if (LOADING.gameObject.activeSelf)
        {
            result = true;
        }
        return result;
    }

    public static void DisplayHintMessage(string whatText, UnityEngine.Events.UnityAction clickedEvent = null)
    {
        // A font size of 45 is the default for hints.
        DisplayHintMessage(whatText, clickedEvent, 45);
    }

    public static void DisplayLoginEffect()
    {
        GameObject login_effect = Instantiate(Resources.Load("Prefabs/LoginEffect") as GameObject);
        // Passing false keeps the prefab's local layout under the popup root. Each call makes a
        // new instance and nothing here destroys it.
        login_effect.transform.SetParent(m_instance.transform, false);
        login_effect.SetActive(true);
    }

    private void setHintTimeout()
    {
        m_hintcounter++;
        StartCoroutine(WaitHideHint());
    }

    /// <summary>
    /// Example: a hint raises the counter to 4, and this coroutine captures 4. A second hint within
    /// 8 seconds raises it to 5 through ClearPopup, then to 6 through setHintTimeout. When the
    /// first coroutine wakes it sees 4 ≠ 6 and does nothing, and only the second one closes the
    /// hint.
    /// </summary>
    private IEnumerator WaitHideHint()
    {
        int tcounter = m_hintcounter;
        yield return new WaitForSeconds(8.0f);
        if (tcounter == m_hintcounter)
        {
            BlackMaskDisable();
            HINTMESSAGE.GetComponent<Animator>().Play("End");
            BLACKMASK.GetComponent<Button>().onClick.RemoveAllListeners();
        }
        yield break;
    }

    public static void DisplayHintMessage(string whatText, UnityEngine.Events.UnityAction clickedEvent, int fontSize)
    {
        // Clears the previous popup's listeners first, so a mask click only runs this hint's
        // handlers.
        ClearPopup();

        BlackMaskEnable();
        LASTPOPUP = HINTMESSAGE.gameObject;
        HINTMESSAGE.GetComponent<Animator>().Play("Start");
        BLACKMASK.GetComponent<Button>().onClick.AddListener(delegate { BlackMaskDisable(); HINTMESSAGE.GetComponent<Animator>().Play("End"); BLACKMASK.GetComponent<Button>().onClick.RemoveAllListeners(); });
        // The caller's handler is registered after the close handler on the same mask click.
        if (clickedEvent != null) BLACKMASK.GetComponent<Button>().onClick.AddListener(clickedEvent);
        HINTMESSAGE.text = whatText;
        HINTMESSAGE.fontSize = fontSize;

        m_isShow = true;

        m_instance.setHintTimeout();
    }

    /// <summary>
    /// Same as DisplayHintMessage but without ClearPopup, so other visible popups and earlier mask
    /// listeners stay and the new listeners are added to them.
    /// </summary>
    public static void DisplayHintMessage_DontCleat(string whatText, UnityEngine.Events.UnityAction clickedEvent, int fontSize)
    {

        BlackMaskEnable();
        LASTPOPUP = HINTMESSAGE.gameObject;
        HINTMESSAGE.GetComponent<Animator>().Play("Start");
        BLACKMASK.GetComponent<Button>().onClick.AddListener(delegate { BlackMaskDisable(); HINTMESSAGE.GetComponent<Animator>().Play("End"); BLACKMASK.GetComponent<Button>().onClick.RemoveAllListeners(); });
        if (clickedEvent != null) BLACKMASK.GetComponent<Button>().onClick.AddListener(clickedEvent);
        HINTMESSAGE.text = whatText;
        HINTMESSAGE.fontSize = fontSize;

        m_isShow = true;

        m_instance.setHintTimeout();
    }

    /// <summary>
    /// Closes the hint without clearing mask listeners, and unsubscribes itself from Message.Enter.
    /// </summary>
    public static void HitMessageCloseFoeKeyBoard()
    {
        BlackMaskDisable();
        HINTMESSAGE.GetComponent<Animator>().Play("End");
        Message.Enter -= HitMessageCloseFoeKeyBoard;
    }

    public static void DisplayYesNoMessage(string whatText, UnityEngine.Events.UnityAction yes, UnityEngine.Events.UnityAction no = null)
    {
        // Button labels default to "Yes" and "No".
        DisplayYesNoMessage(whatText, yes, no, "Yes", "No");
    }

    public static void DisplayYesNoMessage(string whatText, UnityEngine.Events.UnityAction yes, UnityEngine.Events.UnityAction no, string yesString, string noString)
    {
        ClearPopup();
        BlackMaskEnable();
        LASTPOPUP = YESNOMESSAGE.gameObject;
        // Added before the caller's handlers, so the dialog is hidden and its listeners cleared
        // first; the yes/no callbacks still run on that click and may open another dialog.
        YesNoMessage.AddEvent(BtnClicked, BtnClicked);
        YesNoMessage.AddEvent(yes, no);
        YesNoMessage.SetText(whatText, yesString, noString);
        YesNoMessage.Enable();

        m_isShow = true;
    }

    /// <summary>
    /// Closes the yes/no dialog and clears its listeners without running the caller's yes/no
    /// callbacks.
    /// </summary>
    public static void BtnClickedForKeyBoard()
    {
        BtnClicked();
    }

    private static void BtnClicked()
    {
        BlackMaskDisable();
        YesNoMessage.Disable();
        YesNoMessage.ClearEvents();
    }

    public static void ClearPopup()
    {
        // The null check covers the ClearPopup call made from Awake before m_instance is assigned.
        if (m_instance != null) m_instance.m_hintcounter++;
        BlackMaskDisable();
        LoadingDisable();
        foreach (var button in buttons)
        {
            button.onClick.RemoveAllListeners();
        }
        foreach (var animator in animators)
        {
            // Normalized time 1 jumps straight to the last frame of "End", so popups vanish
            // without playing the closing animation.
            animator.Play("End", 0, 1f);
        }
        m_isShow = false;
    }

    public static void ChangeHintMessage(string whatText)
    {
        HINTMESSAGE.text = whatText;
    }

    public static bool IsHintMessageShowing()
    {
        return m_isShow;
    }

    /// <summary>
    /// Static and never reset here, so its value lasts across scene loads.
    /// </summary>
    public static bool StartOpenAnnouncement = true;
}

/// <summary>
/// Thin static wrapper over the yes/no dialog. Init must run after PopupSystem.YESNOMESSAGE is
/// assigned, and its children are found by the names "BtnYes", "BtnNo" and "Text".
/// </summary>
public static class YesNoMessage
{
    private static Image background;
    private static Animator animator;
    private static Button btnYes;
    private static Button btnNo;
    private static Text text;
    private static Text textYes;
    private static Text textNo;

    public static void Init()
    {
        background = PopupSystem.YESNOMESSAGE;
        animator = background.GetComponent<Animator>();
        btnYes = background.transform.Find("BtnYes").GetComponent<Button>();
        btnNo = background.transform.Find("BtnNo").GetComponent<Button>();
        textYes = btnYes.GetComponentInChildren<Text>();
        textNo = btnNo.GetComponentInChildren<Text>();
        text = background.transform.Find("Text").GetComponent<Text>();
    }

    /// <summary>
    /// Null callbacks are skipped. Listeners accumulate until ClearEvents or ClearPopup removes
    /// them.
    /// </summary>
    public static void AddEvent(UnityEngine.Events.UnityAction yes, UnityEngine.Events.UnityAction no)
    {
        if (yes != null) btnYes.onClick.AddListener(yes);
        if (no != null) btnNo.onClick.AddListener(no);
    }

    /// <summary>
    /// Uses the same default labels as DisplayYesNoMessage.
    /// </summary>
    public static void SetText(string word)
    {
        SetText(word, "Yes", "No");
    }

    public static void SetText(string word, string yes, string no)
    {
        text.text = word;
        textYes.text = yes;
        textNo.text = no;
    }

    public static void ClearEvents()
    {
        btnYes.onClick.RemoveAllListeners();
        btnNo.onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Only plays the animator state. Visibility depends on the "Start" and "End" animations, not
    /// on SetActive.
    /// </summary>
    public static void Enable()
    {
        animator.Play("Start");
    }

    public static void Disable()
    {
        animator.Play("End");
    }

}

/// <summary>
/// Same pattern as YesNoMessage, plus a player name, a text field and a sprite. PopupSystem only
/// initializes it, so callers must enable it and manage its events and mask themselves.
/// </summary>
public static class YesNoMessageOnline
{
    private static Image background;
    private static Image isSteelBoard;
    private static Animator animator;
    private static Button btnYes;
    private static Button btnNo;
    private static Text playerNameText;
    private static Text text;
    private static Text textYes;
    private static Text textNo;
    private static Text isHomeDarts;

    public static void Init()
    {
        background = PopupSystem.YESNOMESSAGEONLINE;
        animator = background.GetComponent<Animator>();
        btnYes = background.transform.Find("BtnYes").GetComponent<Button>();
        btnNo = background.transform.Find("BtnNo").GetComponent<Button>();
        textYes = btnYes.GetComponentInChildren<Text>();
        textNo = btnNo.GetComponentInChildren<Text>();
        text = background.transform.Find("Text").GetComponent<Text>();
        playerNameText = background.transform.Find("Name").GetComponent<Text>();
        isHomeDarts = background.transform.Find("isHomeDarts").GetComponent<Text>();
        isSteelBoard = background.transform.Find("isSteelBoard").GetComponent<Image>();
    }

    public static void AddEvent(UnityEngine.Events.UnityAction yes, UnityEngine.Events.UnityAction no)
    {
        if (yes != null) btnYes.onClick.AddListener(yes);
        if (no != null) btnNo.onClick.AddListener(no);
    }

    /// <summary>
    /// Writes the given string unchanged into the "isHomeDarts" text field.
    /// </summary>
    public static void isHomeDart(string HomeDart)
    {
        isHomeDarts.text = HomeDart;
    }
    public static void SteelBoard(string isSteelBoardImage)
    {
        // The name is appended to a fixed Resources path. If no sprite exists there,
        // Resources.Load returns null and the image is left with no sprite.
        isSteelBoard.sprite = Resources.Load("Texture/NewMenu2D/Online_ui/3 Page/" + isSteelBoardImage, typeof(Sprite)) as Sprite;
    }

    public static void SetText(string playerName, string word)
    {
        SetText(playerName, word, "Yes", "No");
    }

    /// <summary>
    /// Sets all four texts at once, including the button labels.
    /// </summary>
    public static void SetText(string playerName, string word, string yes, string no)
    {
        playerNameText.text = playerName;
        text.text = word;
        textYes.text = yes;
        textNo.text = no;
    }

    public static void ClearEvents()
    {
        btnYes.onClick.RemoveAllListeners();
        btnNo.onClick.RemoveAllListeners();
    }

    public static void Enable()
    {
        animator.Play("Start");
    }

    /// <summary>
    /// Like Enable, this only plays "End" and does not clear listeners; ClearEvents must be called
    /// separately.
    /// </summary>
    public static void Disable()
    {
        animator.Play("End");
    }

}
