/*
 * Represents one player slot. Init gives it a fixed slot index, a frame texture and a clear
 * callback; SetData fills it from a chosen candidate; and Reset empties it so that IsSetData
 * returns false again. Its getters feed the game's player setup.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerLogin_SelectPlayerItem : MonoBehaviour
{
    public delegate void ClearPlayerEvent(int p_number, int p_order);
    ClearPlayerEvent clearPlayerEvent;

    [Header("【Data】")]
    [SerializeField]
    RawImage icon;
    [SerializeField]
    PlayerType playerType;
    [Header("【=====】")]
    [SerializeField]
    Text nameText;
    [SerializeField]
    GameObject clearObj;

    [SerializeField]
    Texture[] frameTexture;

    [SerializeField]
    RawImage frameRawImage;
    int numbering;

    int order;

    bool isSetData;

    /// <summary>
    /// Fully transparent colour used to hide the icon of an empty slot.
    /// </summary>
    Color transprentColor = new Color(0, 0, 0, 0);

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

    public void SetData(string p_name, Texture p_texture, int p_numbering, PlayerType p_playerType, int p_playerinfoOrder, int p_robotRank)
    {
        nameText.text = p_name;
        icon.texture = p_texture;
        // The white tint makes the icon visible again after Reset's transparent tint.
        icon.color = Color.white;
        clearObj.SetActive(true);
        this.numbering = p_numbering;
        this.playerType = p_playerType;
        this.isSetData = true;

        this.playerinfoOrder = p_playerinfoOrder;
        this.robotRank = p_robotRank;
    }

    public void OnClearBtn()
    {
        print("<color=red><size=25>按下清除玩家</size></color>");
        // Reports the stored candidate index and this slot's index, letting the owner reset the
        // slot and unlock that candidate.
        clearPlayerEvent(numbering, order);
    }

    public void Init(ClearPlayerEvent p_function, int p_order)
    {
        clearPlayerEvent += p_function;
        Reset();

        this.order = p_order;
        // frameTexture needs an entry for every slot index used, so it must have at least as many
        // entries as there are slots.
        frameRawImage.texture = frameTexture[p_order];
    }

    public void Reset()
    {
        icon.texture = null;
        icon.color = transprentColor;
        nameText.text = string.Empty;
        clearObj.SetActive(false);
        this.isSetData = false;
        // The type is set to -1 cast to PlayerType, and the data indices are set to -1; these are
        // the values an empty slot reports through its getters.
        playerType = (PlayerType)(-1);

        this.playerinfoOrder = -1;
        this.robotRank = -1;
    }

    public bool IsSetData()
    {
        return isSetData;
    }

    public string GetName()
    {
        return nameText.text;
    }
    /// <summary>
    /// 資料庫基準
    /// </summary>
    public int GetPlayerinfoOrder()
    {
        // -1 here means no logged-in player: an empty slot, the default player or a robot.
        return playerinfoOrder;
    }
    public PlayerType GetPlayerType()
    {
        return playerType;
    }

    public Texture GetIcon()
    {
        return icon.texture;
    }

    public int GetRobotRank()
    {
        return robotRank;
    }

}
