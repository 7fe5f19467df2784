/*
 * Shows one mall item tile. SetData parses the item's JSON, fills the name and price labels, and
 * shows or hides the buy control and the per-game markers; ChangePreview then picks a preview
 * image from substrings of the item key. Preview images come either from a fixed Resources texture
 * or from files cached under persistentDataPath/Mall, which are first downloaded from a
 * ServerIpControl address when the file is absent. Init must run before OnShowDescription, because
 * the click handler forwards every stored field to the delegate passed in there. The preview paths
 * share the flag isPreivewIsSteammingAssets, so a texture loaded from a file is destroyed before
 * it is replaced.
 */
using System.Collections;
using System;

using UnityEngine;
using UnityEngine.UI;

using I2.Loc.SimpleJSON;

public class Mall_FourItem : MonoBehaviour {
    /// <summary>
    /// Prices for each duration option, kept in step with m_Days index by index; SetData replaces
    /// both with new three-entry arrays.
    /// </summary>
    [SerializeField]
    private int[] m_price = new int[3];
    [SerializeField]
    private int[] m_Days = new int[3];

    [SerializeField]
    private Text itemNameText;
    [SerializeField]
    private Text priceText;
    [SerializeField]
    private GameObject buyObj;
    [SerializeField]
    private RawImage itemIcon;

    /// <summary>
    /// 商品型態
    /// </summary>
    [Space(10)]
    [Header("DATA")]
    [SerializeField]
    private string firstClassType;
    [SerializeField]
    private string m_key;
    [SerializeField]
    private string m_name;
    [SerializeField]
    private string m_addtion;
    [SerializeField]
    private string m_previewUrl;

    [SerializeField]
    private int m_index;

    /// <summary>
    /// Set by Init and invoked without a null check in OnShowDescription, so Init has to run first.
    /// </summary>
    private ShowItemDescriptionDelegate ShowItemDescriptionEvent;

    [SerializeField]
    private GameObject[] gameSelects;
    /// <summary>
    /// The same array reference passed to SetData; it drives gameSelects and is handed on unchanged
    /// to the description callback.
    /// </summary>
    private bool[] itemIsUsed;

    /// <summary>
    /// True when itemIcon holds a texture created from a loaded file, which this component owns and
    /// destroys before swapping; the Resources texture sets it false and is not destroyed.
    /// </summary>
    private bool isPreivewIsSteammingAssets;


    void Start() {

    }

