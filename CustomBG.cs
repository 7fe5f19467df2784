/*
 * Shows one background per player slot. SetBGList turns each slot's entry into a
 * dynamic-background key, an empty string or a local jpg path, and LoadCustomBG then builds the
 * slots in order, either instantiating a prefab under DynamicBackground_2D or loading the image
 * into a sprite. SetCurrentPlayer shows the chosen slot by activating its prefab or by putting its
 * sprite on bgImage and m_bgobj, and it hides the holiday extra views when that slot has a custom
 * entry. Each slot that finishes loading redraws itself if it is the current player, so
 * SetCurrentPlayer may be called before loading ends.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;
using System.Text.RegularExpressions;

public class CustomBG : MonoBehaviour {

    string[] m_CustomBG;
    /// <summary>
    /// Prefab names for the seasonal fallback backgrounds, one per slot index from 0 to 3.
    /// </summary>
    string[] m_DynamicBackgroundName = { "0", "1", "2", "3" };
    Sprite[] m_SpritesBG;
    GameObject[] m_defaultBackground; //動的背景
    /// <summary>
    /// Per slot: true when the slot shows a prefab from m_defaultBackground, false when it shows
    /// the sprite in m_SpritesBG.
    /// </summary>
    bool[] m_UseDefaultBackground;
    public GameObject m_bgobj;
    [SerializeField] Image bgImage;
    public GameObject[] extra_view;
    public GameObject[] extra_view_superV;
    public GameObject[] extra_view_merry;

    /// <summary>
    /// The slot currently shown, or -1 when none is shown. LoadCustomBG compares each finished slot
    /// with it to decide whether to refresh the display.
    /// </summary>
    [SerializeField]
    int m_currentplayer = -1;

    /// <summary>
    /// アイテム名とシーン上の名前が違うことがあるので
    /// </summary>
    public Dictionary<string, string> DynamicBackgroundName;
    /// <summary>
    /// Per-slot flag for a dynamic-background key. It has four entries, is rebuilt by SetBGList and
    /// is read by LoadCustomBG.
    /// </summary>
    bool[] isDBG = new bool[4];


    // Use this for initialization
    void Start () {
        // The views of every set are hidden first, and then only the set for the current holiday
        // is shown. Only Christmas and SUPER_V have a set; every other holiday gets an empty
        // array.
        CloseAllExtraView();
        switch (AutoThemePlugin.GetInstance().CheckHoliday())
        {
            case Holiday.HELLOWEEN:
                extra_view = new GameObject[0];
                break;
            case Holiday.MERRY_CHRISTMAS:
                extra_view = extra_view_merry;
                break;
            case Holiday.NEW_YEAR:
                extra_view = new GameObject[0];
                break;
            case Holiday.NORMAL:
                extra_view = new GameObject[0];
                break;
            case Holiday.SUPER_V:
                extra_view = extra_view_superV;
                break;
            case Holiday.VALENTINE:
                extra_view = new GameObject[0];
                break;
            case Holiday.Easter:
                extra_view = new GameObject[0];
                break;
            case Holiday.Tanabata:
                extra_view = new GameObject[0];
                break;
            case Holiday.dragon:
                extra_view = new GameObject[0];
                break;
            case Holiday.HELLOWEEN_Special:
                extra_view = new GameObject[0];
                break;
            case Holiday.Fox:
                extra_view = new GameObject[0];
                break;
            default:
                extra_view = new GameObject[0];
                break;
        }
        ShowListExtraView(extra_view, true);
    }
    void CloseAllExtraView()
    {
        ShowListExtraView(extra_view_superV, false);
        ShowListExtraView(extra_view_merry, false);
        ShowListExtraView(extra_view, false);
    }

    void ShowListExtraView(GameObject[] list,bool show)
    {
        foreach (GameObject item in list)
        {
            item.SetActive(show);
        }
    }


    // Update is called once per frame
    void Update () {
	
	}

    public void SetBGList(string[] bgdirs, bool[] p_isDBG)
    {
        // The key map is recreated so that ContainsKey below always sees the four dynamic keys.
        DynamicBackgroundNameInit();

        // The arrays are sized once to Game.MaxPlayer and kept across calls, and m_currentplayer
        // is reset only on that first call.
        if (m_SpritesBG == null)
        {
            m_SpritesBG = new Sprite[Game.MaxPlayer];
            m_defaultBackground = new GameObject[Game.MaxPlayer];
            m_UseDefaultBackground = new bool[Game.MaxPlayer];
            m_CustomBG = new string[Game.MaxPlayer];

            m_currentplayer = -1; //初期化
        }

        for (int _count = 0; _count < m_SpritesBG.Length; _count++)
        {
            isDBG[_count] = false;
            if (_count < bgdirs.Length)
            {
                // Each slot becomes a prefab key (for example, fx_.dbg.002 maps to
                // DynamicBackground_Default__1), an empty string, or a jpg path under
                // GameData/fx/bak named after the entry. Slots past the end of bgdirs become null.
                // A flagged entry that is not a known key falls through to the jpg path.
                if (p_isDBG[_count] && !string.IsNullOrEmpty(bgdirs[_count]) && DynamicBackgroundName.ContainsKey(bgdirs[_count]))
                {
                    m_CustomBG[_count] = DynamicBackgroundName[bgdirs[_count]];
                    isDBG[_count] = p_isDBG[_count];
                }
                else if (string.IsNullOrEmpty(bgdirs[_count]))
                {
                    m_CustomBG[_count] = string.Empty;
                }
                else
                {
                    m_CustomBG[_count] = Application.persistentDataPath + "/GameData/fx/bak/" + bgdirs[_count] + ".jpg";
                }
            }
            else
            {
                m_CustomBG[_count] = null;
            }
        }

        // Loading runs as a coroutine, so the backgrounds appear after this method has returned.
        StartCoroutine(LoadCustomBG());
    }

    /// <summary>
    /// 動的背景のスケール
    /// </summary>
    /// <param name="p_obj"></param>
    void SetDynamicBackgroundScale(GameObject p_obj)
    {
        p_obj.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    /// <summary>
    /// 動的背景の親の設置
    /// </summary>
    /// <param name="p_obj"></param>
    void SetDynamicBackgroundParent(GameObject p_obj)
    {
        // The parent is looked up by name on every call, so DynamicBackground_2D must exist in the
        // scene. Passing worldPositionStays false keeps the prefab's local transform values.
        Transform targetTransform = GameObject.Find("DynamicBackground_2D").transform;
        p_obj.transform.SetParent(targetTransform, false);
    }

    /// <summary>
    /// 動的背景(デフォルト)の設定
    /// </summary>
    void SetDefaultBackground()
    {
    }

    /// <summary>
    /// プレイヤーの背景の設定
    /// </summary>
    void SetPlayerCustomBackground()
    {
    }

    /// <summary>
    /// サーバから取り込んだカスタム背景を取得する
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadCustomBG()
    {
        string loadbgdir = string.Empty;
        for (int _count = 0; _count < m_CustomBG.Length; _count++)
        {
            // Objects and sprites from an earlier call are destroyed first. The sprite's texture
            // is destroyed separately, because destroying a Sprite does not free its texture.
            if (m_defaultBackground[_count] != null)
            {
                Destroy(m_defaultBackground[_count]);
                m_defaultBackground[_count] = null;
            }
            if (m_SpritesBG[_count] != null)
            {
                Destroy(m_SpritesBG[_count].texture);
                Destroy(m_SpritesBG[_count]);
                m_SpritesBG[_count] = null;
            }
            //動的背景か
            if (isDBG[_count])
            {
                // Example: DynamicBackground_Default__0 splits on the double underscore into a
                // folder and a prefab name, which loads
                // Prefabs/Background/DynamicBackground_Default/0.
                string[] splitStr = System.Text.RegularExpressions.Regex.Split(m_CustomBG[_count], "__");
                //動的背景の読み込み
                m_defaultBackground[_count] = GameObject.Instantiate(Resources.Load("Prefabs/Background/" + splitStr[0] + "/" + splitStr[1]) as GameObject);

                if (m_defaultBackground[_count].GetComponent<BaseBackground>() != null)
                {
                    m_defaultBackground[_count].GetComponent<BaseBackground>().SetPlayerIndes(_count);
                }


                m_UseDefaultBackground[_count] = true;
                // Created inactive, because SetCurrentPlayer activates only the prefab of the slot
                // being shown.
                m_defaultBackground[_count].SetActive(false);

                //親の設置
                SetDynamicBackgroundParent(m_defaultBackground[_count]);
                //スケール調整
                SetDynamicBackgroundScale(m_defaultBackground[_count]);

                // A player chosen before loading is shown as soon as that player's slot is
                // ready.
                if (_count == m_currentplayer && m_currentplayer != -1)
                {
                    SetCurrentPlayer(m_currentplayer, true);
                }
            }
            else if (string.IsNullOrEmpty(m_CustomBG[_count]) || !System.IO.File.Exists(m_CustomBG[_count]) )
            {
                //無かったら季節の動的背景を利用する
                Holiday m_currenSeason = AutoThemePlugin.GetInstance().CheckHoliday();
                // Fallback for an empty entry or a missing file: the prefab for this slot index in
                // the folder named after the current holiday. For example, slot 2 loads
                // Prefabs/Background/<holiday>/2.
                m_defaultBackground[_count] = GameObject.Instantiate(Resources.Load("Prefabs/Background/" + m_currenSeason.ToString() + "/" + m_DynamicBackgroundName[_count]) as GameObject);

                if (m_defaultBackground[_count].GetComponent<BaseBackground>() != null)
                {
                    m_defaultBackground[_count].GetComponent<BaseBackground>().SetPlayerIndes(_count);
                }

                m_UseDefaultBackground[_count] = true;
                m_defaultBackground[_count].SetActive(false);

                //親の設置
                SetDynamicBackgroundParent(m_defaultBackground[_count]);
                //スケール調整
                SetDynamicBackgroundScale(m_defaultBackground[_count]);

                if (_count == m_currentplayer && m_currentplayer != -1)
                {
                    SetCurrentPlayer(m_currentplayer, true);
                }
            }
            else
            {
                // The jpg is read through WWW using a file URL. A failed load leaves the sprite
                // null while the slot is still marked as image-based.
                loadbgdir = "file:///" + m_CustomBG[_count];
                WWW loader = new WWW(loadbgdir);

                yield return loader;

                Texture2D ttx = loader.texture;

                if (ttx != null)
                {
                    Rect rect = new Rect(0, 0, ttx.width, ttx.height);
                    // Uses a centre pivot at 100 pixels per unit, so a 1920x1080 image spans 19.2
                    // by 10.8 units.
                    m_SpritesBG[_count] = Sprite.Create(ttx, rect, new Vector2(0.5f, 0.5f), 100);
                }
                else
                {
                    m_SpritesBG[_count] = null;
                }

                ttx = null;
                loader.Dispose();
                m_UseDefaultBackground[_count] = false;

                if (_count == m_currentplayer && m_currentplayer != -1)
                {
                    SetCurrentPlayer(m_currentplayer, true);
                }
                // Each image slot waits 0.2 seconds before the next slot starts; prefab slots go
                // on without waiting.
                yield return new WaitForSeconds(.2f);
            }

        }
        yield return null;
    }


    public void SetCurrentPlayer(int player, bool refresh = false)
    {
        if (m_SpritesBG == null || m_CustomBG == null)
        {
            return;
        }

        // With refresh set, the change and range checks are skipped; LoadCustomBG relies on this
        // to redraw the slot already shown. Without it, the call must name a different slot within
        // range.
        if (refresh || (player != m_currentplayer && player > -1 && player < m_CustomBG.Length))
        {

            //前の画像非表示にする。。
            for (int _length = 0; _length < m_defaultBackground.Length; _length++)
            {
                if (m_defaultBackground[_length] != null)
                {
                    m_defaultBackground[_length].SetActive(false);
                }
            }

            // When the slot has no sprite, both image targets are hidden. For an image-based slot,
            // the else branch below enables them again.
            if (m_SpritesBG[player] == null)
            {
                if (bgImage != null)
                {
                    bgImage.enabled = false;
                }

                if (m_bgobj != null)
                {
                    m_bgobj.SetActive(false);
                }
            }

            if (m_UseDefaultBackground[player])
            {
                if (m_defaultBackground[player] != null)
                {
                    m_defaultBackground[player].SetActive(true);
                }
            }
            else
            {
                if (bgImage != null)
                {
                    bgImage.enabled = true;
                    // 絵を変える
                    bgImage.sprite = m_SpritesBG[player];
                }

                if (m_bgobj != null)
                {
                    m_bgobj.SetActive(true);
                    m_bgobj.GetComponent<SpriteRenderer>().sprite = m_SpritesBG[player];
                }
            }

            m_currentplayer = player;
            
        }
        
        // カスタム背景設置されていたら非表示
        if (player > -1 && player < m_CustomBG.Length)
        {
            // The extra views show only when the shown slot has no custom entry. This check runs
            // even when the slot did not change.
            SetExtraViewVisible(HasPlayerCustomBG(player));
        }
    }

    bool HasPlayerCustomBG(int player)
    {
        // A dynamic key and a jpg path both count, even if the file behind the path is missing;
        // null and empty entries do not count.
        return m_CustomBG[player] != null && m_CustomBG[player] != string.Empty;
    }

    void SetExtraViewVisible(bool show)
    {
        foreach (GameObject view in extra_view)
        {
            view.SetActive(!show);
        }
    }

    public void DynamicBackgroundNameInit()
    {
        DynamicBackgroundName = new Dictionary<string, string>();

        DynamicBackgroundName.Add("fx_.dbg.001", "DynamicBackground_Default__0");
        DynamicBackgroundName.Add("fx_.dbg.002", "DynamicBackground_Default__1");
        DynamicBackgroundName.Add("fx_.dbg.003", "DynamicBackground_Default__2");
        DynamicBackgroundName.Add("fx_.dbg.004", "DynamicBackground_Default__3");
    }

    /// <summary>
    /// 使用する動的背景のサーバーからのアイテムキーに応じたパスを返す
    /// </summary>
    /// <param name="p_itemKey">サーバーから流れてくるデータ</param>
    /// <returns></returns>
    public static string GetDynamicBackgroundPath(string p_itemKey)
    {
        // Returns the same prefab path that LoadCustomBG builds from the mapped name. For example,
        // fx_.dbg.003 gives DynamicBackground_Default/2, and any other key gives an empty string.
        string tmpPath = string.Empty;

        if (p_itemKey == "fx_.dbg.001")
        {
            tmpPath = "DynamicBackground_Default/0";
        }
        else if (p_itemKey == "fx_.dbg.002")
        {
            tmpPath = "DynamicBackground_Default/1";
        }
        else if (p_itemKey == "fx_.dbg.003")
        {
            tmpPath = "DynamicBackground_Default/2";
        }
        else if (p_itemKey == "fx_.dbg.004")
        {
            tmpPath = "DynamicBackground_Default/3";
        }

        return tmpPath;
    }

}
