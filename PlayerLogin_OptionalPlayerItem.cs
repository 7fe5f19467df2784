/*
 * Represents one candidate in the selection list. Init stores its display data and callback, and
 * the button handler passes that data to the callback unless the item is locked. Locking greys the
 * name and shows a mask.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerLogin_OptionalPlayerItem : MonoBehaviour
{
    public delegate void SelectPlayerEvent(int p_numbering, string p_name, Texture p_icon, PlayerType p_playerType, int p_playerinfoOrder, int p_robotRank);
    SelectPlayerEvent selectPlayerEvent;

    [SerializeField]
    PlayerType playerType;
    [Header("【=====】")]
    [SerializeField]
    RawImage icon;
    [SerializeField]
    Text nameText;
    [SerializeField]
    GameObject maskObj;

    bool isLock;
    //isCanRepeat（可以重複）
    bool isCanRepeat;

    int numbering;

    /// <summary>
    /// Locked items draw their name at half brightness; unlocked ones are drawn in white.
    /// </summary>
    Color lockColor = new Color(0.5f, 0.5f, 0.5f, 1f);
    Color unLockColor = new Color(1, 1, 1, 1);

    [Header("【Data】")]

    [SerializeField]
    int playerinfoOrder = -1;
    [SerializeField]
    int robotRank = -1;

    void Start()
    {
    }

    void Update()
    {
    }

    public void ChangeIcon(Texture p_icon)
    {
        this.icon.texture = p_icon;
    }

    public void Init(string p_name, Texture p_texture, bool p_canRepeat, SelectPlayerEvent p_function, int p_numbering, PlayerType p_playerType, int p_playerinfoOrder, int p_robotRank)
    {
        nameText.text = p_name;
        icon.texture = p_texture;
        isCanRepeat = p_canRepeat;

        Lock(false);

        // The callback is added with +=, so calling Init again on the same item would invoke it
        // once per call.
        this.selectPlayerEvent += p_function;
        this.numbering = p_numbering;
        this.playerType = p_playerType;

        this.playerinfoOrder = p_playerinfoOrder;
        this.robotRank = p_robotRank;
    }

    public void OnSelectBtn()
    {
        if (isLock)
            return;
        print("<color=red><size=25>選擇 " + nameText.text + "</size></color>");

        // Passes the current icon texture, which ChangeIcon may have replaced after an avatar
        // download finished.
        selectPlayerEvent(numbering, nameText.text, icon.texture, playerType, playerinfoOrder, robotRank);
    }

    public void Select()
    {
        // Select never locks repeatable items, so they can be picked again for further slots.
        if (!isCanRepeat)
            Lock(true);
    }

    public void Lock(bool p_lock)
    {
        this.isLock = p_lock;
        maskObj.SetActive(p_lock);
        nameText.color = (p_lock) ? lockColor : unLockColor;
    }

    public bool GetIsLock()
    {
        return isLock;
    }
}
