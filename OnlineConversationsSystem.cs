/*
 * Runs the in-match quick-chat panel for online games: a list of seven localized phrases plus a
 * close entry, moved through with up, down, ok and close inputs or picked directly by index. Start
 * fits the panel to the active scene, fills in the phrase texts and hides it. Choosing a phrase
 * takes two presses: the first moves the highlight onto it, and the second sends its index through
 * Online.Conversations. After a send, sending is blocked until currentPlayer changes. Incoming
 * phrases show for three seconds, at once on a CPU's turn, otherwise on a later frame once
 * showConversations is raised.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using I2.Loc;

public class OnlineConversationsSystem : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so the static S_OpenOnlineConversationsUI can reach this component; the last
    /// instance to wake replaces any earlier one.
    /// </summary>
    public static OnlineConversationsSystem instance;
    public GameObject OnlineConversationsUI;
    public GameObject OnlineConversationsBtn;
    public GameObject ReceiveOnlineConversationsUI;

    // for other script
    public bool showConversations = false;
    /// <summary>
    /// Index of an incoming phrase waiting to be shown, or -1 for none; Update shows it only when
    /// showConversations is also raised, then resets both.
    /// </summary>
    private int showConversationsNumber = -1;
    /// <summary>
    /// Cleared after each sent phrase and set again by Update when currentPlayer changes, so each
    /// turn allows one phrase.
    /// </summary>
    bool canSendTalk = true;

    /// <summary>
    /// One highlight object per phrase, at the same index as ConversationsTextKey; after a move
    /// only one of these or BackSelect is active.
    /// </summary>
    private GameObject[] conversationsSelect;
    private GameObject BackSelect;
    /// <summary>
    /// The array length sets the number of selectable phrases, the size of the highlight array,
    /// which Conversations_N children get text, and the wrap-around in SendUp and SendDown; the
    /// index equal to Length itself stands for the close entry.
    /// </summary>
    string[] ConversationsTextKey = new string[7]
    {
        "OnlineConversations_Hello",
        "OnlineConversations_GoodDarts",
        "OnlineConversations_OneMoreGame",
        "OnlineConversations_HurryUp",
        "OnlineConversations_NiceToMeetYou",
        "OnlineConversations_Excellent",
        "OnlineConversations_SeeYouNextTime"
    };
    Text ReceiveOnlineConversationsText;

    /// <summary>
    /// True while the panel, or the hint popup raised after a send, is up; every input handler
    /// returns early while it is false.
    /// </summary>
    [HideInInspector]
    public bool isOpen = false;
    /// <summary>
    /// Highlighted entry: 0 to 6 is a phrase, and 7 (ConversationsTextKey.Length) is the close
    /// entry. It is kept across closing, so reopening resumes from the last entry.
    /// </summary>
    private int nowSelect = 0;
    /// <summary>
    /// Set together with isOpen after a send, so the next ok, left or close input dismisses the
    /// hint popup instead of acting on the list.
    /// </summary>
    [HideInInspector]
    public bool isTip = false;

    public PlayerObject[] player;
    /// <summary>
    /// Index into player; Update compares it with precurrentPlayer every frame to detect a change
    /// of turn.
    /// </summary>
    [HideInInspector]
    public int currentPlayer = 0;
    int precurrentPlayer = 0;
    Scene scene;

    private void Awake()
    {
        // The Find calls need Conversations_1 to Conversations_7 and CloseBack under
        // OnlineConversationsUI/ConversationsGroup, each with a Select child; if a path is
        // missing, Find returns null and the .gameObject access throws.
        instance = this;
        ReceiveOnlineConversationsText = ReceiveOnlineConversationsUI.transform.Find("Text").GetComponent<Text>();
        conversationsSelect = new GameObject[ConversationsTextKey.Length];
        for (int i = 0; i < ConversationsTextKey.Length; i++)
        {
            conversationsSelect[i] = transform.Find("OnlineConversationsUI/ConversationsGroup/Conversations_" + (i + 1) + "/Select").gameObject;
        }
        BackSelect = transform.Find("OnlineConversationsUI/ConversationsGroup/CloseBack/Select").gameObject;
    }
    // Use this for initialization
    void Start()
    {
        // Layout is set before the panel is hidden, so its sizes are in place the first time it
        // opens.
        AdaptiveSize();
        OnlineConversationsUI.SetActive(false);
        ReceiveOnlineConversationsUI.SetActive(false);
        SetConversationsText();
        OnlineConversationsBtn.SetActive(false);
    }
    /// <summary>
    /// SetOnlineConversationsUI_Size must run before SetBGSize, because the background size is
    /// computed from the panel's sizeDelta.
    /// </summary>
    void AdaptiveSize()
    {
        SetOnlineConversationsUI_Size();
        SetReceiveOnlineConversationsUI();
        SetBGSize();
        SetOnlineConversationsUI_Title();
        SetOnlineConversationsUI_Description();
        SetOnlineConversations_GroupScale();
    }
    void SetOnlineConversationsUI_Size()
    {
        // Each layout method branches on the active scene name; in any other scene the prefab's
        // own values stay. The old OI layout uses half of the 2100 x 1200 size.
        scene = SceneManager.GetActiveScene();
        if (scene.name == "GameManager_resource")
        {
            OnlineConversationsUI.GetComponent<RectTransform>().sizeDelta = new Vector2(2100, 1200);
        }
        else if (scene.name == "OI")
        {
            if (DevelopMenu.NewOIGame)
            {
                OnlineConversationsUI.GetComponent<RectTransform>().sizeDelta = new Vector2(2100, 1200);
            }
            else
            {
                OnlineConversationsUI.GetComponent<RectTransform>().sizeDelta = new Vector2(1050, 600);
            }
        }
        else if (scene.name == "Cricket")
        {
            OnlineConversationsUI.GetComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
        }

    }
    void SetReceiveOnlineConversationsUI()
    {
        scene = SceneManager.GetActiveScene();
        // Uses the same scene split as the panel: the received-phrase bar spans the panel width
        // and sits low on screen, at half size with font 40 in the old OI layout.
        if (scene.name == "GameManager_resource")
        {
            ReceiveOnlineConversationsUI.GetComponent<RectTransform>().sizeDelta = new Vector2(2100, 266);
            ReceiveOnlineConversationsUI.GetComponent<RectTransform>().anchoredPosition = new Vector2(-5, -408);
            ReceiveOnlineConversationsUI.transform.Find("Text").GetComponent<Text>().fontSize = 80;
        }
        else if (scene.name == "OI")
        {
            if (DevelopMenu.NewOIGame)
            {
                ReceiveOnlineConversationsUI.GetComponent<RectTransform>().sizeDelta = new Vector2(2100, 266);
                ReceiveOnlineConversationsUI.GetComponent<RectTransform>().anchoredPosition = new Vector2(-5, -408);
                ReceiveOnlineConversationsUI.transform.Find("Text").GetComponent<Text>().fontSize = 80;
            }
            else
            {
                ReceiveOnlineConversationsUI.GetComponent<RectTransform>().sizeDelta = new Vector2(1050, 133);
                ReceiveOnlineConversationsUI.GetComponent<RectTransform>().anchoredPosition = new Vector2(-5, -208);
                ReceiveOnlineConversationsUI.transform.Find("Text").GetComponent<Text>().fontSize = 40;
            }
        }
        else if (scene.name == "Cricket")
        {
            ReceiveOnlineConversationsUI.GetComponent<RectTransform>().sizeDelta = new Vector2(1920, 230);
            ReceiveOnlineConversationsUI.GetComponent<RectTransform>().anchoredPosition = new Vector2(-5, -408);
            ReceiveOnlineConversationsUI.transform.Find("Text").GetComponent<Text>().fontSize = 80;
        }
    }
    void SetBGSize()
    {
        // Keeps the background at a fixed ratio of the panel: 2100 x 1200 gives about 1780 x 1070,
        // and 1050 x 600 gives about 890 x 535.
        Vector2 bg_Size = new Vector2(OnlineConversationsUI.GetComponent<RectTransform>().sizeDelta.x * 0.8476f, OnlineConversationsUI.GetComponent<RectTransform>().sizeDelta.y * 0.8916f);
        OnlineConversationsUI.transform.Find("BG").GetComponent<RectTransform>().sizeDelta = bg_Size;
    }
    void SetOnlineConversationsUI_Title()
    {
        scene = SceneManager.GetActiveScene();
        // Title position and font follow the same split; Cricket puts it at y 404 to fit its
        // 1080-high panel.
        if (scene.name == "GameManager_resource")
        {
            OnlineConversationsUI.transform.Find("Title").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 445);
            OnlineConversationsUI.transform.Find("Title").GetComponent<Text>().fontSize = 100;
        }
        else if (scene.name == "OI")
        {
            if (DevelopMenu.NewOIGame)
            {
                OnlineConversationsUI.transform.Find("Title").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 445);
                OnlineConversationsUI.transform.Find("Title").GetComponent<Text>().fontSize = 100;
            }
            else
            {
                OnlineConversationsUI.transform.Find("Title").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 220);
                OnlineConversationsUI.transform.Find("Title").GetComponent<Text>().fontSize = 55;
            }            
        }
        else if (scene.name == "Cricket")
        {
            OnlineConversationsUI.transform.Find("Title").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 404);
            OnlineConversationsUI.transform.Find("Title").GetComponent<Text>().fontSize = 100;
        }
    }
    void SetOnlineConversationsUI_Description()
    {
        scene = SceneManager.GetActiveScene();
        // Places the description below the title, at y 210, or at y 110 with font 31 in the old OI
        // layout.
        if (scene.name == "GameManager_resource")
        {
            OnlineConversationsUI.transform.Find("Description").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 210);
            OnlineConversationsUI.transform.Find("Description").GetComponent<Text>().fontSize = 60;
        }
        else if (scene.name == "OI")
        {
            if (DevelopMenu.NewOIGame)
            {
                OnlineConversationsUI.transform.Find("Description").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 210);
                OnlineConversationsUI.transform.Find("Description").GetComponent<Text>().fontSize = 60;
            }
            else
            {
                OnlineConversationsUI.transform.Find("Description").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 110);
                OnlineConversationsUI.transform.Find("Description").GetComponent<Text>().fontSize = 31;
            }
        }
        else if (scene.name == "Cricket")
        {
            OnlineConversationsUI.transform.Find("Description").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 185);
            OnlineConversationsUI.transform.Find("Description").GetComponent<Text>().fontSize = 60;
        }
    }
    void SetOnlineConversations_GroupScale()
    {
        // Scales the phrase list instead of resizing it, so the children keep their relative
        // positions: 0.5 for the old OI panel and 0.9 for Cricket's 1920 x 1080 panel.
        scene = SceneManager.GetActiveScene();
        if (scene.name == "GameManager_resource")
        {
            OnlineConversationsUI.transform.Find("ConversationsGroup").GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        }
        else if (scene.name == "OI")
        {
            if (DevelopMenu.NewOIGame)
            {
                OnlineConversationsUI.transform.Find("ConversationsGroup").GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            }
            else
            {
                OnlineConversationsUI.transform.Find("ConversationsGroup").GetComponent<RectTransform>().localScale = new Vector3(0.5f, 0.5f, 1);
            }
        }
        else if (scene.name == "Cricket")
        {
            OnlineConversationsUI.transform.Find("ConversationsGroup").GetComponent<RectTransform>().localScale = new Vector3(0.9f, 0.9f, 1);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Deferred display of an incoming phrase on the main loop. showConversations is raised
        // from outside this class, and a raised flag with no stored index only resets.
        if (showConversations)
        {
            if (showConversationsNumber != -1)
            {
                StartCoroutine(IEReceiveOnlineConversations(showConversationsNumber));
            }
            showConversations = false;
            showConversationsNumber = -1;
        }

        // A change of turn allows sending again, so the one-phrase limit applies per turn.
        if(currentPlayer != precurrentPlayer)
        {
            canSendTalk = true;
            precurrentPlayer = currentPlayer;
        }
    }

    /// <summary>
    /// Static entry point that forwards to the instance set in Awake.
    /// </summary>
    public static void S_OpenOnlineConversationsUI()
    {
        instance.OpenOnlineConversationsUI();
    }
    public void OpenOnlineConversationsUI()
    {
        // Does nothing outside online games. Otherwise it clears every highlight, so the first
        // confirm after opening only highlights the remembered entry again.
        if (!Online.IsOnlineGame)
        {
            return;
        }
        CloseAllSelectFrame();
        Game.PlayAudio(AudioName.Common_Cursor_Moving);
        OnlineConversationsUI.SetActive(true);
        isOpen = true;
    }
    public void CloseOnlineConversationsUI()
    {
        // Only hides the panel; nowSelect and canSendTalk keep their values.
        Game.PlayAudio(AudioName.Common_BTN_Close);
        OnlineConversationsUI.SetActive(false);
        isOpen = false;
    }
    public void OnConfirm()
    {
        // Unlike SendOk, it does not check isTip, so while the hint popup is up it goes straight
        // to SendOnlineConversations.
        if (!isOpen)
        {
            return;
        }
        Game.PlayAudio(AudioName.Common_BTN_Close);
        SendOnlineConversations(nowSelect);
    }
    public void SendOnlineConversations(int p_number)
    {
        // Indices from the close entry (7) upward are ignored, so confirming while the close entry
        // is highlighted does nothing.
        if (p_number >= ConversationsTextKey.Length)
        {
            return;
        }
        // An active highlight means this entry was already chosen, so this press sends it;
        // otherwise the press only moves the highlight here. For example, with phrase 2
        // highlighted, SendOnlineConversations(4) highlights 4, and a second call with 4 sends it.
        if (conversationsSelect[p_number].activeSelf)
        {
            // Closing clears isOpen, which is then set again so the hint popup that follows is
            // dismissed through the same input handlers.
            CloseOnlineConversationsUI();
            if (canSendTalk)
            {
                // Only the index is sent; ReceiveOnlineConversations looks an index up in
                // ConversationsTextKey, so the order of the keys carries the meaning.
                Online.Conversations(p_number);
                canSendTalk = false;
                PopupSystem.DisplayHintMessage(ScriptLocalization.Get("OnlineConversations_Sended", false), null);
                isOpen = true;
                isTip = true;
            }
            else
            {
                // A second send in the same turn: nothing goes out, and a different hint is shown.
                PopupSystem.DisplayHintMessage(ScriptLocalization.Get("OnlineConversations_Fast", false), null);
                isOpen = true;
                isTip = true;
            }
        }
        else
        {
            CloseAllSelectFrame();
            conversationsSelect[p_number].SetActive(true);
            nowSelect = p_number;
        }
    }
    public void ReceiveOnlineConversations(int p_number)
    {
        // On a CPU's turn the phrase shows at once; otherwise the index is stored until
        // showConversations is raised, and a newer phrase overwrites one not yet shown.
        if (player[currentPlayer].type == PlayerType.CPU)
        {
            StartCoroutine(IEReceiveOnlineConversations(p_number));
        }
        else
        {
            showConversationsNumber = p_number;
        }
    }
    /// <summary>
    /// Shows the phrase for three seconds. Overlapping runs share the one bar, so an earlier run
    /// can hide it before a later phrase's three seconds are over.
    /// </summary>
    IEnumerator IEReceiveOnlineConversations(int p_number)
    {
        ReceiveOnlineConversationsUI.SetActive(true);
        // p_number must be 0 to 6, since ConversationsTextKey has seven entries.
        ReceiveOnlineConversationsText.text = ScriptLocalization.Get(ConversationsTextKey[p_number]);
        yield return new WaitForSeconds(3);
        ReceiveOnlineConversationsUI.SetActive(false);
    }
    void SetConversationsText()
    {
        // Fills Conversations_1 to Conversations_7 with localized text in key order.
        for (int i = 0; i < ConversationsTextKey.Length; i++)
        {
            transform.Find("OnlineConversationsUI/ConversationsGroup/Conversations_" + (i + 1) + "/Text").GetComponent<Text>().text = ScriptLocalization.Get(ConversationsTextKey[i]);
        }
        // Hides any further Conversations_N children, leaving the group's last two children out of
        // the count. With 10 children, i runs only over 7, so only Conversations_8 is hidden.
        int count = transform.Find("OnlineConversationsUI/ConversationsGroup").childCount;
        for (int i = ConversationsTextKey.Length; i < count - 2; i++)
        {
            transform.Find("OnlineConversationsUI/ConversationsGroup/Conversations_" + (i + 1)).gameObject.SetActive(false);
        }
    }

    public void SendRight()
    {
    }

    public void SendLeft()
    {
        // Same as SendClose apart from the click sound: dismisses the hint popup if it is up,
        // otherwise closes the panel.
        if (!isOpen)
        {
            return;
        }
        Game.PlayAudio(AudioName.Common_BTN_Click);
        if (isTip)
        {
            PopupSystem.ClearPopup();
            isTip = false;
            isOpen = false;
        }
        else
        {
            CloseOnlineConversationsUI();
        }
    }

    public void SendUp()
    {
        if (!isOpen)
        {
            return;
        }
        Game.PlayAudio(AudioName.Common_Cursor_Moving);
        // Moving up from the first phrase passes offset 6 to wrap to the last one; from the close
        // entry, ChangeSelectFrame sends it to the last phrase.
        if (nowSelect == 0)
        {
            ChangeSelectFrame(ConversationsTextKey.Length - 1);
        }
        else
        {
            ChangeSelectFrame(-1);
        }        
    }

    public void SendDown()
    {
        if (!isOpen)
        {
            return;
        }
        Game.PlayAudio(AudioName.Common_Cursor_Moving);
        // Moving down from the last phrase (6) passes -6 to wrap to 0; from the close entry,
        // offset 1 leads to 0.
        if (nowSelect == ConversationsTextKey.Length - 1)
        {
            ChangeSelectFrame(-(ConversationsTextKey.Length - 1));
        }
        else
        {
            ChangeSelectFrame(1);
        }   
    }

    public void SendOk()
    {
        if (!isOpen)
        {
            return;
        }
        Game.PlayAudio(AudioName.Common_BTN_Close);
        // While the hint popup is up, ok only clears it and ends input handling; otherwise it
        // confirms the highlighted entry.
        if (isTip)
        {
            PopupSystem.ClearPopup();
            isTip = false;
            isOpen = false;
        }
        else
        {
            SendOnlineConversations(nowSelect);
        }
    }

    public void SendClose()
    {
        if (!isOpen)
        {
            return;
        }
        Game.PlayAudio(AudioName.Common_BTN_Close);
        // Close clears the hint popup first if it is up; after that isOpen is false, so a second
        // close is ignored.
        if (isTip)
        {
            PopupSystem.ClearPopup();
            isTip = false;
            isOpen = false;
        }
        else
        {
            CloseOnlineConversationsUI();
        }
    }

    /// <summary>
    /// Applies a signed offset to nowSelect and lights the matching highlight. From the close entry
    /// (7), only the sign counts: negative goes to 6, anything else to 0. Any result above 7 or
    /// below 0 falls back to 7; for example, 2 + 10 becomes 7.
    /// </summary>
    void ChangeSelectFrame(int p_frameOffest)
    {
        CloseAllSelectFrame();
        if (nowSelect == ConversationsTextKey.Length)
        {
            if(p_frameOffest < 0)
            {
                nowSelect = ConversationsTextKey.Length - 1;
            }
            else
            {
                nowSelect = 0;
            }
        }
        else
        {
            nowSelect += p_frameOffest;
        }
        if (nowSelect > ConversationsTextKey.Length || nowSelect < 0)
        {
            nowSelect = ConversationsTextKey.Length;
        }
        
        if (nowSelect == ConversationsTextKey.Length)
        {
            BackSelect.SetActive(true);
        }
        else
        {
            conversationsSelect[nowSelect].SetActive(true);
        }
        
    }
    /// <summary>
    /// Turns off all seven phrase highlights and the close highlight; callers then light at most
    /// one.
    /// </summary>
    void CloseAllSelectFrame()
    {
        for (int i = 0; i < ConversationsTextKey.Length; i++)
        {
            conversationsSelect[i].SetActive(false);
        }
        BackSelect.SetActive(false);
    }
}
