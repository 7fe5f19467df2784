/*
 * Runs a shop and player-settings screen for the selected player: a three-level category menu
 * feeds a six-slot paged grid of items, and a detail panel handles buying, using and deleting
 * them. Start loads the full effect catalogue and the server time, then selects "Mall", which
 * cascades through OnSelectFirstClass, OnSelectSecondClassEvent, SetThirdClassItems and
 * OnSelectThirdClassEvent into a fetch coroutine and finally a page-fill method. Fetched JSON is
 * cached in string fields, each guarded by a reset flag; buy, use and delete handlers set those
 * flags and re-run the fetch so the grid reflects the server. Most reads poll an API call that
 * returns null until ready, every 0.05 s, for at most 100 tries.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using I2.Loc;
using MileRia.Assets.Script.Init.Network;
using SimpleJSON = I2.Loc.SimpleJSON;

public class MallSystem : MonoBehaviour
{

    #region Class

    [SerializeField]
    private Image playerIcon;
    [SerializeField]
    private Text playerName;
    [SerializeField]
    private Text VcoinText;

    /// <summary>
    /// Current path through the menu, overwritten by the selection handlers at runtime; the switch
    /// lookups and JSON filters below all read these three strings rather than taking them as
    /// arguments.
    /// </summary>
    [SerializeField]
    private string selectFirstClass;
    [SerializeField]
    private string selectSecondClass;
    [SerializeField]
    private string selectThirdClass;

    /// <summary>
    /// InitSecondItems fills this in order, three Mall entries then four PlayerSetting entries, so
    /// it needs at least seven elements; OnSelectFirstClass shows only those whose first class
    /// matches.
    /// </summary>
    [SerializeField]
    private Mall_SecondItem[] mall_SecondItems;
    /// <summary>
    /// Must hold at least as many buttons as the longest third-class list, nine, because
    /// SetThirdClassItems indexes it by list position.
    /// </summary>
    [SerializeField]
    private Mall_ThirdItem[] mall_ThirdItems;
    /// <summary>
    /// The paging code writes slots 0 to 5 and hides up to index 5, so this needs at least six
    /// items; each learns its own slot index in InitFourItems.
    /// </summary>
    [SerializeField]
    private Mall_FourItem[] mall_FourItems;
    [SerializeField]
    private Mall_PlayerChangePage playerChangePage;
    [SerializeField]
    private Mall_ItemDescription itemDescription;

    /// <summary>
    /// Shown or hidden by SetFourPageNextAndPreBtn after every page render.
    /// </summary>
    [SerializeField]
    private GameObject fourPageNextObj;
    [SerializeField]
    private GameObject fourPagePreObj;
    [SerializeField]
    private Text nowPageText;

    /// <summary>
    /// fourClassObj holds the item grid and customTextObj the text editor; the
    /// PlayerSetting_CustomText branch swaps which one is active.
    /// </summary>
    [SerializeField]
    private GameObject fourClassObj;
    [SerializeField]
    private GameObject customTextObj;
    [SerializeField]
    private InputField customInputField;

    /// <summary>
    /// Hidden and restored through localScale by CloseClass and ShowClass, which leaves the
    /// GameObjects active.
    /// </summary>
    [SerializeField]
    private Transform firstAndSceondClassObj;
    [SerializeField]
    private Transform thirdClassObj;

    /// <summary>
    /// Set in Awake, so it points at whichever MallSystem woke last.
    /// </summary>
    public static MallSystem instance;

    #endregion

    #region Private

    /// <summary>
    /// These names are both the button labels and the keys that SetThirdClassItems and the type
    /// lookups switch on; element 0 of each is the default picked when its first class is selected.
    /// </summary>
    private string[] mallItems = { "Mall_Background", "Mall_Effect", "Mall_SoundEffect" };
    private string[] playerSettingItems = { "PlayerSetting_Background", "PlayerSetting_Effect", "PlayerSetting_SoundEffect", "PlayerSetting_CustomText" };

    /// <summary>
    /// Third-class lists, one per second-class name; a list holding only "All" gives a single
    /// third-level button.
    /// </summary>
    private string[] Mall_BackgroundItems = { "StaticBackground", "DynamicBackground" };
    private string[] Mall_EffectItems = { "Bull", "DBull", "HatTrick", "HighTon", "LowTon", "ThreeInABed", "ThreeInTheBlack", "Ton80", "WhiteHorse" };
    private string[] Mall_SoundEffectItems = { "All" };
    private string[] PlayerSetting_BackgroundItems = { "All" };
    private string[] PlayerSetting_EffectItems = { "Bull", "DBull", "HatTrick", "HighTon", "LowTon", "ThreeInABed", "ThreeInTheBlack", "Ton80", "WhiteHorse" };
    private string[] PlayerSetting_SoundEffectItems = { "Single", "Double", "Triple", "Miss" };
    private string[] PlayerSetting_CustomTextItems = { "Bull", "DBull", "HatTrick", "HighTon", "LowTon", "ThreeInABed", "ThreeInTheBlack", "Ton80", "WhiteHorse" };

    /// <summary>
    /// Each reset flag marks its cached JSON as stale: true makes the next fetch call the server,
    /// and a successful fetch sets it false. This flag guards both tempFourClassJson (Mall effects
    /// and sounds) and playerSettingFxJson (player effects and sounds), and every second-class
    /// selection sets it true again.
    /// </summary>
    private bool isResetFourClassJson = true;
    private string playerSettingFxJson = string.Empty;

    /// <summary>
    /// Background list with expiry dates for the current player, fetched by token; the Mall and
    /// PlayerSetting background views both read its "list" object.
    /// </summary>
    private bool isReSetMallBackgroundJson = true;
    private string mallBackgroundJson = string.Empty;

    /// <summary>
    /// Player's current background choices and custom texts; GetItmeIsUsed_Background and
    /// SetCustomText read it.
    /// </summary>
    private bool isResetUseBackgroundJsom = true;
    private string useBackgroundJson = string.Empty;

    /// <summary>
    /// Player's personal effects with expiry dates, filled lazily by IE_ReflashFxUseJson; an empty
    /// value means it must be fetched before GetExpiryDate can use it.
    /// </summary>
    private string FxUseJson = string.Empty;
    /// <summary>
    /// Full catalogue as a JSON array, loaded once in Start; FindFxDataJson and
    /// GetItemIndexForAllFx search it by "i18n_index".
    /// </summary>
    private string allFxJson;
    /// <summary>
    /// Third-class list chosen by SetThirdClassItems; OnSelectSecondClassEvent reads element 0
    /// right after it is set.
    /// </summary>
    private string[] tempStrings;
    /// <summary>
    /// Index into the PlayerInfoPool arrays; it starts at 0, so Start works with the first player.
    /// </summary>
    private int nowSelectPlayer;
    /// <summary>
    /// Zero-based page of the item grid; every fetch resets it to 0 and the page buttons move it by
    /// one.
    /// </summary>
    private int nowfourClassPage;
    private string tempFourClassJson;
    /// <summary>
    /// Poll interval in seconds: 100 tries give about 5 s before a fetch gives up, and the 200
    /// tries in IE_ReflashFxUseJson give about 10 s.
    /// </summary>
    private float WWWWaitTime = 0.05f;

    private string selectPlayerToken;
    /// <summary>
    /// Server time string from IE_GetTime; IsBackgroundCanUse parses it to decide which backgrounds
    /// are still valid.
    /// </summary>
    private string nowDate;

    public delegate void CallBackDelegate();
    private CallBackDelegate callBackFunction;

    #endregion

    #region Awake

    /// <summary>
    /// Runs before Start, so every child button has its callback before Start selects "Mall" and
    /// drives those buttons.
    /// </summary>
    void Awake()
    {
        instance = this;
        InitSecondItems();
        InitThirdItems();
        InitFourItems();
        InitPlayerChangePage();
    }

    #endregion

    #region Start

    /// <summary>
    /// Runs as a coroutine so the two fetches finish in order before any category is shown; the
    /// page-fill code parses allFxJson and nowDate, so OnSelectFirstClass must come after both.
    /// </summary>
    IEnumerator Start()
    {
        // The request token for the selected player; every player-specific API call and form below
        // sends this value.
        selectPlayerToken = PlayerInfoPool.tokens[nowSelectPlayer].HexToASCII();
        SetPlayerData();
        playerChangePage.Hide();
        // Gives the detail panel the buy, use and delete handlers, which it calls back with the
        // item key the player acted on.
        itemDescription.Init(OnBuyItemEvent, OnUseItemEvent, OnDeleteBackgroundItemEvent);
        yield return StartCoroutine(IE_GetAllFx());
        yield return StartCoroutine(IE_GetTime());
        OnSelectFirstClass("Mall");
        if (!itemDescription.gameObject.activeSelf)
            itemDescription.gameObject.SetActive(true);
        // Started without waiting, so the coin balance may appear after the grid.
        StartCoroutine(IE_ReflashVPoint());
    }


    #endregion

    #region got time

    /// <summary>
    /// Polls the machine-status call until it returns or 100 tries pass. On no answer, nowDate
    /// stays unset. An answer whose error node reads "invalid mac" also leaves it unset.
    /// </summary>
    private IEnumerator IE_GetTime()
    {
        string _res = null;
        int _count = 0;
        while (_res == null && _count < 100)
        {
            _res = API.GetMachineStatus("CalsaTroH2_929");
            yield return new WaitForSeconds(WWWWaitTime);
            ++_count;
        }
        if (!string.IsNullOrEmpty(_res))
        {
            var tempNode = new SimpleJSON.JSONNode();
            tempNode = SimpleJSON.JSON.Parse(_res);
            // SimpleJSON's ToString on a string node returns JSON text with its quotes, so the
            // literal here includes the escaped quotes.
            if (tempNode["error"].ToString() != "\"invalid mac\"")
            {
                // Stored unparsed; IsBackgroundCanUse parses it each time it compares an expiry
                // date.
                nowDate = (string)tempNode["server_time"];
            }

        }

    }

    #endregion

    #region InitPlayerChangePage
    private void InitPlayerChangePage()
    {
        playerChangePage.Init(OnChagnePlayerEvent);
    }

    /// <summary>
    /// Reads icon and nickname for nowSelectPlayer from PlayerInfoPool; it must run after
    /// nowSelectPlayer changes.
    /// </summary>
    private void SetPlayerData()
    {
        playerIcon.sprite = PlayerInfoPool.logoSprites[nowSelectPlayer];
        playerName.text = PlayerInfoPool.GetInfo(nowSelectPlayer, "nickname");
    }

    /// <summary>
    /// Clears every per-player cache, then recomputes the token before OnSelectFirstClass, because
    /// the fetches it starts send selectPlayerToken. isResetFourClassJson is not set here, but the
    /// cascade through OnSelectSecondClassEvent sets it.
    /// </summary>
    private void OnChagnePlayerEvent(int p_playerIndex)
    {
        print("切換玩家 " + p_playerIndex);
        nowSelectPlayer = p_playerIndex;
        isReSetMallBackgroundJson = true;
        isResetUseBackgroundJsom = true;
        FxUseJson = string.Empty;
        selectPlayerToken = PlayerInfoPool.tokens[nowSelectPlayer].HexToASCII();
        SetPlayerData();
        OnSelectFirstClass("Mall");
        StartCoroutine(IE_ReflashVPoint());
    }


    #endregion

    #region API
    /// <summary>
    /// Loads the catalogue for the current language without a token and keeps a loading overlay up
    /// while polling. On failure it shows the network hint and leaves allFxJson null.
    /// </summary>
    private IEnumerator IE_GetAllFx()
    {
        string _res = null;
        int counter = 0;
        string _language = GetLanguage();
        PopupSystem.LoadingEnable();
        while (_res == null && counter < 100)
        {
            _res = API.GetFxPersonal("all", _language);
            ++counter;
            yield return new WaitForSeconds(WWWWaitTime);
        }
        if (!string.IsNullOrEmpty(_res))
        {
            allFxJson = _res;
            Debug.LogWarning("全部物品的JSON " + _res);

        }
        else
        {
            PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Popup_NetCheckFail"));
        }
        PopupSystem.LoadingDisable();
    }
    #endregion

    #region InitSecondItems
    /// <summary>
    /// k runs on across both loops, so Mall entries take slots 0 to 2 and PlayerSetting entries
    /// take slots 3 to 6 of mall_SecondItems.
    /// </summary>
    private void InitSecondItems()
    {
        int k = 0;
        for (int i = 0; i < mallItems.Length; i++)
        {
            mall_SecondItems[k++].Init("Mall", mallItems[i], OnSelectSecondClassEvent);
        }

        for (int i = 0; i < playerSettingItems.Length; i++)
        {
            mall_SecondItems[k++].Init("PlayerSetting", playerSettingItems[i], OnSelectSecondClassEvent);
        }
    }
    #endregion

    #region InitThirdItems
    /// <summary>
    /// Only wires the click callback; labels are set later by SetThirdClassItems.
    /// </summary>
    private void InitThirdItems()
    {
        for (int i = 0; i < mall_ThirdItems.Length; i++)
        {
            mall_ThirdItems[i].Init(OnSelectThirdClassEvent);
        }
    }
    #endregion

    #region InitFourItems
    /// <summary>
    /// Each item gets its slot index i along with the callback that opens the detail panel.
    /// </summary>
    private void InitFourItems()
    {
        for (int i = 0; i < mall_FourItems.Length; i++)
        {
            mall_FourItems[i].Init(i, OnShowItemDescriptionEvent);
        }
    }
    #endregion

    #region Update

    void Update()
    {

    }
    #endregion

    #region OnBackToMenu
    public void OnBackToMenu()
    {
        print("回選單");
        GlobalData.ReGetPlayersData = true;
        Game.LoadLevel(SceneMenu.NewMenu2D);
    }
    #endregion

    #region OnChangePlayer
    /// <summary>
    /// Only shows the chooser; the actual switch happens when it calls OnChagnePlayerEvent.
    /// </summary>
    public void OnChangePlayer()
    {
        print("切換玩家");
        playerChangePage.Show();
    }
    #endregion

    #region OnSelectFirstClass
    /// <summary>
    /// Shows the second-class buttons whose first class matches, then selects the first entry of
    /// the matching list, which cascades to the third class and the fetch. A name other than "Mall"
    /// or "PlayerSetting" hides all second items and selects nothing.
    /// </summary>
    public void OnSelectFirstClass(string p_className)
    {
        print("選擇第一分類 " + p_className);
        selectFirstClass = p_className;
        for (int i = 0; i < mall_SecondItems.Length; i++)
        {
            if (mall_SecondItems[i].GetFirstClassType() == p_className)
                mall_SecondItems[i].gameObject.SetActive(true);
            else
                mall_SecondItems[i].gameObject.SetActive(false);
        }

        if (p_className == "Mall")
        {
            OnSelectSecondClassEvent(mallItems[0]);
        }
        else if (p_className == "PlayerSetting")
        {
            OnSelectSecondClassEvent(playerSettingItems[0]);
        }
    }
    #endregion

    #region OnSelectSecondClassEvent
    /// <summary>
    /// Marks the effect/sound cache stale, highlights the chosen button, rebuilds the third-class
    /// row and selects its first entry. An unrecognised name leaves tempStrings null, and the loop
    /// in SetThirdClassItems then throws before reaching tempStrings[0].
    /// </summary>
    public void OnSelectSecondClassEvent(string p_className)
    {
        print("選擇第二分類 " + p_className);
        isResetFourClassJson = true;
        selectSecondClass = p_className;
        for (int i = 0; i < mall_SecondItems.Length; i++)
        {
            if (mall_SecondItems[i].GetName() == p_className)
                mall_SecondItems[i].Select(true);
            else
                mall_SecondItems[i].Select(false);
        }
        SetThirdClassItems();
        OnSelectThirdClassEvent(tempStrings[0]);
    }
    #endregion

    #region SetThirdClassItems
    /// <summary>
    /// Labels and shows one button per entry and hides the rest; for "Mall_Effect" buttons 0 to 8
    /// get the nine labels, and any buttons from index 9 on are hidden.
    /// </summary>
    private void SetThirdClassItems()
    {
        tempStrings = null;
        switch (selectSecondClass)
        {
            case "Mall_Background":
                tempStrings = Mall_BackgroundItems;
                break;
            case "Mall_Effect":
                tempStrings = Mall_EffectItems;
                break;
            case "Mall_SoundEffect":
                tempStrings = Mall_SoundEffectItems;
                break;
            case "PlayerSetting_Background":
                tempStrings = PlayerSetting_BackgroundItems;
                break;
            case "PlayerSetting_Effect":
                tempStrings = PlayerSetting_EffectItems;
                break;
            case "PlayerSetting_SoundEffect":
                tempStrings = PlayerSetting_SoundEffectItems;
                break;
            case "PlayerSetting_CustomText":
                tempStrings = PlayerSetting_CustomTextItems;
                break;
        }

        for (int i = 0; i < tempStrings.Length; i++)
        {
            mall_ThirdItems[i].gameObject.SetActive(true);
            mall_ThirdItems[i].SetData(tempStrings[i]);
        }

        for (int i = tempStrings.Length; i < mall_ThirdItems.Length; i++)
        {
            mall_ThirdItems[i].gameObject.SetActive(false);
        }

    }
    #endregion

    #region OnSelectThirdClassEvent
    /// <summary>
    /// Highlights the clicked third-class button, then starts a new load coroutine; every click
    /// starts one, and earlier loads are not stopped.
    /// </summary>
    public void OnSelectThirdClassEvent(string p_className)
    {
        print("選擇第三分類 " + p_className);
        selectThirdClass = p_className;
        for (int i = 0; i < mall_ThirdItems.Length; i++)
        {
            if (mall_ThirdItems[i].GetName() == p_className)
                mall_ThirdItems[i].Select(true);
            else
                mall_ThirdItems[i].Select(false);
        }
        CreateThirdClassItems();
    }
    #endregion

    #region CreateThirdClassItems

    /// <summary>
    /// Second-class names begin with "Mall" or "PlayerSetting", so this substring test picks the
    /// coroutine for the current first class.
    /// </summary>
    private void CreateThirdClassItems()
    {
        if (selectSecondClass.Contains("Mall"))
        {
            StartCoroutine(IE_SetMallThirdItems());
        }
        else if (selectSecondClass.Contains("PlayerSetting"))
        {
            StartCoroutine(IE_SetPlayerSettingThirdItems());
        }
    }

    #endregion

    #region Mall ThirdItems
    /// <summary>
    /// Background entries come from the token-based GetAllFx list; effects and sounds come from
    /// GetFxPersonal filtered by type and language. On a failed fetch it shows a hint and stops
    /// without touching the grid. After a successful fetch, or a cache hit, it resets to page 0 and
    /// fills the grid.
    /// </summary>
    private IEnumerator IE_SetMallThirdItems()
    {

        string _res = null;
        int counter = 0;
        string _type = GetMallFxPersonalType(selectSecondClass);
        string _language = GetLanguage();
        fourClassObj.SetActive(true);
        customTextObj.SetActive(false);
        // "Background" is a marker value from GetMallFxPersonalType, not an API type, and selects
        // the list-based branch.
        if (_type == "Background")
        {
            if (isReSetMallBackgroundJson)
            {
                Debug.LogWarning("商城 - 背景");
                while (_res == null && counter < 100)
                {
                    _res = API.GetAllFx(selectPlayerToken, _language);
                    ++counter;
                    yield return new WaitForSeconds(WWWWaitTime);
                }
                if (!string.IsNullOrEmpty(_res))
                {
                    mallBackgroundJson = _res;
                    isReSetMallBackgroundJson = false;
                }
                else
                {
                    PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Popup_NetCheckFail"));
                    yield break;
                }
            }

            nowfourClassPage = 0;
            SetMallFourPageItems_Background(nowfourClassPage);
        }
        else
        {
            if (isResetFourClassJson)
            {
                while (_res == null && counter < 100)
                {
                    _res = API.GetFxPersonal(_type, _language);
                    ++counter;
                    yield return new WaitForSeconds(WWWWaitTime);
                }
                if (!string.IsNullOrEmpty(_res))
                {
                    tempFourClassJson = _res;
                    isResetFourClassJson = false;
                }
                else
                {
                    PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Popup_NetCheckFail"));
                    yield break;
                }
            }

            nowfourClassPage = 0;
            SetMallFourPageItems_EffectAndeSound(nowfourClassPage);
        }
    }

    /// <summary>
    /// Maps the I2 Localization language name to the locale code the API expects; any name not
    /// listed, and Русский, Thai and Vietnamese, fall back to "en-us".
    /// </summary>
    private string GetLanguage()
    {
        string _lang = "en-us";
        switch (LocalizationManager.CurrentLanguage)
        {
            case "ChineseTraditional":
                _lang = "zh-tw";
                break;
            case "ChineseSimplified":
                _lang = "zh-cn";
                break;
            case "English":
                _lang = "en-us";
                break;
            case "Français":
                _lang = "fr-fr";
                break;
            case "Español":
                _lang = "es-es";
                break;
            case "Japanese":
                _lang = "ja-jp";
                break;
            case "한국어":
                _lang = "ko-kr";
                break;
            case "Русский":
                _lang = "en-us";
                break;
            case "Thai":
                _lang = "en-us";
                break;
            case "Vietnamese":
                _lang = "en-us";
                break;
        }

        return _lang;
    }

    #endregion

    #region PlayerSetting ThirdItems

    /// <summary>
    /// PlayerSetting counterpart of IE_SetMallThirdItems, with three branches. Background needs
    /// both the background list and the used-background data. CustomText swaps the grid for the
    /// text editor and needs only the used data. Anything else loads the player's personal effects
    /// by token into playerSettingFxJson.
    /// </summary>
    private IEnumerator IE_SetPlayerSettingThirdItems()
    {
        string _res = null;
        int counter = 0;
        string _type = GetPlayerSettingFxPersonalType(selectSecondClass);
        // The background list here is requested with an empty language, unlike the Mall path,
        // which passes GetLanguage().
        string _language = string.Empty;
        fourClassObj.SetActive(true);
        customTextObj.SetActive(false);
        if (_type == "Background")
        {
            if (isReSetMallBackgroundJson)
            {
                while (_res == null && counter < 100)
                {
                    _res = API.GetAllFx(selectPlayerToken, _language);
                    ++counter;
                    yield return new WaitForSeconds(WWWWaitTime);
                }
                if (!string.IsNullOrEmpty(_res))
                {
                    mallBackgroundJson = _res;
                    isReSetMallBackgroundJson = false;
                }
                else
                {
                    PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Popup_NetCheckFail"));
                    yield break;
                }
            }
            // Cleared so the second poll loop runs; counter is not reset, so this loop gets only
            // the tries the first one left, e.g. 10 used leaves up to 90.
            _res = null;
            if (isResetUseBackgroundJsom)
            {
                while (_res == null && counter < 100)
                {
                    _res = API.GetBackgroundFxUsed(selectPlayerToken);
                    ++counter;
                    yield return new WaitForSeconds(WWWWaitTime);
                }
                if (!string.IsNullOrEmpty(_res))
                {
                    useBackgroundJson = _res;
                    isResetUseBackgroundJsom = false;
                }
                else
                {
                    PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Popup_NetCheckFail"));
                    yield break;
                }
            }

            nowfourClassPage = 0;
            SetPlayerSettingFourPageItems_Background(nowfourClassPage);
        }
        else if (_type == "CustomText")
        {
            // Hides the grid and shows the input field before fetching, so the editor is visible
            // while data loads.
            fourClassObj.SetActive(false);
            customTextObj.SetActive(true);
            _res = null;
            if (isResetUseBackgroundJsom)
            {
                while (_res == null && counter < 100)
                {
                    _res = API.GetBackgroundFxUsed(selectPlayerToken);
                    ++counter;
                    yield return new WaitForSeconds(WWWWaitTime);
                }
                if (!string.IsNullOrEmpty(_res))
                {
                    useBackgroundJson = _res;
                    isResetUseBackgroundJsom = false;
                }
                else
                {
                    PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Popup_NetCheckFail"));
                    yield break;
                }
            }
            SetCustomText();

        }
        else
        {
            // Uses the same stale flag as the Mall effect cache, so a second-class change
            // refetches here as well.
            if (isResetFourClassJson)
            {
                while (_res == null && counter < 100)
                {
                    _res = API.GetFxPersonal(selectPlayerToken);
                    ++counter;
                    yield return new WaitForSeconds(WWWWaitTime);
                }
                if (!string.IsNullOrEmpty(_res))
                {
                    playerSettingFxJson = _res;
                    isResetFourClassJson = false;
                }
                else
                {
                    PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Popup_NetCheckFail"));
                    yield break;
                }
            }

            nowfourClassPage = 0;
            SetPlayerSettingFourPageItems(nowfourClassPage);
        }
    }
    /// <summary>
    /// Maps the third class to a "fx_.txt.*" key and copies the player's saved text for that key
    /// from useBackgroundJson["txt"] into the input field; IE_SaveCustomText uses the same mapping
    /// when saving.
    /// </summary>
    private void SetCustomText()
    {
        SimpleJSON.JSONNode _Json = new SimpleJSON.JSONNode();
        _Json = SimpleJSON.JSON.Parse(useBackgroundJson);
        string _type = string.Empty;
        switch (selectThirdClass)
        {
            case "Bull":
                _type = "fx_.txt.bul";
                break;
            case "DBull":
                _type = "fx_.txt.dbl";
                break;
            case "HatTrick":
                _type = "fx_.txt.htk";
                break;
            case "HighTon":
                _type = "fx_.txt.htn";
                break;
            case "LowTon":
                _type = "fx_.txt.ltn";
                break;
            case "ThreeInABed":
                _type = "fx_.txt.bed";
                break;
            case "ThreeInTheBlack":
                _type = "fx_.txt.bak";
                break;
            case "Ton80":
                _type = "fx_.txt.ton";
                break;
            case "WhiteHorse":
                _type = "fx_.txt.whs";
                break;
        }
        string _text = (string)_Json["txt"][_type];
        customInputField.text = _text;
    }

    #endregion

    #region 設置商城四個Items 背景

    /// <summary>
    /// Builds the type key that filters catalogue and player entries. Effects and player sounds get
    /// a full key, e.g. Effect plus "HatTrick" gives "fx_.vid.htk". Mall sound returns "All", which
    /// SetMallFourPageItems_EffectAndeSound takes as no filter. Backgrounds give "fx_.bak" or
    /// "fx_.dbg", matched as substrings of list keys. Any other combination returns an empty
    /// string.
    /// </summary>
    private string GetFxPersonalItemType(string p_selectSecondClass, string p_selectThirdClass)
    {
        string _type = string.Empty;

        if (selectSecondClass == "PlayerSetting_Effect" || selectSecondClass == "Mall_Effect")
        {
            switch (p_selectThirdClass)
            {
                case "Bull":
                    _type = "fx_.vid.bul";
                    break;
                case "DBull":
                    _type = "fx_.vid.dbl";
                    break;
                case "HatTrick":
                    _type = "fx_.vid.htk";
                    break;
                case "HighTon":
                    _type = "fx_.vid.htn";
                    break;
                case "LowTon":
                    _type = "fx_.vid.ltn";
                    break;
                case "ThreeInABed":
                    _type = "fx_.vid.bed";
                    break;
                case "ThreeInTheBlack":
                    _type = "fx_.vid.bak";
                    break;
                case "Ton80":
                    _type = "fx_.vid.ton";
                    break;
                case "WhiteHorse":
                    _type = "fx_.vid.whs";
                    break;
            }
        }
        else if (selectSecondClass == "PlayerSetting_SoundEffect")
        {
            switch (p_selectThirdClass)
            {
                case "Single":
                    _type = "fx_.wav.sle";
                    break;
                case "Double":
                    _type = "fx_.wav.dle";
                    break;
                case "Triple":
                    _type = "fx_.wav.tle";
                    break;
                case "Miss":
                    _type = "fx_.wav.mis";
                    break;
            }
        }
        else if (selectSecondClass == "Mall_SoundEffect")
        {
            _type = "All";
        }
        else
        {
            if (selectSecondClass == "PlayerSetting_Background" || selectSecondClass == "Mall_Background")
            {
                if (selectThirdClass == "StaticBackground")
                {
                    _type = "fx_.bak";
                }
                else if (selectThirdClass == "DynamicBackground")
                {
                    _type = "fx_.dbg";
                }
            }
        }

        return _type;
    }

    /// <summary>
    /// Mall items always get three false flags; PlayerSetting items get flags showing which of the
    /// three game targets currently use this background.
    /// </summary>
    private void SetFourClassItems_background(int p_index, string p_key, string p_json)
    {
        bool[] _isUsed = new bool[3] { false, false, false };
        if (selectFirstClass == "Mall")
        {
            mall_FourItems[p_index].SetData(p_key, p_json, selectFirstClass, _isUsed);
        }
        else if (selectFirstClass == "PlayerSetting")
        {
            _isUsed = GetItmeIsUsed_Background(p_json);
            mall_FourItems[p_index].SetData(p_key, p_json, selectFirstClass, _isUsed);
        }
    }

    /// <summary>
    /// Same as SetFourClassItems_background, but the used flags come from the player's effect and
    /// sound data.
    /// </summary>
    private void SetFourClassItems_EffectAndSound(int p_index, string p_json)
    {
        bool[] _isUsed = new bool[3] { false, false, false };

        if (selectFirstClass == "Mall")
        {
            mall_FourItems[p_index].SetData(p_json, selectFirstClass, _isUsed);
        }
        else if (selectFirstClass == "PlayerSetting")
        {
            _isUsed = GetItmeIsUsed_EffectAndSound(p_json);
            mall_FourItems[p_index].SetData(p_json, selectFirstClass, _isUsed);
        }
    }

    /// <summary>
    /// Matches by URL, not by key: the item's "url" is compared with every used URL under the three
    /// background kinds and three game targets. The inner index j picks the flag, in the order
    /// gam.01g, gam.crk, gam.cup. E.g. a match at _use["dbg"]["gam.crk"]["url"] sets _isUsed[1].
    /// </summary>
    private bool[] GetItmeIsUsed_Background(string p_json)
    {
        bool[] _isUsed = new bool[3] { false, false, false };
        SimpleJSON.JSONNode _use = new SimpleJSON.JSONNode();
        _use = SimpleJSON.JSON.Parse(useBackgroundJson);

        SimpleJSON.JSONNode _Json = new SimpleJSON.JSONNode();
        _Json = SimpleJSON.JSON.Parse(p_json);

        string[] _gam = new string[3] { "bak", "dbg", "mbg" };
        string[] _applicationType = new string[3] { "gam.01g", "gam.crk", "gam.cup" };

        string mallURL = (string)_Json["url"];
        string playerTempURL = string.Empty;

        for (int i = 0; i < _gam.Length; i++)
        {
            for (int j = 0; j < _applicationType.Length; j++)
            {
                string gam = _gam[i];
                string applicationType = _applicationType[j];
                playerTempURL = string.Empty;
                if (_use[gam] != null && _use[gam][applicationType] != null)
                    playerTempURL = (string)_use[gam][applicationType]["url"];
                if (!string.IsNullOrEmpty(playerTempURL))
                {
                    if (mallURL == playerTempURL)
                    {
                        _isUsed[j] = true;
                        continue;
                    }
                }
            }
        }
        return _isUsed;
    }

    /// <summary>
    /// Scans the "used" array of playerSettingFxJson for entries whose fx index and type both match
    /// this item and flags their target. E.g. an entry with target "gam.cup" sets _isUsed[2], and
    /// an entry with an empty or missing target sets all three flags.
    /// </summary>
    private bool[] GetItmeIsUsed_EffectAndSound(string p_json)
    {
        bool[] _isUsed = new bool[3] { false, false, false };
        string mallI18NIndex = string.Empty;
        SimpleJSON.JSONNode _Json = new SimpleJSON.JSONNode();
        _Json = SimpleJSON.JSON.Parse(p_json);
        mallI18NIndex = (string)_Json["i18n_index"];

        SimpleJSON.JSONNode _use = new SimpleJSON.JSONNode();
        _use = SimpleJSON.JSON.Parse(playerSettingFxJson);

        string _type = GetFxPersonalItemType(selectSecondClass, selectThirdClass);
        for (int i = 0; i < _use["used"].Count; i++)
        {
            string playerI18NIndex = (string)_use["used"][i]["fx"];
            string playerType = (string)_use["used"][i]["type"];
            if (playerI18NIndex == mallI18NIndex && playerType == _type)
            {
                string _target = (string)_use["used"][i]["target"];
                if (_target == "gam.01g") { _isUsed[0] = true; }
                else if (_target == "gam.crk") { _isUsed[1] = true; }
                else if (_target == "gam.cup") { _isUsed[2] = true; }
                else if (string.IsNullOrEmpty(_target)) { _isUsed[0] = true; _isUsed[1] = true; _isUsed[2] = true; }

            }
        }
        return _isUsed;
    }
    #endregion

    #region 類型

    /// <summary>
    /// "Background" and "CustomText" are branch markers for IE_SetPlayerSettingThirdItems; the
    /// other values are type prefixes.
    /// </summary>
    private string GetPlayerSettingFxPersonalType(string p_selectSecondClass)
    {
        string _type = string.Empty;
        switch (p_selectSecondClass)
        {
            case "PlayerSetting_Background":
                _type = "Background";
                break;
            case "PlayerSetting_CustomText":
                _type = "CustomText";
                break;
            case "PlayerSetting_Effect":
                _type = "fx_.vid";
                break;
            case "PlayerSetting_SoundEffect":
                _type = "fx_.wav";
                break;
            case "PlayerSetting_PlayerFrame":
                _type = "fx_.plb";
                break;
            case "PlayerSetting_HitEffect":
                _type = "fx_.hit";
                break;
        }
        return _type;
    }

    /// <summary>
    /// Same mapping for the Mall side; "Background" selects the list-based branch in
    /// IE_SetMallThirdItems.
    /// </summary>
    private string GetMallFxPersonalType(string p_selectSecondClass)
    {
        string _type = string.Empty;
        switch (p_selectSecondClass)
        {
            case "Mall_Background":
                _type = "Background";
                break;
            case "Mall_Effect":
                _type = "fx_.vid";
                break;
            case "Mall_SoundEffect":
                _type = "fx_.wav";
                break;
            case "Mall_PlayerFrame":
                _type = "fx_.plb";
                break;
            case "Mall_HitEffect":
                _type = "fx_.hit";
                break;
        }
        return _type;
    }

    #endregion

    #region OnShowItemDescriptionEvent
    /// <summary>
    /// Callback from a grid item; it wraps a coroutine because the panel may need FxUseJson fetched
    /// before the expiry date can be shown.
    /// </summary>
    public void OnShowItemDescriptionEvent(string p_key, string p_name, string p_preViewUrl, int[] p_prices, int[] p_itemDays, string p_firstClassType, string p_addtion, bool[] p_itemIsUse)
    {
        print("開啟詳細 " + p_key);
        StartCoroutine(IE_OnShowItemDescriptionEvent(p_key, p_name, p_preViewUrl, p_prices, p_itemDays, p_firstClassType, p_addtion, p_itemIsUse));
    }

    /// <summary>
    /// The Mall branch fills the panel with prices and day options for buying; the PlayerSetting
    /// branch passes the third class and used flags for applying. Both fetch FxUseJson first if it
    /// is empty. Any other first class opens the panel without new data.
    /// </summary>
    private IEnumerator IE_OnShowItemDescriptionEvent(string p_key, string p_name, string p_preViewUrl, int[] p_prices, int[] p_itemDays, string p_firstClassType, string p_addtion, bool[] p_itemIsUse)
    {

        int _index = GetItemIndexForAllFx(p_key);
        SimpleJSON.JSONNode _Json = new SimpleJSON.JSONNode();
        _Json = SimpleJSON.JSON.Parse(allFxJson);

        if (p_firstClassType == "Mall")
        {
            if (string.IsNullOrEmpty(FxUseJson))
            {
                yield return StartCoroutine(IE_ReflashFxUseJson());
            }
            string _expiryDate = GetExpiryDate(p_key);

            itemDescription.SetData(p_key, p_name, p_preViewUrl, p_prices, p_itemDays, p_addtion, _expiryDate);

        }
        else if (p_firstClassType == "PlayerSetting")
        {
            if (string.IsNullOrEmpty(FxUseJson))
            {
                yield return StartCoroutine(IE_ReflashFxUseJson());
            }
            string _expiryDate = GetExpiryDate(p_key);

            itemDescription.SetData(p_key, p_name, p_preViewUrl, _expiryDate, selectThirdClass, p_addtion, p_itemIsUse);
        }
        itemDescription.OnShow();
    }

    /// <summary>
    /// Polls up to 200 times, about 10 s. On success it replaces FxUseJson; on failure it shows the
    /// hint and keeps the old value.
    /// </summary>
    private IEnumerator IE_ReflashFxUseJson()
    {
        string _res = null;
        int counter = 0;
        while (_res == null && counter < 200)
        {
            _res = API.GetFxPersonal(selectPlayerToken);
            ++counter;
            yield return new WaitForSeconds(WWWWaitTime);
        }
        if (!string.IsNullOrEmpty(_res))
        {
            FxUseJson = _res;
        }
        else
        {
            PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Popup_NetCheckFail"));
            yield break;
        }
    }

    /// <summary>
    /// Effect and sound keys are looked up in FxUseJson's "personal" array by "fx", and background
    /// keys in mallBackgroundJson's "list" by key. An empty result means no matching entry, or a
    /// key of another kind.
    /// </summary>
    private string GetExpiryDate(string p_key)
    {
        string _expiryDate = string.Empty;
        if (p_key.Contains("fx_.wav") || p_key.Contains("fx_.vid"))
        {
            SimpleJSON.JSONNode _Json = new SimpleJSON.JSONNode();
            _Json = SimpleJSON.JSON.Parse(FxUseJson);

            for (int i = 0; i < _Json["personal"].Count; i++)
            {
                string j18NIndex = (string)_Json["personal"][i]["fx"];
                if (p_key == j18NIndex)
                {
                    _expiryDate = (string)_Json["personal"][i]["expiry_date"];
                    break;
                }
            }
        }
        else if (p_key.Contains("fx_.bak") || p_key.Contains("fx_.dbg") || p_key.Contains("fx_.mbg"))//背景
        {
            SimpleJSON.JSONNode _Json = new SimpleJSON.JSONNode();
            _Json = SimpleJSON.JSON.Parse(mallBackgroundJson);
            foreach (string _key in _Json["list"].Keys)
            {
                if (_key == p_key)
                {
                    _expiryDate = (string)_Json["list"][_key]["expiry_date"];
                    break;
                }
            }
        }

        return _expiryDate;
    }

    /// <summary>
    /// Linear scan of the catalogue array by "i18n_index"; returns -1 when no entry matches.
    /// </summary>
    private int GetItemIndexForAllFx(string p_key)
    {
        int _returnInt = -1;
        SimpleJSON.JSONNode _Json = new SimpleJSON.JSONNode();
        _Json = SimpleJSON.JSON.Parse(allFxJson);
        for (int i = 0; i < _Json.Count; i++)
        {
            string _json18NIndec = (string)_Json[i]["i18n_index"];
            if (_json18NIndec == p_key)
            {
                _returnInt = i;
                break;
            }
        }

        return _returnInt;
    }

    #endregion

    #region FourPage
    /// <summary>
    /// Re-renders from the cached JSON without refetching. "Mall_Background" must be tested before
    /// "Mall_", and "PlayerSetting_Background" before "PlayerSetting_", since the shorter prefix
    /// also matches the background names. The range is kept by SetFourPageNextAndPreBtn hiding the
    /// button on the last page.
    /// </summary>
    public void OnFourPageNext()
    {
        print("下一頁");
        nowfourClassPage++;
        if (selectSecondClass.Contains("Mall_Background"))
        {
            SetMallFourPageItems_Background(nowfourClassPage);
        }
        else if (selectSecondClass.Contains("Mall_"))
        {
            SetMallFourPageItems_EffectAndeSound(nowfourClassPage);
        }
        else if (selectSecondClass.Contains("PlayerSetting_Background"))
        {
            SetPlayerSettingFourPageItems_Background(nowfourClassPage);
        }
        else if (selectSecondClass.Contains("PlayerSetting_"))
        {
            SetPlayerSettingFourPageItems(nowfourClassPage);
        }
    }

    /// <summary>
    /// Mirror of OnFourPageNext; the previous button is hidden on page 0, so the page does not go
    /// negative through the UI.
    /// </summary>
    public void OnFourPagePre()
    {
        print("上一頁");
        nowfourClassPage--;
        if (selectSecondClass.Contains("Mall_Background"))
        {
            SetMallFourPageItems_Background(nowfourClassPage);
        }
        else if (selectSecondClass.Contains("Mall_"))
        {
            SetMallFourPageItems_EffectAndeSound(nowfourClassPage);
        }
        else if (selectSecondClass.Contains("PlayerSetting_Background"))
        {
            SetPlayerSettingFourPageItems_Background(nowfourClassPage);
        }
        else if (selectSecondClass.Contains("PlayerSetting_"))
        {
            SetPlayerSettingFourPageItems(nowfourClassPage);
        }
    }

    /// <summary>
    /// Lists all three background kinds the player holds whose expiry is later than server time,
    /// whatever the third class. Matching entries are counted in numberCounter, the first p_page*6
    /// are skipped, and up to six are shown. E.g. on page 1 with 14 valid entries, entries 1 to 6
    /// are skipped, 7 to 12 are shown, and 13 and 14 are only counted.
    /// </summary>
    private void SetPlayerSettingFourPageItems_Background(int p_page)
    {
        SimpleJSON.JSONNode _Json = new SimpleJSON.JSONNode();
        _Json = SimpleJSON.JSON.Parse(mallBackgroundJson);
        int showStartIndex = p_page * 6;
        int counter = 0;
        int numberCounter = 0;
        foreach (string k in _Json["list"].Keys)
        {
            string _version = (string)_Json["list"][k]["version"];
            // Entries whose version is newer than the client's are dropped before counting, so
            // they affect neither the grid nor the page total.
            if (IsIncompatibleVersion(_version))
                continue;

            if (k.Contains("fx_.bak") || k.Contains("fx_.dbg") || k.Contains("fx_.mbg"))
            {
                if (IsBackgroundCanUse((string)_Json["list"][k]["expiry_date"]))
                {
                    numberCounter++;
                    // This test comes before the skip step so that counting goes on after the six
                    // slots are full, which keeps the page total right.
                    if (counter > 5)
                    {
                        continue;
                    }
                    if (showStartIndex > 0)
                    {
                        showStartIndex--;
                        continue;
                    }
                    mall_FourItems[counter].gameObject.SetActive(true);
                    SetFourClassItems_background(counter, k, _Json["list"][k].ToString());
                    counter++;
                }
            }
        }

        // Clears leftover slots from the previous page when fewer than six entries remain.
        for (int i = counter; i < 6; i++)
        {
            mall_FourItems[i].gameObject.SetActive(false);
        }
        SetFourPageNextAndPreBtn(numberCounter);
    }

    /// <summary>
    /// True only when the expiry is strictly later than the server time; an empty expiry is false.
    /// nowDate must be set by IE_GetTime first, because DateTime.Parse throws on null.
    /// </summary>
    private bool IsBackgroundCanUse(string p_expiry_date)
    {
        bool _returnBool = false;
        if (string.IsNullOrEmpty(p_expiry_date))
            return false;
        DateTime _getDate = System.DateTime.Parse(nowDate);
        DateTime _jsonDate = System.DateTime.Parse(p_expiry_date);
        if (DateTime.Compare(_jsonDate, _getDate) > 0)
        {
            _returnBool = true;
        }
        return _returnBool;
    }

    /// <summary>
    /// Lists every background key that contains the type substring, with no expiry check, so the
    /// whole shop stock shows; paging works as in SetPlayerSettingFourPageItems_Background.
    /// </summary>
    private void SetMallFourPageItems_Background(int p_page)
    {
        SimpleJSON.JSONNode _Json = new SimpleJSON.JSONNode();
        _Json = SimpleJSON.JSON.Parse(mallBackgroundJson);
        string _type = GetFxPersonalItemType(selectSecondClass, selectThirdClass);
        int showStartIndex = p_page * 6;
        int counter = 0;
        int numberCounter = 0;
        foreach (string k in _Json["list"].Keys)
        {
            string _version = (string)_Json["list"][k]["version"];
            if (IsIncompatibleVersion(_version))
                continue;

            if (k.Contains(_type))
            {
                numberCounter++;
                if (counter > 5)
                {
                    continue;
                }
                if (showStartIndex > 0)
                {
                    showStartIndex--;
                    continue;
                }
                mall_FourItems[counter].gameObject.SetActive(true);
                SetFourClassItems_background(counter, k, _Json["list"][k].ToString());
                counter++;
            }
        }

        for (int i = counter; i < 6; i++)
        {
            mall_FourItems[i].gameObject.SetActive(false);
        }
        SetFourPageNextAndPreBtn(numberCounter);
    }

    /// <summary>
    /// Reads the Mall effect/sound array fetched by type. "All" takes every compatible entry;
    /// otherwise an entry's "type" must equal the built key exactly, e.g. "fx_.vid.htk". Version
    /// uses the "game_ver" field here, not "version".
    /// </summary>
    private void SetMallFourPageItems_EffectAndeSound(int p_page)
    {
        SimpleJSON.JSONNode _Json = new SimpleJSON.JSONNode();
        _Json = SimpleJSON.JSON.Parse(tempFourClassJson);


        Debug.LogWarning(tempFourClassJson);
        string _type = GetFxPersonalItemType(selectSecondClass, selectThirdClass);
        int showStartIndex = p_page * 6;
        int counter = 0;
        int numberCounter = 0;
        for (int i = 0; i < _Json.Count; i++)
        {
            string _jsonType = (string)_Json[i]["type"];
            string _version = (string)_Json[i]["game_ver"];
            if (IsIncompatibleVersion(_version))
                continue;

            if (_type == "All")
            {
                numberCounter++;
                if (counter > 5)
                {
                    continue;
                }
                if (showStartIndex > 0)
                {
                    showStartIndex--;
                    continue;
                }
                mall_FourItems[counter].gameObject.SetActive(true);
                SetFourClassItems_EffectAndSound(counter, _Json[i].ToString());
                counter++;
            }
            else if (_jsonType == _type)
            {
                numberCounter++;
                if (counter > 5)
                {
                    continue;
                }
                if (showStartIndex > 0)
                {
                    showStartIndex--;
                    continue;
                }
                mall_FourItems[counter].gameObject.SetActive(true);
                SetFourClassItems_EffectAndSound(counter, _Json[i].ToString());
                counter++;
            }
        }

        for (int i = counter; i < 6; i++)
        {
            mall_FourItems[i].gameObject.SetActive(false);
        }

        SetFourPageNextAndPreBtn(numberCounter);
    }

    /// <summary>
    /// Walks the player's "personal" entries. Each entry matches when its type is a substring of
    /// the built key, so an empty type matches every key. Full item data is then looked up in the
    /// catalogue, and that catalogue entry's game_ver decides compatibility.
    /// </summary>
    private void SetPlayerSettingFourPageItems(int p_page)
    {
        SimpleJSON.JSONNode _Json = new SimpleJSON.JSONNode();
        _Json = SimpleJSON.JSON.Parse(playerSettingFxJson);
        Debug.LogWarning("Json " + playerSettingFxJson);
        string _type = GetFxPersonalItemType(selectSecondClass, selectThirdClass);
        int showStartIndex = p_page * 6;
        int counter = 0;
        int numberCounter = 0;
        for (int i = 0; i < _Json["personal"].Count; i++)
        {
            string _jsonType = (string)_Json["personal"][i]["type"];
            if (_type.Contains(_jsonType))
            {
                string _fxDataJson = FindFxDataJson((string)_Json["personal"][i]["fx"]);
                var _copyJson = new SimpleJSON.JSONNode();
                _copyJson = SimpleJSON.JSON.Parse(_fxDataJson);
                string _version = (string)_copyJson["game_ver"];
                if (IsIncompatibleVersion(_version))
                    continue;

                numberCounter++;
                if (counter > 5)
                {
                    continue;
                }
                if (showStartIndex > 0)
                {
                    showStartIndex--;
                    continue;
                }
                mall_FourItems[counter].gameObject.SetActive(true);
                SetFourClassItems_EffectAndSound(counter, _fxDataJson);
                counter++;
            }
        }

        for (int i = counter; i < 6; i++)
        {
            mall_FourItems[i].gameObject.SetActive(false);
        }

        SetFourPageNextAndPreBtn(numberCounter);
    }

    /// <summary>
    /// Strips every non-digit and compares the results as integers. E.g. "01.61.11" becomes 16111,
    /// and an item "01.62.00" gives 16200, which is greater, so the item is hidden. An empty
    /// version counts as compatible. A non-empty version with no digits makes int.Parse throw.
    /// </summary>
    private bool IsIncompatibleVersion(string p_itemVersion)
    {
        if (string.IsNullOrEmpty(p_itemVersion))
            return false;
        bool _isReturnBool = false;
        string _currentVersion = "01.61.11";
        string _currentVersionWithoutSybols = System.Text.RegularExpressions.Regex.Replace(_currentVersion, "[^0-9]", string.Empty);
        string _itemVersionWithoutSybols = System.Text.RegularExpressions.Regex.Replace(p_itemVersion, "[^0-9]", string.Empty);
        if (int.Parse(_currentVersionWithoutSybols) < int.Parse(_itemVersionWithoutSybols))
        {
            _isReturnBool = true;
        }

        return _isReturnBool;
    }

    /// <summary>
    /// Returns the catalogue entry whose "i18n_index" equals the key, re-serialised as JSON text,
    /// or an empty string when none matches.
    /// </summary>
    private string FindFxDataJson(string p_key)
    {
        string _return = string.Empty;
        SimpleJSON.JSONNode _Json = new SimpleJSON.JSONNode();
        _Json = SimpleJSON.JSON.Parse(allFxJson);
        for (int i = 0; i < _Json.Count; i++)
        {
            string _index = (string)_Json[i]["i18n_index"];
            if (_index == p_key)
            {
                _return = _Json[i].ToString();
                break;
            }
        }
        return _return;
    }

    private void SetFourPageNextAndPreBtn(int p_maxItemCount)
    {
        // Integer division truncates toward zero: 13 items give (12/6)+1 = 3 pages, 6 give 1, and
        // 0 give (-1/6)+1 = 1, so the label reads at least "1 / 1".
        int _maxPage = ((p_maxItemCount - 1) / 6) + 1;
        fourPageNextObj.SetActive(_maxPage > nowfourClassPage + 1 ? true : false);
        fourPagePreObj.SetActive(nowfourClassPage > 0 ? true : false);
        // The page label shows only when at least one arrow does, i.e. when there is more than one
        // page.
        nowPageText.gameObject.SetActive(fourPageNextObj.activeSelf || fourPagePreObj.activeSelf);
        nowPageText.text = (nowfourClassPage + 1) + " / " + _maxPage;
    }
    #endregion

    #region OnBuyItemEvent -> Use and Heart Button
    /// <summary>
    /// Routes by key prefix to the background or effect/sound purchase; keys with neither prefix
    /// are ignored.
    /// </summary>
    private void OnBuyItemEvent(string p_SelectItemKey, int p_time_val)
    {
        print("購買物品 : " + p_SelectItemKey + "  期限 " + p_time_val);
        if (p_SelectItemKey.Contains("fx_.bak") || p_SelectItemKey.Contains("fx_.dbg") || p_SelectItemKey.Contains("fx_.mbg"))
        {
            StartCoroutine(IE_BuyBackgroundItem(p_SelectItemKey, p_time_val));
        }
        else if (p_SelectItemKey.Contains("fx_.vid") || p_SelectItemKey.Contains("fx_.wav"))
        {
            StartCoroutine(IE_BuyEffectAndSoundItem(p_SelectItemKey, p_time_val));
        }
    }

    /// <summary>
    /// Posts the purchase and treats status "1" as success. On success it refreshes the balance
    /// without waiting, marks the background list stale and waits for the Mall view to reload on
    /// page 0, then puts the new expiry date in the panel. Other outcomes are told apart by the
    /// "info" text, and an info not listed shows nothing.
    /// </summary>
    private IEnumerator IE_BuyBackgroundItem(string p_SelectItemKey, int p_time_val)
    {
        string _res = null;
        WWWForm _form = new WWWForm();
        _form.AddField("token", selectPlayerToken);
        _form.AddField("img_index", p_SelectItemKey);
        _form.AddField("time_val", p_time_val);
        _form.AddField("price_json", "1");
        _form.AddField("game_type", "calsatro");
        WWW _www = new WWW(ServerIpControl.FxBuyBackground_IP, _form);
        // Waits for the request to finish; an empty text afterwards takes the network-failure
        // branch.
        yield return _www;
        _res = _www.text;
        print("商城購買回傳" + _res);
        if (!string.IsNullOrEmpty(_res))
        {
            SimpleJSON.JSONNode _Json = new SimpleJSON.JSONNode();
            _Json = SimpleJSON.JSON.Parse(_res);
            string _info = (string)_Json["info"];
            string _status = (string)_Json["status"];
            if (_status == "1")
            {
                print("購買完成 可使用時間 " + (string)_Json["expiry_date"]);
                StartCoroutine(IE_ReflashVPoint());
                isReSetMallBackgroundJson = true;
                yield return StartCoroutine(IE_SetMallThirdItems());
                string _expiryDate = (string)_Json["expiry_date"];
                Debug.LogError("_expiryDate  " + _expiryDate);
                itemDescription.ReflashExpiryDate(_expiryDate);
                PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Mall_PurchaseSuccess"));
            }
            else if (_info == "item null")
            {
                Debug.LogError("img_Index沒有傳 或者沒有這個背景圖片");
                PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Mall_ItemNull"));
            }
            else if (_info == "member vpoint insufficient")
            {
                Debug.LogError("V幣不夠");
                // A shortfall asks whether to top up; the yes button runs OnOpenStoredValue.
                PopupSystem.DisplayYesNoMessage(ScriptLocalization.Get("Mall_VPointInsufficient"), OnOpenStoredValue);
            }
            else if (_info == "PURCHASED_TIME_PROMPT_1")
            {
                Debug.LogError("免费图片到期时间不能大于30天");
                PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Mall_VPointInsufficient"));
            }
            else if (_info == "PURCHASED_TIME_PROMPT_2")
            {
                Debug.LogError("图片到期时间不能大于360天");
                PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Mall_DayError"));
            }
            else if (_info == "data error")
            {
                Debug.LogError("數據錯誤");
                PopupSystem.DisplayHintMessage("data error");
            }
            else if (_info == "time_val error")
            {
                Debug.LogError("購買天數不正確");
                PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Mall_TimeValError"));
            }
        }
        else
        {
            PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Popup_NetCheckFail"));
            yield break;
        }
    }

    /// <summary>
    /// Unlike the background purchase, success here is an empty or missing "info" rather than a
    /// status field. FxUseJson is refetched and awaited before GetExpiryDate, so the panel shows
    /// the new expiry; the background list is also marked stale.
    /// </summary>
    private IEnumerator IE_BuyEffectAndSoundItem(string p_SelectItemKey, int p_time_val)
    {
        string _res = null;

        WWWForm _form = new WWWForm();
        _form.AddField("token", selectPlayerToken);
        _form.AddField("i18n_index", p_SelectItemKey);
        _form.AddField("time_val", p_time_val);
        _form.AddField("action", "purchase");
        _form.AddField("price_json", "1");
        _form.AddField("game_type", "calsatro"); WWW _www = new WWW(ServerIpControl.FxPersonal_IP, _form);
        yield return _www;
        _res = _www.text;
        print("商城購買回傳" + _res);
        if (!string.IsNullOrEmpty(_res))
        {
            SimpleJSON.JSONNode _Json = new SimpleJSON.JSONNode();
            _Json = SimpleJSON.JSON.Parse(_res);
            string _info = (string)_Json["info"];

            if (string.IsNullOrEmpty(_info))
            {
                print("購買完成");
                StartCoroutine(IE_ReflashVPoint());
                yield return StartCoroutine(IE_ReflashFxUseJson());
                string _expiryDate = GetExpiryDate(p_SelectItemKey);
                itemDescription.ReflashExpiryDate(_expiryDate);
                isReSetMallBackgroundJson = true;
                PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Mall_PurchaseSuccess"));
            }
            else if (_info == "time_val error")
            {
                Debug.LogError("購買天數不正確");
                PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Mall_TimeValError"));
            }
            else if (_info == "member vpoint insufficient")
            {
                Debug.LogError("V幣不夠");
                PopupSystem.DisplayYesNoMessage(ScriptLocalization.Get("Mall_VPointInsufficient"), OnOpenStoredValue);
            }
            else if (_info == "day error")
            {
                Debug.LogError("續費不能超過一年");
                PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Mall_DayError"));
            }
        }
        else
        {
            PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Popup_NetCheckFail"));
            yield break;
        }
    }

    /// <summary>
    /// Polls the balance and writes the "vpoint" string into VcoinText; several of these can run at
    /// once, and the last to finish sets the text.
    /// </summary>
    private IEnumerator IE_ReflashVPoint()
    {
        string _res = null;
        int counter = 0;
        while (_res == null && counter < 100)
        {
            _res = API.VPointGet(selectPlayerToken);
            ++counter;
            yield return new WaitForSeconds(WWWWaitTime);
        }
        if (!string.IsNullOrEmpty(_res))
        {
            SimpleJSON.JSONNode _Json = new SimpleJSON.JSONNode();
            _Json = SimpleJSON.JSON.Parse(_res);
            string _vPoint = (string)_Json["vpoint"];
            VcoinText.text = _vPoint;
        }
        else
        {
            PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Popup_NetCheckFail"));
            yield break;
        }
    }

    private void OnDeleteBackgroundItemEvent(string p_gameVal)
    {
        StartCoroutine(IE_OnDelBackgroundItemEvent(p_gameVal));
    }

    /// <summary>
    /// Asks the server to delete the player's background selection for the given game value. On
    /// status "1" it marks both background caches stale, waits for the PlayerSetting view to
    /// reload, then closes the panel. The loading overlay is turned off on every path.
    /// </summary>
    private IEnumerator IE_OnDelBackgroundItemEvent(string p_gameVal)
    {
        PopupSystem.LoadingEnable();
        WWWForm _form = new WWWForm();
        _form.AddField("is_del", "1");
        _form.AddField("gam_val", p_gameVal);
        _form.AddField("token", selectPlayerToken);
        WWW _www = new WWW(ServerIpControl.FxDelBackground_IP, _form);
        yield return _www;
        string _res = _www.text;
        var _Json = SimpleJSON.JSONNode.Parse( _www.text );
        if (!string.IsNullOrEmpty(_res))
        {
            string _status = (string)_Json["status"];
            if (_status == "1")
            {
                print("切換完成");
                isResetUseBackgroundJsom = true;
                isReSetMallBackgroundJson = true;
                yield return StartCoroutine(IE_SetPlayerSettingThirdItems());
                itemDescription.OnClose(false);
            }
            PopupSystem.LoadingDisable();
        }
        else
        {
            PopupSystem.LoadingDisable();
            PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Popup_NetCheckFail"));
            yield break;
        }
    }

    /// <summary>
    /// Routes by key prefix like OnBuyItemEvent; the game value says which game target the item
    /// applies to.
    /// </summary>
    private void OnUseItemEvent(string p_SelectItemKey, string p_game_val, string p_used_type)
    {
        print("使用物品 : " + p_SelectItemKey + "  遊戲類型 " + p_game_val + " 音效分類 " + p_used_type);
        if (p_SelectItemKey.Contains("fx_.vid") || p_SelectItemKey.Contains("fx_.wav"))
        {
            StartCoroutine(IE_UseEffectAndSoundItem(p_SelectItemKey, p_game_val, p_used_type));
        }
        else if (p_SelectItemKey.Contains("fx_.bak") || p_SelectItemKey.Contains("fx_.dbg") || p_SelectItemKey.Contains("fx_.mbg"))
        {
            StartCoroutine(IE_UseBackgroundItem(p_SelectItemKey, p_game_val, p_used_type));
        }


    }

    /// <summary>
    /// Status "1" means applied; as with deletion, both background caches are marked stale and the
    /// view reloads before the panel closes. Failures are told apart by "info", and the overlay is
    /// turned off on every path that gets a response.
    /// </summary>
    private IEnumerator IE_UseBackgroundItem(string p_SelectItemKey, string p_game_val, string p_used_type)
    {
        PopupSystem.LoadingEnable();
        string _res = null;
        WWWForm _form = new WWWForm();
        _form.AddField("token", selectPlayerToken);
        _form.AddField("img_index", p_SelectItemKey);
        _form.AddField("gam_val", p_game_val);
        _form.AddField("crk_01g_cup", "t");
        WWW _www = new WWW(ServerIpControl.FxUseBackground_IP, _form);
        yield return _www;
        _res = _www.text;
        print("img_index " + p_SelectItemKey + "\np_game_val " + p_game_val + "\n使用背景回傳" + _res);
        if (!string.IsNullOrEmpty(_res))
        {
            SimpleJSON.JSONNode _Json = new SimpleJSON.JSONNode();
            _Json = SimpleJSON.JSON.Parse(_res);
            string _info = (string)_Json["info"];
            string _status = (string)_Json["status"];
            if (_status == "1")
            {
                print("切換完成");
                isResetUseBackgroundJsom = true;
                isReSetMallBackgroundJson = true;
                yield return StartCoroutine(IE_SetPlayerSettingThirdItems());
                itemDescription.OnClose(false);

            }
            else if (_info == "img time expired")
            {
                Debug.LogError("已經過期");
                PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Mall_PassedExpiryDate"));
            }
            else if (_info == "img is null")
            {
                Debug.LogError("用戶沒有這個背景無法啟用");
                PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Mall_CantUseError"));
            }
            PopupSystem.LoadingDisable();

        }
        else
        {
            PopupSystem.LoadingDisable();
            PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Popup_NetCheckFail"));
            yield break;
        }
    }

    /// <summary>
    /// used_type is sent only when non-empty, for sound categories; success is an empty "info".
    /// Success marks playerSettingFxJson stale so the reload shows the new used flags.
    /// </summary>
    private IEnumerator IE_UseEffectAndSoundItem(string p_SelectItemKey, string p_game_val, string p_used_type)
    {
        string _res = null;
        WWWForm _form = new WWWForm();
        _form.AddField("token", selectPlayerToken);
        _form.AddField("i18n_index", p_SelectItemKey);
        _form.AddField("gam_val", p_game_val);
        if (!string.IsNullOrEmpty(p_used_type))
        {
            _form.AddField("used_type", p_used_type);
        }
        _form.AddField("action", "used");
        WWW _www = new WWW(ServerIpControl.FxPersonal_IP, _form);
        yield return _www;
        _res = _www.text;
        print("使用物品回傳" + _res);
        if (!string.IsNullOrEmpty(_res))
        {
            SimpleJSON.JSONNode _Json = new SimpleJSON.JSONNode();
            _Json = SimpleJSON.JSON.Parse(_res);
            string _info = (string)_Json["info"];
            if (string.IsNullOrEmpty(_info))
            {
                print("切換完成");
                isResetFourClassJson = true;
                yield return StartCoroutine(IE_SetPlayerSettingThirdItems());
                itemDescription.OnClose(false);

            }
            else if (_info == "can only be used gam_crk")
            {
                Debug.LogError("特效只能用在Cricket");
                PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Mall_ UsedGamCricketError"));
            }
            else if (_info == "game target error")
            {
                Debug.LogError("遊戲類型只能是gam_01g, gam_crk, gam_cup");
                PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Mall_GameTargetError"));
            }
            else if (_info == "no purchase")
            {
                Debug.LogError("沒有購買不能使用");
                PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Mall_CantUseError"));
            }
            else if (_info == "gam_val error")
            {
                Debug.LogError("這個特效，音效或是圖片不是用這個遊戲");
                PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Mall_GameValError"));
            }
            else if (_info == "used_type null")
            {
                Debug.LogError("音效參數不全");
                PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Mall_UsedTypeNull"));
            }
            else if (_info == "wav type error")
            {
                Debug.LogError("音效類型只能是單倍 雙倍 三倍或Miss");
                PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Mall_WavTypeNull"));
            }
            else if (_info == "passed its expiry_date")
            {
                Debug.LogError("已經過期");
                PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Mall_PassedExpiryDate"));
            }
        }
        else
        {
            PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Popup_NetCheckFail"));
            yield break;
        }
    }
    #endregion

    #region OnSaveCustomText
    public void OnSaveCustomText()
    {
        print("保存自訂義文字 " + customInputField.text);
        StartCoroutine(IE_SaveCustomText());
    }
    /// <summary>
    /// Uses the same third-class to "fx_.txt.*" mapping as SetCustomText. Empty input calls the
    /// delete endpoint without a text field; otherwise the set endpoint gets the text. Any
    /// non-empty response counts as success.
    /// </summary>
    private IEnumerator IE_SaveCustomText()
    {
        string _res = string.Empty;

        string _type = string.Empty;
        switch (selectThirdClass)
        {
            case "Bull":
                _type = "fx_.txt.bul";
                break;
            case "DBull":
                _type = "fx_.txt.dbl";
                break;
            case "HatTrick":
                _type = "fx_.txt.htk";
                break;
            case "HighTon":
                _type = "fx_.txt.htn";
                break;
            case "LowTon":
                _type = "fx_.txt.ltn";
                break;
            case "ThreeInABed":
                _type = "fx_.txt.bed";
                break;
            case "ThreeInTheBlack":
                _type = "fx_.txt.bak";
                break;
            case "Ton80":
                _type = "fx_.txt.ton";
                break;
            case "WhiteHorse":
                _type = "fx_.txt.whs";
                break;
        }

        string _Ip = string.Empty;
        if (string.IsNullOrEmpty(customInputField.text))
        {
            _Ip = ServerIpControl.FxDeleteCustomText_IP;
        }
        else
        {
            _Ip = ServerIpControl.FxSetCustomText_IP;
        }

        WWWForm _form = new WWWForm();
        _form.AddField("token", selectPlayerToken);
        _form.AddField("type", _type);
        if (!string.IsNullOrEmpty(customInputField.text))
        {
            _form.AddField("text", customInputField.text);
        }

        WWW _www = new WWW(_Ip, _form);
        yield return _www;
        _res = _www.text;
        print("設定自訂文字回傳" + _res);
        if (!string.IsNullOrEmpty(_res))
        {
            PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Mall_SetSuccess"));
        }
        else
        {
            PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Popup_NetCheckFail"));
        }

        // Set on every outcome, so the next CustomText visit refetches the saved texts.
        isResetUseBackgroundJsom = true;
    }
    #endregion

    #region OnOpenStoredValue

    public void OnOpenStoredValue()
    {
        print("前往儲值");
        StartCoroutine(IE_OnOpenStoredValue());
    }

    /// <summary>
    /// The top-up page takes only three language codes, so others are sent as "en-us". After
    /// opening it, the balance is refreshed once, 4 s later.
    /// </summary>
    private IEnumerator IE_OnOpenStoredValue()
    {
        string _lang = GetLanguage();
        if (_lang != "zh-tw" && _lang != "zh-cn" && _lang != "en-us")
            _lang = "en-us";

        Application.OpenURL(ServerIpControl.StoredValue_IP + "?token=" + selectPlayerToken + "&appid=mileria&lang=" + _lang);
        yield return new WaitForSeconds(4);
        StartCoroutine(IE_ReflashVPoint());
    }


    #endregion

    #region Close Class Open Class

    /// <summary>
    /// Scaling to zero hides the category menus and grid while their objects stay active; ShowClass
    /// restores scale one.
    /// </summary>
    public void CloseClass()
    {
        firstAndSceondClassObj.localScale = Vector3.zero;
        thirdClassObj.localScale = Vector3.zero;
        fourClassObj.transform.localScale = Vector3.zero;
    }

    public void ShowClass()
    {
        firstAndSceondClassObj.localScale = Vector3.one;
        thirdClassObj.localScale = Vector3.one;
        fourClassObj.transform.localScale = Vector3.one;
    }
    #endregion
}