    void Update() {

    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="p_index">商品編號</param>
    /// <param name="p_function">商品詳細開啟事件</param>
    public void Init(int p_index, ShowItemDescriptionDelegate p_function) {
        ShowItemDescriptionEvent = p_function;
        m_index = p_index;
    }

    /// <summary>
    /// 設定商品狀態
    /// </summary>
    /// <param name="p_key">Key值</param>
    /// <param name="p_json">商品資料</param>
    /// <param name="p_selectFirstClass">商品型態</param>
    /// <param name="p_itemIsUsed">商品裝備狀態</param>
    public void SetData(string p_key, string p_json, string p_selectFirstClass, bool[] p_itemIsUsed) {
        JSONNode _json = new JSONNode();
        _json = JSON.Parse(p_json);
        m_key = p_key;
        m_name = _json["name"];
        m_previewUrl = _json["url"];
        // When price_array is not empty, it is expected to hold at least three entries whose time
        // and price parse as integers; with an empty array, the previous prices, days and price
        // label stay as they were.
        if (_json["price_array"].Count > 0) {
            m_Days = new int[3];
            m_Days[0] = int.Parse(_json["price_array"][0]["time"]);
            m_Days[1] = int.Parse(_json["price_array"][1]["time"]);
            m_Days[2] = int.Parse(_json["price_array"][2]["time"]);

            m_price = new int[3];
            m_price[0] = int.Parse(_json["price_array"][0]["price"]);
            m_price[1] = int.Parse(_json["price_array"][1]["price"]);
            m_price[2] = int.Parse(_json["price_array"][2]["price"]);

            // The label shows the price of the first 30-day option, or else of the first option.
            // Example: times 7, 30, 90 with prices 50, 120, 300 give index 1 and the label 120,
            // while times 7, 14, 90 give the label 50.
            int _days30Int = -1;
            for (int i = 0; i < m_Days.Length; i++) {
                if (m_Days[i] == 30) {
                    _days30Int = i;
                    break;
                }
            }

            if (_days30Int != -1) {
                priceText.text = m_price[_days30Int].ToString();
            } else {
                priceText.text = m_price[0].ToString();
            }
        }
        // This overload takes the key as a parameter and always clears the extra parameter, unlike
        // the overload below, which reads both the key and addtion from the JSON.
        m_addtion = string.Empty;

        firstClassType = p_selectFirstClass;

        itemNameText.text = m_name;

         // The buy control is shown only when the first-level class is exactly "Mall".
         buyObj.SetActive(p_selectFirstClass == "Mall" ? true : false);

        itemIsUsed = p_itemIsUsed;
        // p_itemIsUsed needs at least as many entries as gameSelects; each marker is shown for a
        // true entry.
        for (int i = 0; i < gameSelects.Length; i++) {
            gameSelects[i].SetActive(p_itemIsUsed[i]);
        }


        ChangePreview();
    }

    /// <summary>
    /// Works like the overload above, but takes the key from the JSON field i18n_index and the
    /// extra parameter from addtion, falling back to an empty string when that field is absent or
    /// empty.
    /// </summary>
    public void SetData(string p_json, string p_selectFirstClass, bool[] p_itemIsUsed) {
        JSONNode _json = new JSONNode();
        _json = JSON.Parse(p_json);
        m_key = _json["i18n_index"];
        m_name = _json["name"];
        m_previewUrl = _json["url"];
        if (_json["price_array"].Count > 0) {
            m_Days = new int[3];
            m_Days[0] = int.Parse(_json["price_array"][0]["time"]);
            m_Days[1] = int.Parse(_json["price_array"][1]["time"]);
            m_Days[2] = int.Parse(_json["price_array"][2]["time"]);

            m_price = new int[3];
            m_price[0] = int.Parse(_json["price_array"][0]["price"]);
            m_price[1] = int.Parse(_json["price_array"][1]["price"]);
            m_price[2] = int.Parse(_json["price_array"][2]["price"]);

            int _days30Int = -1;
            for (int i = 0; i < m_Days.Length; i++) {
                if (m_Days[i] == 30) {
                    _days30Int = i;
                    break;
                }
            }

            if (_days30Int != -1) {
                priceText.text = m_price[_days30Int].ToString();
            } else {
                priceText.text = m_price[0].ToString();
            }
        }
        if (!string.IsNullOrEmpty(_json["addtion"])) {
            m_addtion = _json["addtion"];
        } else {
            m_addtion = string.Empty;
        }

        firstClassType = p_selectFirstClass;

        itemNameText.text = m_name;

        buyObj.SetActive(p_selectFirstClass == "Mall" ? true : false);

        itemIsUsed = p_itemIsUsed;
        for (int i = 0; i < gameSelects.Length; i++) {
            gameSelects[i].SetActive(p_itemIsUsed[i]);
        }


        ChangePreview();
    }

    private void ChangePreview() {
        // Stops any preview load still running for earlier data, so a slow download or file read
        // cannot overwrite the icon of the item set now.
        StopAllCoroutines();
        // Branches are tested in order on substrings, so a key is handled by the first marker it
        // contains; a key with none of them leaves the icon unchanged.
        if (m_key.Contains("fx_.wav")) {
            if (isPreivewIsSteammingAssets) {
                // The previous texture came from a file and is owned here, so it is released
                // before the shared Resources texture takes its place.
                Destroy(itemIcon.texture);
            }
            isPreivewIsSteammingAssets = false;

            itemIcon.texture = null;
            itemIcon.texture = Resources.Load("Mall/MusicPreview") as Texture2D;
        } else if (m_key.Contains("fx_.vid")) {
            if (!System.IO.File.Exists(Application.persistentDataPath + "/Mall/" + m_previewUrl + ".jpg")) {
                StartCoroutine(IE_DownloadVideoPreview(m_previewUrl));
            } else {
                StartCoroutine(IE_SetVideoPreview(m_previewUrl));
            }
        } else if (m_key.Contains("fx_.bak")) {
            // bak, mbg and dbg keys share the .png background path; video keys use .jpg instead.
            if (!System.IO.File.Exists(Application.persistentDataPath + "/Mall/" + m_previewUrl + ".png")) {
                StartCoroutine(IE_DownloadBackgroundPreview(m_previewUrl));
            } else {
                StartCoroutine(IE_SetBackgroundPreview(m_previewUrl));
            }
        } else if (m_key.Contains("fx_.mbg")) {
            if (!System.IO.File.Exists(Application.persistentDataPath + "/Mall/" + m_previewUrl + ".png")) {
                StartCoroutine(IE_DownloadBackgroundPreview(m_previewUrl));
            } else {
                StartCoroutine(IE_SetBackgroundPreview(m_previewUrl));
            }
        } else if (m_key.Contains("fx_.dbg")) {
            if (!System.IO.File.Exists(Application.persistentDataPath + "/Mall/" + m_previewUrl + ".png")) {
                StartCoroutine(IE_DownloadBackgroundPreview(m_previewUrl));
            } else {
                StartCoroutine(IE_SetBackgroundPreview(m_previewUrl));
            }
        }
    }

    IEnumerator IE_DownloadVideoPreview(string p_previewUrl) {
        // Fetches the preview from the effect preview address. On success it writes the bytes to
        // the cache file and loads them back through IE_SetVideoPreview; on failure it only logs
        // the error.
        WWW _www = new WWW(ServerIpControl.FxEffectPreview_IP + p_previewUrl + ".jpg");

        yield return _www;

        if (string.IsNullOrEmpty(_www.error)) {
            // Creates the cache folder on first use, since WriteAllBytes needs the folder to
            // exist.
            if (!System.IO.Directory.Exists(Application.persistentDataPath + "/Mall/")) {
                System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/Mall/");
            }
            System.IO.File.WriteAllBytes(Application.persistentDataPath + "/Mall/" + p_previewUrl + ".jpg", _www.bytes);

            StartCoroutine(IE_SetVideoPreview(p_previewUrl));
        } else {
            Debug.LogError("特效圖片預覽下載錯誤 " + _www.error);
        }
    }

    IEnumerator IE_SetVideoPreview(string p_previewUrl) {
        // Waits m_index % 3 frames before reading the file, which spreads the loads of
        // neighbouring tiles over several frames: index 4 waits one frame, index 5 waits two, and
        // index 6 none.
        for (int i = 0; i < m_index % 3; i++) {
            yield return null;
        }

        WWW _www = new WWW("file:///" + Application.persistentDataPath + "/Mall/" + p_previewUrl + ".jpg");

        yield return _www;

        // The earlier file texture is released only after the new one has loaded, so the old image
        // stays visible while the file is read.
        if (isPreivewIsSteammingAssets) {
            Destroy(itemIcon.texture);
        }
        isPreivewIsSteammingAssets = true;

        itemIcon.texture = null;
        itemIcon.texture = _www.texture;
    }

    IEnumerator IE_DownloadBackgroundPreview(string p_previewUrl) {
        // Background counterpart of IE_DownloadVideoPreview, with the same caching steps but using
        // the background preview address and a .png file.
        WWW _www = new WWW(ServerIpControl.FxBackgroundPreview_IP + p_previewUrl + ".png");

        yield return _www;

        if (string.IsNullOrEmpty(_www.error)) {
            if (!System.IO.Directory.Exists(Application.persistentDataPath + "/Mall/")) {
                System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/Mall/");
            }
            System.IO.File.WriteAllBytes(Application.persistentDataPath + "/Mall/" + p_previewUrl + ".png", _www.bytes);

            StartCoroutine(IE_SetBackgroundPreview(p_previewUrl));
        } else {
            Debug.LogError("特效圖片預覽下載錯誤 " + _www.error);
        }
    }

    /// <summary>
    /// Same staggered load as IE_SetVideoPreview, reading the cached .png instead.
    /// </summary>
    IEnumerator IE_SetBackgroundPreview(string p_previewUrl) {
        for (int i = 0; i < m_index % 3; i++) {
            yield return null;
        }

        WWW _www = new WWW("file:///" + Application.persistentDataPath + "/Mall/" + p_previewUrl + ".png");

        yield return _www;

        if (isPreivewIsSteammingAssets) {
            Destroy(itemIcon.texture);
        }
        isPreivewIsSteammingAssets = true;

        itemIcon.texture = null;
        itemIcon.texture = _www.texture;
    }

    public void OnShowDescription() {
        print("開啟詳細 " + m_key);

        // Passes the item's stored state to the handler from Init, including the price and day
        // arrays by reference and the first-level class type.
        ShowItemDescriptionEvent(m_key, m_name, m_previewUrl, m_price, m_Days, firstClassType, m_addtion, itemIsUsed);
    }

    public delegate void ShowItemDescriptionDelegate(string p_SelectItemKey, string p_name, string p_previewUrl, int[] p_prices, int[] p_itemDays, string p_firstClassType, string p_addtion, bool[] p_itemIsUsed);
}
