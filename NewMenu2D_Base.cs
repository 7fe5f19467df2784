/*
 * Base behaviour for a four-column 2D menu whose columns are the MainItem, SecondItem, ThirdItem
 * and FourItem groups. Awake caches each slot's text and underline and starts a connectivity probe
 * that sets CheckOnline. When the probe gets no data, some slots are drawn gray as unavailable,
 * and both the highlight helper and the selection helper keep to that. Subclasses override the
 * navigation hooks. The ChangeXItemText methods fill slots from string arrays and hide the unused
 * ones. GoToNext moves focus to another column through the NewMenu2D singleton and its point
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NewMenu2D_Base : MonoBehaviour
{
    /// <summary>
    /// GoToNext resets this to 0 on NewMenu2D.instance.point, not on this object.
    /// </summary>
    [HideInInspector]
    public int currentItem;
    [HideInInspector]
    public int perItem;
    /// <summary>
    /// Column indices into ItemText and UnderLine, in the same order as ItemStatus, so
    /// (int)p_status selects the matching column.
    /// </summary>
    int MainItem = 0;
    int SecondItem = 1;
    int ThridItem = 2;
    int FourItem = 3;
    [HideInInspector]
    public Text[][] ItemText = new Text[4][];
    [HideInInspector]
    public RawImage[][] UnderLine = new RawImage[4][];
    [HideInInspector]
    public string[] ItemString;
    public Texture[] previews;
    [HideInInspector]
    public string[] previewsText;
    /// <summary>
    /// GoToNext sets the pointer's copy back to -1.
    /// </summary>
    [HideInInspector]
    public int pressCount = -1;
    /// <summary>
    /// Slot counts per column. Each group must have at least this many children, and each child
    /// needs its underline at child 0 and its text at child 1, or GetChild throws.
    /// </summary>
    int MainItemMax = 8;
    int SecondItemMax = 10;
    int ThridItemMax = 7;
    int FourItemMax = 5;

    RectTransform secondGroup;
    RectTransform thridGroup;
    public void Awake()
    {
        // The coroutine yields on its web request before it touches the arrays, so the loops below
        // have filled them by the time it resumes.
        StartCoroutine(LinkTest());

        ItemText[MainItem] = new Text[MainItemMax];
        ItemText[SecondItem] = new Text[SecondItemMax];
        ItemText[ThridItem] = new Text[ThridItemMax];
        ItemText[FourItem] = new Text[FourItemMax];

        UnderLine[MainItem] = new RawImage[MainItemMax];
        UnderLine[SecondItem] = new RawImage[SecondItemMax];
        UnderLine[ThridItem] = new RawImage[ThridItemMax];
        UnderLine[FourItem] = new RawImage[FourItemMax];

        for (int i = 0; i < MainItemMax; i++)
        {
            ItemText[MainItem][i] = transform.Find("MainItem/Group").GetChild(i).GetChild(1).GetComponent<Text>();
            UnderLine[MainItem][i] = transform.Find("MainItem/Group").GetChild(i).GetChild(0).GetComponent<RawImage>();
        }

        for (int i = 0; i < SecondItemMax; i++)
        {
            ItemText[SecondItem][i] = transform.Find("SecondItem/Group").GetChild(i).GetChild(1).GetComponent<Text>();
            UnderLine[SecondItem][i] = transform.Find("SecondItem/Group").GetChild(i).GetChild(0).GetComponent<RawImage>();
        }

        for (int i = 0; i < ThridItemMax; i++)
        {
            // The scene path is "ThirdItem", while the fields use the Thrid spelling.
            ItemText[ThridItem][i] = transform.Find("ThirdItem/Group").GetChild(i).GetChild(1).GetComponent<Text>();
            UnderLine[ThridItem][i] = transform.Find("ThirdItem/Group").GetChild(i).GetChild(0).GetComponent<RawImage>();
        }

        for (int i = 0; i < FourItemMax; i++)
        {
            ItemText[FourItem][i] = transform.Find("FourItem/Group").GetChild(i).GetChild(1).GetComponent<Text>();
            UnderLine[FourItem][i] = transform.Find("FourItem/Group").GetChild(i).GetChild(0).GetComponent<RawImage>();
        }

        secondGroup = transform.Find("SecondItem/Group").GetComponent<RectTransform>();
        thridGroup = transform.Find("ThirdItem/Group").GetComponent<RectTransform>();
    }
    /// <summary>
    /// 0 while the connectivity check is pending, 1 when it got data, 2 when it got none. Only 2
    /// triggers the dimmed styling.
    /// </summary>
    protected int CheckOnline = 0;
    IEnumerator LinkTest()
    {
        // Uses the DARTS_SERVER environment variable as a plain http root address when it is set;
        // if it is unset, the pattern match fails and a fixed https address is probed instead.
        WWW www = new WWW(System.Environment.GetEnvironmentVariable("DARTS_SERVER") is string server ? "http://" + server + "/" : "https://www.baidu.com");
        yield return www;
        // Any downloaded bytes mean online (1). A finished request with zero bytes, as a failed
        // request gives, means offline (2).
        if (www.isDone&&www.bytesDownloaded>0)
        {
            CheckOnline = 1;
        }
        else if (www.isDone && www.bytesDownloaded == 0)
        {
            CheckOnline = 2;
        }

        // Fetches the main column references again. Offline, slots 0, 1, 4 and 5 turn gray (100)
        // and the rest white, all at scale 0.33; online, this loop changes nothing visible.
        for (int i = 0; i < MainItemMax; i++)
        {
            ItemText[MainItem][i] = transform.Find("MainItem/Group").GetChild(i).GetChild(1).GetComponent<Text>();
            UnderLine[MainItem][i] = transform.Find("MainItem/Group").GetChild(i).GetChild(0).GetComponent<RawImage>();
            if (CheckOnline == 2)
            {
                if (i == 0 || i == 1 || i == 4 || i == 5)
                {
                    ItemText[MainItem][i].color = new Color32(100, 100, 100, 255);
                    ItemText[MainItem][i].GetComponent<RectTransform>().localScale = new Vector3(33f / 100f, 33f / 100f, 33f / 100f);

                    UnderLine[MainItem][i].color = new Color32(100, 100, 100, 255);
                }
                else
                {
                    ItemText[MainItem][i].color = new Color32(255, 255, 255, 255);
                    ItemText[MainItem][i].GetComponent<RectTransform>().localScale = new Vector3(33f / 100f, 33f / 100f, 33f / 100f);

                    UnderLine[MainItem][i].color = new Color32(255, 255, 255, 255);
                }
            }
        }
    }
    public void Start()
    {
        // Init runs here rather than in Awake, so overrides can rely on the cached slot arrays.
        Init();
    }
    public void Update()
    {
    }
    protected virtual void Init()
    {
    }
    public virtual void Up()
    {
    }
    public virtual void Down()
    {
    }
    public virtual void Back()
    {
    }
    public virtual void Next(bool p_isTouch = false)
    {
    }
    public virtual void Touch_ChangeSelect(int p_number)
    {
    }
    public virtual void ChangeItemText()
    {
    }
    public virtual void ChangePrice()
    {
    }
    public void SetItemText(ItemStatus p_status)
    {
    }
    /// <summary>
    /// By default, confirming acts like a non-touch Next.
    /// </summary>
    public virtual void OK()
    {
        Next(false);
    }
    public virtual void Key()
    {
    }
    /// <summary>
    /// Values 0 to 3 match the column indices, and callers cast them to index ItemText and
    /// UnderLine.
    /// </summary>
    public enum ItemStatus
    {
        FirstItem,
        SecondItem,
        ThirdItem,
        FourItem
    }

    /// <summary>
    /// Works in two passes. First it resets every slot in the column to its resting color at scale
    /// 0.33. Then, unless p_number is -1, it highlights slot p_number at scale 0.36. Offline, the
    /// first column keeps slots 0, 1, 4 and 5 gray, the second column dims every slot except 0 and
    /// 1, and the third stays white. The FourItem column is not changed at all while offline. For
    /// example, offline with FirstItem and 4, slot 4 turns (100, 100, 200) at 0.36, and slot 2
    /// would instead turn cyan.
    /// </summary>
    public void ChangeSelectItemColor(ItemStatus p_status, int p_number)
    {
        for (int i = 0; i < ItemText[(int)p_status].Length; i++)
        {
            if (CheckOnline == 2)
            {
                if (p_status == ItemStatus.FirstItem)
                {
                    if (i == 0 || i == 1 || i == 4 || i == 5)
                    {
                        ItemText[(int)p_status][i].color = new Color32(100, 100, 100, 255);
                        ItemText[(int)p_status][i].GetComponent<RectTransform>().localScale = new Vector3(33f / 100f, 33f / 100f, 33f / 100f);
                        UnderLine[(int)p_status][i].color = new Color32(100, 100, 100, 255);
                    }
                    else
                    {
                        ItemText[(int)p_status][i].color = new Color32(255, 255, 255, 255);
                        ItemText[(int)p_status][i].GetComponent<RectTransform>().localScale = new Vector3(33f / 100f, 33f / 100f, 33f / 100f);
                        UnderLine[(int)p_status][i].color = new Color32(255, 255, 255, 255);
                    }
                }
                // Not an else-if, but FirstItem was handled above, so this branch and the one
                // above never both run.
                if (p_status == ItemStatus.SecondItem)
                {
                    if (i == 0 || i == 1)
                    {
                        ItemText[(int)p_status][i].color = new Color32(255, 255, 255, 255);
                        ItemText[(int)p_status][i].GetComponent<RectTransform>().localScale = new Vector3(33f / 100f, 33f / 100f, 33f / 100f);
                        UnderLine[(int)p_status][i].color = new Color32(255, 255, 255, 255);
                    }
                    else
                    {
                        ItemText[(int)p_status][i].color = new Color32(100, 100, 100, 255);
                        ItemText[(int)p_status][i].GetComponent<RectTransform>().localScale = new Vector3(33f / 100f, 33f / 100f, 33f / 100f);
                        UnderLine[(int)p_status][i].color = new Color32(100, 100, 100, 255);
                    }
                }
                else if (p_status == ItemStatus.ThirdItem)
                {
                    ItemText[(int)p_status][i].color = new Color32(255, 255, 255, 255);
                    ItemText[(int)p_status][i].GetComponent<RectTransform>().localScale = new Vector3(33f / 100f, 33f / 100f, 33f / 100f);
                    UnderLine[(int)p_status][i].color = new Color32(255, 255, 255, 255);
                }
            }
            else
            {
                ItemText[(int)p_status][i].color = new Color32(255, 255, 255, 255);
                ItemText[(int)p_status][i].GetComponent<RectTransform>().localScale = new Vector3(33f / 100f, 33f / 100f, 33f / 100f);
                UnderLine[(int)p_status][i].color = new Color32(255, 255, 255, 255);
            }
        }

        // -1 means reset only. Any other index outside the column throws.
        if (p_number != -1)
        {
            if (CheckOnline == 2)
            {
                if (p_status == ItemStatus.FirstItem)
                {
                    if (p_number == 0 || p_number == 1 || p_number == 4 || p_number == 5)
                    {
                        ItemText[(int)p_status][p_number].color = new Color32(100, 100, 200, 255);
                        ItemText[(int)p_status][p_number].GetComponent<RectTransform>().localScale = new Vector3(36f / 100f, 36f / 100f, 36f / 100f);
                        UnderLine[(int)p_status][p_number].color = new Color32(100, 100, 200, 255);
                    }
                    else
                    {
                        ItemText[(int)p_status][p_number].color = new Color32(0, 255, 255, 255);
                        ItemText[(int)p_status][p_number].GetComponent<RectTransform>().localScale = new Vector3(36f / 100f, 36f / 100f, 36f / 100f);
                        UnderLine[(int)p_status][p_number].color = new Color32(0, 255, 255, 255);
                    }
                }
                if (p_status == ItemStatus.SecondItem)
                {
                    // In the second column, slots 2 to 7 get the dim highlight; slots 0, 1, 8 and
                    // 9 get cyan, even though 8 and 9 rest gray.
                    if (p_number == 2 || p_number == 3 || p_number == 4 || p_number == 5
                        || p_number == 6 || p_number == 7)
                    {
                        ItemText[(int)p_status][p_number].color = new Color32(100, 100, 200, 255);
                        ItemText[(int)p_status][p_number].GetComponent<RectTransform>().localScale = new Vector3(36f / 100f, 36f / 100f, 36f / 100f);
                        UnderLine[(int)p_status][p_number].color = new Color32(100, 100, 200, 255);
                    }
                    else
                    {
                        ItemText[(int)p_status][p_number].color = new Color32(0, 255, 255, 255);
                        ItemText[(int)p_status][p_number].GetComponent<RectTransform>().localScale = new Vector3(36f / 100f, 36f / 100f, 36f / 100f);
                        UnderLine[(int)p_status][p_number].color = new Color32(0, 255, 255, 255);
                    }
                }
                if (p_status == ItemStatus.ThirdItem)
                {
                    ItemText[(int)p_status][p_number].color = new Color32(0, 255, 255, 255);
                    ItemText[(int)p_status][p_number].GetComponent<RectTransform>().localScale = new Vector3(36f / 100f, 36f / 100f, 36f / 100f);
                    UnderLine[(int)p_status][p_number].color = new Color32(0, 255, 255, 255);
                }
            }
            else
            {
                ItemText[(int)p_status][p_number].color = new Color32(0, 255, 255, 255);
                ItemText[(int)p_status][p_number].GetComponent<RectTransform>().localScale = new Vector3(36f / 100f, 36f / 100f, 36f / 100f);
                UnderLine[(int)p_status][p_number].color = new Color32(0, 255, 255, 255);
            }
        }
    }

    /// <summary>
    /// Marks p_current as the chosen slot by changing colors only, never scale. Online, the chosen
    /// slot is cyan and the others are white. Offline, the first column only touches slots 0, 1, 4
    /// and 5, with 50 gray for the chosen slot and 100 gray for the others. The second and third
    /// columns only touch slots 0 and 1, and the FourItem column is left as it is.
    /// </summary>
    public void SelectEffect(ItemStatus p_status, int p_current, bool p_isTouch)
    {
        for (int i = 0; i < ItemText[(int)p_status].Length; i++)
        {
            if (CheckOnline == 2)
            {
                if (p_status == ItemStatus.FirstItem)
                {
                    if (i == 0 || i == 1 || i == 4 || i == 5)
                    {
                        if (i == p_current)
                        {
                            ItemText[(int)p_status][i].color = new Color32(50, 50, 50, 255);
                            UnderLine[(int)p_status][i].color = new Color32(50, 50, 50, 255);
                        }
                        else
                        {
                            ItemText[(int)p_status][i].color = new Color32(100, 100, 100, 255);
                            UnderLine[(int)p_status][i].color = new Color32(100, 100, 100, 255);
                        }
                    }
                }
                else if (p_status == ItemStatus.SecondItem || p_status == ItemStatus.ThirdItem)
                {
                    if (i == 0 || i == 1)
                    {
                        if (i == p_current)
                        {
                            ItemText[(int)p_status][i].color = new Color32(0, 255, 255, 255);
                            UnderLine[(int)p_status][i].color = new Color32(0, 255, 255, 255);
                        }
                        else
                        {
                            ItemText[(int)p_status][i].color = new Color32(255, 255, 255, 255);
                            UnderLine[(int)p_status][i].color = new Color32(255, 255, 255, 255);
                        }
                    }
                }
            }
            else
            {
                if (i == p_current)
                {
                    ItemText[(int)p_status][i].color = new Color32(0, 255, 255, 255);
                    UnderLine[(int)p_status][i].color = new Color32(0, 255, 255, 255);
                }
                else
                {
                    ItemText[(int)p_status][i].color = new Color32(255, 255, 255, 255);
                    UnderLine[(int)p_status][i].color = new Color32(255, 255, 255, 255);
                }
            }
        }
    }
    /// <summary>
    /// p_stringArray may hold at most SecondItemMax (10) entries, because this loop has no cap.
    /// </summary>
    public void ChangeSecondItemText(string[] p_stringArray)
    {
        for (int i = 0; i < p_stringArray.Length; i++)
        {
            // Text and underline share one parent, the slot object, so both calls toggle the same
            // slot.
            ItemText[SecondItem][i].transform.parent.gameObject.SetActive(true);
            UnderLine[SecondItem][i].transform.parent.gameObject.SetActive(true);
            ItemText[SecondItem][i].text = p_stringArray[i];
        }
        // Hides the slots past the last string, so an empty array hides the whole column.
        for (int i = p_stringArray.Length; i < SecondItemMax; i++)
        {
            ItemText[SecondItem][i].transform.parent.gameObject.SetActive(false);
            UnderLine[SecondItem][i].transform.parent.gameObject.SetActive(false);
        }
    }

    public void ChangeThridItemText(string[] p_stringArray)
    {
        // More than 7 entries shows the paging arrows, but only the first 7 are displayed. For
        // example, 9 strings fill slots 0 to 6 and show both arrows.
        if (p_stringArray.Length > ThridItemMax)
        {
            transform.Find("ThirdItem/PrePage").gameObject.SetActive(true);
            transform.Find("ThirdItem/NextPage").gameObject.SetActive(true);
        }
        else
        {
            transform.Find("ThirdItem/PrePage").gameObject.SetActive(false);
            transform.Find("ThirdItem/NextPage").gameObject.SetActive(false);
        }
        for (int i = 0; (i < p_stringArray.Length) && (i < ThridItemMax); i++)
        {
            ItemText[ThridItem][i].transform.parent.gameObject.SetActive(true);
            UnderLine[ThridItem][i].transform.parent.gameObject.SetActive(true);
            ItemText[ThridItem][i].text = p_stringArray[i];
        }
        // Starts at the array length, so nothing is hidden when the strings fill or overflow the
        // slots.
        for (int i = p_stringArray.Length; i < ThridItemMax; i++)
        {
            ItemText[ThridItem][i].transform.parent.gameObject.SetActive(false);
            UnderLine[ThridItem][i].transform.parent.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Shows at most FourItemMax (5) entries and ignores any beyond that, with no paging controls.
    /// </summary>
    public void ChangeFourItemText(string[] p_stringArray)
    {
        for (int i = 0; (i < p_stringArray.Length) && (i < FourItemMax); i++)
        {
            ItemText[FourItem][i].transform.parent.gameObject.SetActive(true);
            UnderLine[FourItem][i].transform.parent.gameObject.SetActive(true);
            ItemText[FourItem][i].text = p_stringArray[i];
        }
        for (int i = p_stringArray.Length; i < FourItemMax; i++)
        {
            ItemText[FourItem][i].transform.parent.gameObject.SetActive(false);
            UnderLine[FourItem][i].transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Runs in this order: reset the pointer's selection and highlight it in the target column,
    /// show the FourItem column only if it is the target, swap between the preview image and the
    /// third column, mark p_currentItem in the column being left, refresh prices when entering
    /// ThirdItem, and reset pressCount.
    /// </summary>
    public void GoToNext(ItemStatus p_NextStatus, ItemStatus p_NowStatus, int p_currentItem, bool p_previewOpen = false, bool p_isTouch = false)
    {
        NewMenu2D.instance.point.currentItem = 0;
        // Highlights slot 0 of the target column, because currentItem was just set to 0.
        ChangeSelectItemColor(p_NextStatus, NewMenu2D.instance.point.currentItem);
        if (p_NextStatus == ItemStatus.FourItem)
        {
            NewMenu2D.instance.OpenFourItem();
        }
        else
        {
            NewMenu2D.instance.CloseFourItem();
        }
        if (p_previewOpen)
        {
            NewMenu2D.instance.OpenPreviewImage();
            // Uses the p_currentItem argument to pick the preview text.
            NewMenu2D.instance.ChangePreviewImageAndText(NewMenu2D.instance.Main.previewsText[p_currentItem]);
            NewMenu2D.instance.CloseThridItem();
        }
        else
        {
            NewMenu2D.instance.ClosePreviewImage();
            NewMenu2D.instance.OpenThridItem();
        }


        // Applied to p_NowStatus, the column being left, so its chosen slot stays marked after
        // focus moves.
        SelectEffect(p_NowStatus, p_currentItem, p_isTouch);
        if (p_NextStatus == ItemStatus.ThirdItem)
        {
            // Only entering the third column refreshes prices.
            NewMenu2D.instance.point.ChangePrice();
        }
        NewMenu2D.instance.point.pressCount = -1;

    }

    public void GoToBack()
    {
        // Only asks the current pointer to refresh its price; it changes no column or highlight
        // here.
        NewMenu2D.instance.point.ChangePrice();
    }
}
