/*
 * Drives the login page. Each stored player in PlayerInfoPool gets a cloned tag button laid out in
 * a row, and a TagData entry in tagDataGroup holds that button with the player's nickname,
 * account, password and icon at the same index as the pool. Start builds the row and subscribes
 * ReleaseTagGroup to PlayerInfo's download event, so players added later get tags appended.
 * Selecting a tag passes its index to PlayerInfo for display and switches the main button to
 * logout. Logging out destroys the selected tag and removes the same index from the pool and from
 * the saved LoginData, which keeps the three lists aligned.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>PageLogin</summary>
public class PageLogin : PageBase
{
    /// <summary>
    /// Set to true on every press of the login/logout button and never reset in this class.
    /// </summary>
    public static bool isLoginMessage = false;
    public Image playerIcon;
    public Button btnLogInOut;
    public Button btnGoPlayerInfo;
    public Sprite orgicon;

    public InputField account;
    public InputField password;

    public RectTransform tagModel;
    public RectTransform tagModelBG;
    public RectTransform btnAddTag;
    public RectTransform btnSignUp;

    /// <summary>
    /// One entry per tag in screen order; an entry's index is also the player index used by
    /// PlayerInfoPool and the saved LoginData.
    /// </summary>
    private List<TagData> tagDataGroup = new List<TagData>();
    /// <summary>
    /// Index into tagDataGroup of the tag last chosen by SelectTag; logout destroys this tag.
    /// </summary>
    private int lastSelectTag;
    /// <summary>
    /// Horizontal spacing between neighbouring tags, taken from tagModelBG's width in Start.
    /// </summary>
    private float textureWidth;
    /// <summary>
    /// Starting position of the add-tag button, restored when the last tag is destroyed.
    /// </summary>
    private Vector3 originPosition;

    private string registerUrl = "http://signup.example/signUp.html";

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        // ReleaseTagGroup runs again each time PlayerInfo reports a finished download, so newly
        // pooled players get tags.
        UIManager.UI_MANAGER.GetComponent<PlayerInfo>().OnDownLoadSuccess += ReleaseTagGroup;
        textureWidth = tagModelBG.rect.width;
        originPosition = btnAddTag.localPosition;
        ReleaseTagGroup();
        SwitchInputState(PlayerInfoPool.playerAmount < 4);

        // 開啟LOGIN網頁一進來 即點選存在的Tag功能
        if (tagDataGroup.Count > 0)
        {
            // Each AddTag call selects its own tag, so after the build the last tag is selected;
            // this moves the selection back to the first.
            SelectTag(tagDataGroup[0].button);
        }
    }

    /// <summary>
    /// Called with playerAmount &lt; 4 everywhere in this class, so the inputs and the add button
    /// are usable only while fewer than four players are stored.
    /// </summary>
    private void SwitchInputState(bool on)
    {
        account.interactable = on;
        password.interactable = on;
        btnAddTag.gameObject.SetActive(on);
    }

    private void ReleaseTagGroup()
    {
        // Only players beyond the existing tags are added, so repeated calls do not duplicate
        // tags.
        if (tagDataGroup.Count < PlayerInfoPool.playerAmount)
        {
            Vector3 position = tagModel.transform.localPosition;
            try 
            {
                // With no tags the index is -1 and the list throws. The catch then starts one
                // width left of tagModel, so the first tag lands exactly on tagModel's position.
                position = tagDataGroup[tagDataGroup.Count - 1].button.transform.localPosition;
            }
            catch
            {
                position.x -= textureWidth;
            }
            


            // Example: tagModel at x = 0, width 100, two new players. The tags go to x = 0 and x =
            // 100, and the add button ends at x = 150, half a width past the last tag.
            for (int i = tagDataGroup.Count; i < PlayerInfoPool.playerAmount; i++)
            {
                position.x += textureWidth;
                btnAddTag.localPosition = new Vector3(position.x + textureWidth / 2, position.y);
                AddTag(i, position);
            }
        }
    }

    private void AddTag(int whichPlayer, Vector3 localPosition)
    {
        // 原本static 改成動態增加Tag
        // static tag 數量為預設 Page Login開啟時 tag load 預設保存下來的玩家數量
        RectTransform btnTag = Instantiate(tagModel, Vector3.zero, Quaternion.identity) as RectTransform;    
        // The clone takes tagModel's parent, scale and size so it matches the template, and it is
        // labelled with the player's nickname.
        Button btnTagScript = btnTag.GetComponent<Button>();
        btnTag.SetParent(tagModel.parent);
        btnTag.localScale = tagModel.localScale;
        btnTag.sizeDelta = tagModel.sizeDelta;
        btnTag.localPosition = localPosition;
        btnTag.name = "BtnTag";
        btnTag.GetComponent<Text>().text = PlayerInfoPool.GetInfo(whichPlayer, "nickname");
        btnTag.GetComponent<Button>().interactable = true;

        // Account, password and icon are read from the pool arrays at the same index, so
        // whichPlayer must be below the lengths of those arrays.
        TagData data = new TagData
        {
            button = btnTagScript,
            nickName = PlayerInfoPool.GetInfo(whichPlayer, "nickname"),
            account = PlayerInfoPool.loginedAccounts[whichPlayer],
            password = PlayerInfoPool.loginedPasswords[whichPlayer],
            icon = PlayerInfoPool.logoSprites[whichPlayer]
        };
        data.button.gameObject.SetActive(true);
        tagDataGroup.Add(data);
        SwitchInputState(PlayerInfoPool.playerAmount < 4);
        // Every newly added tag becomes the current one, which also locks the inputs.
        SelectTag(data.button);
    }

    /// <summary>
    /// An index past the end of tagDataGroup is ignored instead of throwing.
    /// </summary>
    public void setTagPlayerName(int index, string name)
    {
        // 讓修改TAG上的暱稱
        if (tagDataGroup.Count > index)
        {
            tagDataGroup[index].button.transform.GetComponent<Text>().text = name;
        }
    }

    private void DestroyTag(int index)
    {
        // Tags to the right of the removed one move left by one width first, while their indices
        // still match the list before removal.
        for (int i = index + 1; tagDataGroup.Count > i; i++)
        {
            Vector3 nowPos = tagDataGroup[i].button.transform.localPosition;
            tagDataGroup[i].button.transform.localPosition = new Vector3(nowPos.x - textureWidth, nowPos.y, nowPos.z);
        }
        Destroy(tagDataGroup[index].button.gameObject);
        tagDataGroup.Remove(tagDataGroup[index]);

        if (tagDataGroup.Count > 0)
        {
            Vector3 lastPos = tagDataGroup[tagDataGroup.Count - 1].button.transform.localPosition;
            btnAddTag.localPosition = new Vector3(lastPos.x + textureWidth / 2, lastPos.y);
        }
        else
        {
            btnAddTag.localPosition = originPosition;
        }
        // The pool and the saved LoginData drop the same index so they keep matching tagDataGroup.
        // A missing save is replaced by a new LoginData before the removal.
        PlayerInfoPool.RemoveInfo(index);
        DataSaver dataSaver = new DataSaver("LoginData");
        LoginData loginData = dataSaver.Load() as LoginData;
        if (loginData == null)
        {
            loginData = new LoginData();
        }
        loginData.Remove(index);
        dataSaver.Save(loginData);
    }

    private void SelectTag(Button selectTag)
    {
        foreach (var tag in tagDataGroup)
        {
            // A tag is shown as selected by making it non-interactable; every other tag becomes
            // clickable again.
            tag.button.interactable = tag.button != selectTag;
            if (tag.button == selectTag)
            {
                lastSelectTag = tagDataGroup.IndexOf(tag);
                // PlayerInfo receives the tag's list index, which is also its pool index.
                UIManager.UI_MANAGER.GetComponent<PlayerInfo>().SetDisplayData(lastSelectTag);
                account.interactable = false;
                password.interactable = false;
                btnLogInOut.GetComponent<Localize>().SetTerm("Login_BtnLogout", null);
            }
        }
    }

    private void DisplayData(int witchData)
    {
    }

    /// <summary>
    /// Resets the page to an empty login form: fields cleared and editable, player-info button
    /// disabled, icon removed and no tag selected.
    /// </summary>
    private void ClearDisplayData()
    {
        account.text = string.Empty;
        password.text = string.Empty;
        account.interactable = true;
        password.interactable = true;
        UIManager.ButtonDisable(btnGoPlayerInfo);
        playerIcon.sprite = null;
        foreach (var tag in tagDataGroup)
        {
            tag.button.interactable = true;
        }
    }

    private void BtnLogInOut(Button who)
    {
        isLoginMessage = true;
        // The button's current localization term decides the action. Login_BtnLogin fetches the
        // player from the server; any other term logs out the selected player.
        if (who.GetComponent<Localize>().Term == "Login_BtnLogin")
        {
            // 如果玩家有帳號 直接從server 端拿玩家資訊 json string 格式
            UIManager.UI_MANAGER.GetComponent<PlayerInfo>().GetPlayerData();
        }
        else
        {
            // Logout order: reset the button to login, clear the form, restore the default icon,
            // then destroy the selected tag and re-check the four-player limit.
            btnLogInOut.GetComponent<Localize>().SetTerm("Login_BtnLogin", null);
            ClearDisplayData();
            playerIcon.sprite = orgicon;

            //從LOGIN刪掉玩家帳號時 拔掉相對應的TAG
            DestroyTag(lastSelectTag);
            SwitchInputState(PlayerInfoPool.playerAmount < 4);
        }
    }

    private void BtnGoPlayerInfo()
    {
        UIManager.UI_MANAGER.PLAYERINFO.SetPicChangeBtnStu(true);
        UIManager.UI_MANAGER.ChangePage(UIManager.UI_MANAGER.PLAYERINFO);
    }

    private void BtnSignUp()
    {
        // 開啟註冊頁面
        Application.OpenURL(this.registerUrl);
    }

    private void BtnReturn()
    {
        UIManager.UI_MANAGER.ChangePage(UIManager.UI_MANAGER.MENU);
    }

    /// <summary>
    /// Only prepares a blank login form and the login label; tags themselves are created by
    /// ReleaseTagGroup.
    /// </summary>
    private void BtnAddTag(Button sender)
    {
        ClearDisplayData();
        playerIcon.sprite = orgicon;
        btnLogInOut.GetComponent<Localize>().SetTerm("Login_BtnLogin", null);
    }

    private void BtnTag(Button sender)
    {
        SelectTag(sender);
    }
}

/// <summary>TagData</summary>
public class TagData
{
    public Button button { set; get; }
    public string nickName { set; get; }
    public string account { set; get; }
    public string password { set; get; }
    public Sprite icon { set; get; }
}
