/*
 * Slides a player picker in and out by anchored position and scale, and reports the chosen player
 * when it closes. Init fills one entry per player from PlayerInfoPool and routes their clicks to
 * OnSelectPlayerEvent. Picking a different player hides the page, and Hide passes the current
 * number to the Init callback.
 */
using UnityEngine;

public class Mall_PlayerChangePage : MonoBehaviour {
    [SerializeField]
    private RectTransform m_RectTransform;

    [SerializeField]
    private Mall_PlayerChangePage_Player[] players;

    private Vector2 initialPosition;

    public delegate void ChangePlayerDelegate(int p_playerNumber);
    private ChangePlayerDelegate ChangePlayerDelegateEvent;

    /// <summary>
    /// 現在選擇的玩家
    /// </summary>
    private int nowSelectPlayerNumber = 0;

    void Awake() {
        // Captured before Show moves the page to zero, so that Hide can return it to this
        // position.
        initialPosition = m_RectTransform.anchoredPosition;
    }

    void Start() {

    }

    void Update() {

    }

    /// <summary>
    /// 顯示
    /// </summary>
    public void Show() {
        m_RectTransform.anchoredPosition = Vector2.zero;

        // Reselects the current player only to refresh the highlights; because the index is the
        // same, the page does not hide.
        OnSelectPlayerEvent(nowSelectPlayerNumber);

        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// 隱藏
    /// </summary>
    public void Hide() {
        m_RectTransform.anchoredPosition = initialPosition;

        // Needs Init to have run first, since the callback is invoked without a null check.
        ChangePlayerDelegateEvent(nowSelectPlayerNumber);

        transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="p_function">切換玩家事件</param>
    public void Init(ChangePlayerDelegate p_function) {
        int _playerAmount = PlayerInfoPool.playerAmount;
        for (int i = 0; i < _playerAmount; i++) {
            players[i].gameObject.SetActive(true);
            players[i].Init(i, OnSelectPlayerEvent);
        }

        // players must hold four entries; those beyond playerAmount are hidden.
        for (int i = _playerAmount; i < 4; i++) {
            players[i].gameObject.SetActive(false);
        }

        ChangePlayerDelegateEvent = p_function;
    }

    private void OnSelectPlayerEvent(int p_playerIndex) {
        bool _isSameSelect = false;
        if (nowSelectPlayerNumber == p_playerIndex) {
            _isSameSelect = true;
        }

        nowSelectPlayerNumber = p_playerIndex;

        for (int i = PlayerInfoPool.playerAmount, j = 0; j < i; j++) {
            players[j].NotSelect();
        }

        players[nowSelectPlayerNumber].Select();

        // Clicking the player that is already selected only refreshes the highlights and keeps the
        // page open.
        if (!_isSameSelect) {
            Hide();
        }
    }
}
