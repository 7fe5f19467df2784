/*
 * Drives the item detail panel in one of two modes. The mall SetData overload shows price and
 * duration toggles with buy or extension controls, while the player setting overload shows
 * per-game use buttons. Both modes store the key, the extra parameter and the expiry string, lay
 * out the frame, load a preview image by key substrings and show a play tip for playable keys.
 * Button handlers report back through the three delegates given to Init, which must run before any
 * handler fires. Playing a preview sets isPlayPreview until the sound, background or video ends,
 * which blocks a second preview in the meantime, and toggles the class UI through
 * MallSystem.instance.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

using System;

public class Mall_ItemDescription : MonoBehaviour {
    /// <summary>
    /// 項目Key值
    /// </summary>
    [SerializeField]
    private string m_key;

    /// <summary>
    /// 附加參數
    /// </summary>
    [SerializeField]
    private string m_addtion;

    /// <summary>
    /// 使用期限時間
    /// </summary>
    [SerializeField]
    private string m_expiryDate;

    /// <summary>
    /// 購買的天數
    /// </summary>
    [SerializeField]
    private int[] buyItemDays;

    /// <summary>
    /// 預覽
    /// </summary>
    [SerializeField]
    private RawImage previewTexture;

    /// <summary>
    /// 第三個Class
    /// </summary>
    [SerializeField]
    private string selectThirdClass;

    /// <summary>
    /// 項目名稱
    /// </summary>
    [SerializeField]
    private Text itemName;

    /// <summary>
    /// 使用期限
    /// </summary>
    [SerializeField]
    private Text periodUseTimeText;

    /// <summary>
    /// 商品預覽
    /// </summary>
    [SerializeField]
    private RawImage itemPreview;

    /// <summary>
    /// Indexed in step with itemDaysText and priceToggles: toggle i buys buyItemDays[i] at the
    /// price shown in itemPricesText[i].
    /// </summary>
    [SerializeField]
    private Text[] itemPricesText;

    [SerializeField]
    private Text[] itemDaysText;

    [SerializeField]
    private Toggle[] priceToggles;

    [SerializeField]
    private GameObject mallItemsObj;
    [SerializeField]
    private GameObject extensionObj;
    [SerializeField]
    private GameObject hasItemObj;
    [SerializeField]
    private GameObject buyObj;
    [SerializeField]
    private Transform previewTransform;


    [SerializeField]
    private GameObject playTipObj;
    [SerializeField]
    private GameObject playerSettingitemsObj;
    /// <summary>
    /// Use buttons indexed like the game numbers in OnSetUseGame: 0 for OI, 1 for Cricket, 2 for
    /// CountUp.
    /// </summary>
    [SerializeField]
    private GameObject[] useGameObjs;

    [SerializeField]
    private UTweenScale fadeIn;
    [SerializeField]
    private UTweenScale fadeOut;

    public delegate void BuyItemDelegate(string p_SelectItemKey, int p_time_val);
    BuyItemDelegate BuyItemEvent;

    public delegate void UseItemDelegate(string p_SelectItemKey, string p_game_val, string p_used_type);
    UseItemDelegate UseItemEvent;

    public delegate void DeleteItemDelegate(string p_game_val);
    DeleteItemDelegate deleteItemEvent;

    [SerializeField]
    private MoviePlay videoMoviePlay;

    [SerializeField]
    private Transform videoManagerTransform;

    /// <summary>
    /// Set while a sound, dynamic background or video preview is playing; OnPlayPreview ignores
    /// calls until it is cleared.
    /// </summary>
    private bool isPlayPreview = false;

    /// <summary>
    /// True when itemPreview holds a texture loaded from a file, which is destroyed before the next
    /// preview is loaded; the Resources texture used for wav keys is not destroyed here.
    /// </summary>
    private bool isPreivewIsSteammingAssets;

    /// <summary>
    /// Per-game use flags from the player setting call; OnSetUseGame reads them to choose between a
    /// use call and a delete call.
    /// </summary>
    private bool[] itemIsUse;

    [SerializeField]
    private Transform closeTransform;

    [SerializeField]
    private Transform dynamicBackgroundParent;

    [SerializeField]
    private GameObject MaskObj;

    [SerializeField]
    private RectTransform frameRectTransfrom;

    void Start() {

    }

    void Update() {

    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="p_BuyCallBack">購買按下事件</param>
    /// <param name="p_useCallBak">使用按下事件</param>
    /// <param name="p_deleteItemEvent">刪除項目事件</param>
    public void Init(BuyItemDelegate p_BuyCallBack, UseItemDelegate p_useCallBak, DeleteItemDelegate p_deleteItemEvent) {
        BuyItemEvent = p_BuyCallBack;
        UseItemEvent = p_useCallBak;
        deleteItemEvent = p_deleteItemEvent;

        // The panel starts hidden at zero scale, with the dynamic background holder and the mask
        // off; OnShow enables the fadeIn tween to bring it up.
        transform.localScale = Vector3.zero;
        dynamicBackgroundParent.gameObject.SetActive(false);
        MaskObj.SetActive(false);
    }

    /// <summary>
    /// 設定資料 購買
    /// </summary>
    /// <param name="p_itemKey">商品Key</param>
    /// <param name="p_itemName">商品名稱</param>
    /// <param name="p_previewUrl">預覽Url</param>
    /// <param name="p_itemPrice">項目價錢</param>
    /// <param name="p_itemDays">項目天數</param>
    /// <param name="p_addtion">附加參數</param>
    /// <param name="p_expiryDate">使用期限時間</param>
    public void SetData(string p_itemKey, string p_itemName, string p_previewUrl, int[] p_itemPrice, int[] p_itemDays, string p_addtion, string p_expiryDate) {
        print("設定資料 商城" + p_expiryDate);

        m_key = p_itemKey;
        m_addtion = p_addtion;
        m_expiryDate = p_expiryDate;

        mallItemsObj.SetActive(true);
        playerSettingitemsObj.SetActive(false);

        itemName.text = p_itemName;

        SetMallUI();

        // Expects p_itemPrice and p_itemDays to have at least as many entries as there are price
        // and day labels.
        for (int i = 0; i < itemPricesText.Length; i++) {
            itemPricesText[i].text = p_itemPrice[i].ToString();
        }

        buyItemDays = new int[itemDaysText.Length];

        for (int i = 0; i < itemDaysText.Length; i++) {
            // A duration of 0 is displayed as ∞, but it is still passed as 0 to the buy callback.
            if (p_itemDays[i] == 0) {
                itemDaysText[i].text = "∞";
            } else {
                itemDaysText[i].text = p_itemDays[i].ToString();
            }
            buyItemDays[i] = p_itemDays[i];
        }
        // The first duration option is selected each time the panel is filled.
        priceToggles[0].isOn = true;

        SetperiodUseTime();
        ChangeButton();

        // The preview loads asynchronously and reads m_key, so the key must be stored before this
        // starts.
        StartCoroutine(IE_SetPreview(p_previewUrl));
        SetPlayTip();
    }

    /// <summary>
    /// Fixed layout for mall mode; SetPlayerSettingUI widens the frame and the preview and moves
    /// the close button for player setting mode.
    /// </summary>
    private void SetMallUI() {
        closeTransform.localPosition = new Vector3(438.0f, 448.0f, 0.0f);
        previewTransform.GetComponent<RectTransform>().sizeDelta = new Vector2(882, 550);
        previewTransform.localPosition = new Vector3(0, 109, 0);
        frameRectTransfrom.sizeDelta = new Vector2(1000.0f, 1023.0f);
    }

    private void SetPlayerSettingUI() {
        closeTransform.localPosition = new Vector3(533.0f, 448.0f, 0.0f);
        previewTransform.GetComponent<RectTransform>().sizeDelta = new Vector2(1077, 672);
        previewTransform.localPosition = new Vector3(0, 51, 0);
        frameRectTransfrom.sizeDelta = new Vector2(1179.0f, 1023.0f);
    }

    /// <summary>
    /// 設定資料 玩家設定
    /// </summary>
    /// <param name="p_itemKey">商品Key</param>
    /// <param name="p_itemName">商品名稱</param>
    /// <param name="p_previewUrl">預覽Url</param>
    /// <param name="p_expiryDate">使用期限時間</param>
    public void SetData(string p_itemKey, string p_itemName, string p_previewUrl, string p_expiryDate, string p_selectThirdClass, string p_addtion, bool[] p_itemIsUse) {
        print("設定資料 玩家設定");

        m_key = p_itemKey;
        m_addtion = p_addtion;
        m_expiryDate = p_expiryDate;
        selectThirdClass = p_selectThirdClass;

        mallItemsObj.SetActive(false);
        playerSettingitemsObj.SetActive(true);

        itemName.text = p_itemName;
        itemIsUse = p_itemIsUse;

        SetPlayerSettingUI();

        // Used games get a green button and the others a white one; useGameObjs needs at least as
        // many entries as p_itemIsUse.
        for (int i = 0; i < p_itemIsUse.Length; i++) {
            if (p_itemIsUse[i] == true) {
                useGameObjs[i].GetComponent<Image>().color = Color.green;
            } else {
                useGameObjs[i].GetComponent<Image>().color = Color.white;
            }
        }

        // For the WhiteHorse class, only button 1 (Cricket) stays visible.
        if (p_selectThirdClass == "WhiteHorse") {
            useGameObjs[0].SetActive(false);
            useGameObjs[2].SetActive(false);
        } else {
            useGameObjs[0].SetActive(true);
            useGameObjs[2].SetActive(true);
        }

        SetperiodUseTime();

        StartCoroutine(IE_SetPreview(p_previewUrl));
        SetPlayTip();
    }

    private void SetPlayTip() {
        // The play tip shows only for the key kinds that OnPlayPreview can play.
        if (m_key.Contains("fx_.wav") || m_key.Contains("fx_.dbg") || m_key.Contains("fx_.vid")) {
            playTipObj.SetActive(true);
        } else {
            playTipObj.SetActive(false);
        }
    }

    IEnumerator IE_SetPreview(string p_previewUrl) {
        // Releases the file texture from the last preview and clears the image before the new
        // load, so a key that matches no branch leaves the preview empty.
        if (isPreivewIsSteammingAssets) {
            Destroy(itemPreview.texture);
        }
        itemPreview.texture = null;

        if (m_key.Contains("fx_.wav")) {
            isPreivewIsSteammingAssets = false;

            itemPreview.texture = Resources.Load("Mall/MusicPreview") as Texture2D;

        } else if (m_key.Contains("fx_.bak")) {
            // Reads only the cached file at the same path the tile writes its downloads to;
            // nothing is downloaded here.
            WWW _www = new WWW("file:///" + Application.persistentDataPath + "/Mall/" + p_previewUrl + ".png");

            yield return _www;

            itemPreview.texture = _www.texture;
            isPreivewIsSteammingAssets = true;

        } else if (m_key.Contains("fx_.dbg")) {
            WWW _www = new WWW("file:///" + Application.persistentDataPath + "/Mall/" + p_previewUrl + ".png");

            yield return _www;

            itemPreview.texture = _www.texture;
            isPreivewIsSteammingAssets = true;

        } else if (m_key.Contains("fx_.vid")) {
            WWW _www = new WWW("file:///" + Application.persistentDataPath + "/Mall/" + p_previewUrl + ".jpg");

            yield return _www;

            itemPreview.texture = _www.texture;
            isPreivewIsSteammingAssets = true;

        }
    }

    //購買
    public void OnBuy() {
        // Buys with the duration of the first toggle that is on; if no toggle is on, no callback
        // runs.
        for (int i = 0; i < priceToggles.Length; i++) {
            if (priceToggles[i].isOn) {
                print("購買" + itemPricesText[i].text);

                BuyItemEvent(m_key, buyItemDays[i]);
                break;
            }
        }
    }

    /// <summary>
    /// Replaces the expiry string and refreshes the buttons and the label from it, without
    /// reloading anything else.
    /// </summary>
    public void ReflashExpiryDate(string p_expiryDate) {
        m_expiryDate = p_expiryDate;

        ChangeButton();
        SetperiodUseTime();
    }

    /// <summary>
    /// A non-empty m_expiryDate must parse with DateTime.Parse. The label's parent is hidden when
    /// there is no date or when its year is past 2060; any earlier year shows the string as stored.
    /// </summary>
    private void SetperiodUseTime() {
        if (string.IsNullOrEmpty(m_expiryDate)) {
            periodUseTimeText.transform.parent.gameObject.SetActive(false);
        } else {
            if (DateTime.Parse(m_expiryDate).Year > 2060) {
                periodUseTimeText.transform.parent.gameObject.SetActive(false);
            } else {
                periodUseTimeText.transform.parent.gameObject.SetActive(true);
                periodUseTimeText.text = m_expiryDate;
            }
        }
    }

    //改變按鈕
    private void ChangeButton() {

        // Three states: no expiry shows the buy control, a year past 2060 shows the owned marker,
        // and any other date shows the extension control.
        if (string.IsNullOrEmpty(m_expiryDate)) {
            extensionObj.SetActive(false);
            buyObj.SetActive(true);
            hasItemObj.SetActive(false);
        } else {
            buyObj.SetActive(false);

            if (DateTime.Parse(m_expiryDate).Year > 2060) {
                extensionObj.SetActive(false);
                hasItemObj.SetActive(true);
            } else {
                extensionObj.SetActive(true);
                hasItemObj.SetActive(false);
            }
        }
    }

    public void OnSetUseGame(string p_useGame) {
        print("使用的遊戲 " + p_useGame);
        string _usedGameName = string.Empty;
        int _isUsedInt = -1;
        // p_useGame is expected to be OI, Cricket or CountUp, which map to a use-flag index and a
        // game value; for example, Cricket gives index 1 and gam_crk.
        switch (p_useGame) {
            case "OI":
            _isUsedInt = 0;
            _usedGameName = "gam_01g";
                break;

            case "Cricket":
            _isUsedInt = 1;
            _usedGameName = "gam_crk";
                break;

            case "CountUp":
            _isUsedInt = 2;
            _usedGameName = "gam_cup";
                break;
        }

        // Computed for every key, though it is non-empty only for the four sound class names.
        string _usedType = GetSoundUsedType();

        // For bak, dbg and mbg keys the button toggles: a game already marked as used gets a
        // delete call, otherwise a use call; every other key always sends a use call.
        if (m_key.Contains("fx_.bak") || m_key.Contains("fx_.dbg") || m_key.Contains("fx_.mbg")) {
            if (itemIsUse[_isUsedInt]) {
                //刪除
                deleteItemEvent(_usedGameName);
            } else {
                UseItemEvent(m_key, _usedGameName, _usedType);
            }
        } else {
            UseItemEvent(m_key, _usedGameName, _usedType);
        }
    }

    private string GetSoundUsedType() {
        string _result = string.Empty;

        // Any other selectThirdClass value gives an empty string.
        switch (selectThirdClass) {
            case "Single":
                _result = "fx_.wav.sle";
                break;

            case "Double":
                _result = "fx_.wav.dle";
                break;

            case "Triple":
                _result = "fx_.wav.tle";
                break;

            case "Miss":
                _result = "fx_.wav.mis";
                break;
        }
        return _result;
    }

    public void OnShow() {
        fadeIn.enabled = true;
    }

    /// <summary>
    /// 關閉
    /// </summary>
    /// <param name="p_immediately">立刻關閉</param>
    public void OnClose(bool p_immediately = false) {
        print("關閉");
        fadeOut.enabled = true;
    }

    public void OnPlayPreview() {
        print("播放預覽");

        // Blocks a new preview while one is still running.
        if (isPlayPreview) return;

        if (m_key.Contains("fx_.wav")) {
            StartCoroutine(IE_PlayWav());
        } else if (m_key.Contains("fx_.dbg")) {
            StartCoroutine(IE_PlayDynamicBackground());
        } else if (m_key.Contains("fx_.vid")) {
            StartCoroutine(IE_OnPlayEffect());
        }
    }

    IEnumerator IE_PlayWav() {
        print("播放音效");
        isPlayPreview = true;
        Game.PlayAudio(m_key);

        // Waits one frame at a time until the AudioSource on /initObject stops playing, then
        // clears the flag and restores the play tip.
        AudioSource _source = GameObject.Find("/initObject").GetComponent<AudioSource>();
        playTipObj.SetActive(false);

        while (_source.isPlaying) {
            yield return null;
        }

        isPlayPreview = false;
        playTipObj.SetActive(true);
    }

    IEnumerator IE_PlayDynamicBackground() {
        print("播放背景");
        isPlayPreview = true;

        // Hides the class UI and shows the mask and the holder while the prefab plays for a fixed
        // five seconds, then restores them and destroys the instance.
        MallSystem.instance.CloseClass();

        dynamicBackgroundParent.gameObject.SetActive(true);
        MaskObj.gameObject.SetActive(true);

        GameObject _obj = GameObject.Instantiate(Resources.Load("Prefabs/Background/" + CustomBG.GetDynamicBackgroundPath(m_key))) as GameObject;
        _obj.transform.SetParent(dynamicBackgroundParent, false);

        yield return new WaitForSeconds(5);

        MallSystem.instance.ShowClass();

        dynamicBackgroundParent.gameObject.SetActive(false);
        MaskObj.gameObject.SetActive(false);
        isPlayPreview = false;

        GameObject.Destroy(_obj);
    }

    IEnumerator IE_OnPlayEffect() {
        print("播放特效");
        MallSystem.instance.ShowClass();

        isPlayPreview = true;
        playTipObj.SetActive(false);

        MaskObj.gameObject.SetActive(true);

        // The extra parameter MovieMerge selects the Custom/MovieMerge shader for the effect mesh;
        // any other value selects Sprites/Default.
        if (m_addtion == "MovieMerge") {
            videoMoviePlay.effect.GetComponent<MeshRenderer>().material.shader = Shader.Find("Custom/MovieMerge");
        } else {
            videoMoviePlay.effect.GetComponent<MeshRenderer>().material.shader = Shader.Find("Sprites/Default");
        }

        // Plays Effect/<key>.mp4, then subscribes MovieStop so that Stop runs when the player
        // raises EndHandler.
        videoMoviePlay.effPlay("Effect/" + m_key + ".mp4");

        //播放完註冊停止
        videoMoviePlay.EndHandler += new EventHandler(MovieStop);

        yield return null;
    }

    void MovieStop(object sender, EventArgs e) {
        Stop();
    }

    //停止
    public void Stop() {
        // Only an unfinished video is unsubscribed and stopped. Removing a new delegate instance
        // works because delegate equality compares the target and the method. An exception from
        // effStop is logged, and the cleanup below still runs.
        if (!videoMoviePlay.m_bFinish) {
            videoMoviePlay.EndHandler -= new EventHandler(MovieStop);
            try {
                videoMoviePlay.effStop();
            } catch (Exception ex) {
                Debug.Log(ex.Message);
            }
        }

        // This cleanup runs in both cases, restoring the mask, the play tip, the flag and the
        // class UI.
        MaskObj.gameObject.SetActive(false);
        playTipObj.SetActive(true);

        isPlayPreview = false;

        MallSystem.instance.ShowClass();
    }
}
