/*
 * One entry in the player picker: it shows a player's logo and nickname from PlayerInfoPool and
 * reports its index when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mall_PlayerChangePage_Player : MonoBehaviour {
    public delegate void SelectPlayerDelegate(int p_playerIndex);
    private SelectPlayerDelegate SelectPlayerDelegateEvent;

    [SerializeField]
    private Image icon;

    [SerializeField]
    private Text m_name;

    private int index;

    void Start() {

    }

    void Update() {

    }

    public void Select() {
        icon.color = Color.white;
        m_name.color = Color.white;
    }

    public void NotSelect() {
        // Unselected entries are dimmed to a 0.3 grey at full opacity; Select restores white.
        icon.color = new Color(0.3f, 0.3f, 0.3f, 1);
        m_name.color = new Color(0.3f, 0.3f, 0.3f, 1);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="p_index">玩家順序編號</param>
    /// <param name="p_function">選擇玩家事件</param>
    public void Init(int p_index, SelectPlayerDelegate p_function) {
        index = p_index;
        SelectPlayerDelegateEvent = p_function;

        // index must be valid for the logo list and the info lookup in PlayerInfoPool.
        icon.sprite = PlayerInfoPool.logoSprites[index];
        m_name.text = PlayerInfoPool.GetInfo(index, "nickname");
    }

    public void OnSelectPlayer() {
        print("選擇的玩家編號 " + index);

        // Needs Init to have run first, because the callback is invoked without a null check.
        SelectPlayerDelegateEvent(index);
    }
}
