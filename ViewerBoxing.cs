/*
 * Drives a boxing game screen of up to four player panels. Awake shows only the first
 * Game.MaxPlayer panels and icons; grid cell width and character icon size are set by player
 * count. During play it highlights the current player through masks, the turn icon and animator
 * status, and shows either a medicine box or three hit numbers parsed from comma-separated text.
 * It also updates HP bars, KO masks, hit counts and the "round/max" label. The score-box overrides
 * are empty, so those ViewerBase calls change nothing here.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 拳擊GAME版型
/// </summary>
public class ViewerBoxing : ViewerBase
{
    #region 外部物件
    /// <summary>
    /// 玩家名稱
    /// </summary>
    public Transform[] players;
    /// <summary>
    /// 角色icon
    /// </summary>
    public Transform[] PlayerIcon;
    /// <summary>
    /// One animator per player, driven through its "Status" integer parameter.
    /// </summary>
    [SerializeField]
    private Animator[] playerAnimator;
    #endregion

    #region 外部變數
    /// <summary>
    /// 不同角色的Icon
    /// </summary>
    public PlayerIcons[] playerIcons = new PlayerIcons[4];
    #endregion

    protected override void Awake()
    {
        // Fills txtRound from a "TxtRound" child when it is not assigned, before Start writes to
        // it.
        if (txtRound == null && transform.Find("TxtRound"))
        {
            txtRound = transform.Find("TxtRound").GetComponent<Text>();
        }

        // Players and PlayerIcon need four entries; slots at or past Game.MaxPlayer are hidden,
        // e.g. MaxPlayer 3 hides slot 3.
        for (int i = 0; i < 4; i++)
        {
            if (i < Game.MaxPlayer)
            {
                players[i].gameObject.SetActive(true);
                PlayerIcon[i].gameObject.SetActive(true);
            }
            else
            {
                players[i].gameObject.SetActive(false); 
                PlayerIcon[i].gameObject.SetActive(false);
            }
        }
    }
   
    protected override void Start()
    {
        base.Start();

        // E.g. MaxRound 5 shows "1/5".
        this.txtRound.text = "1/" + Game.MaxRound;

    }
    #region override
    /// <summary>
    /// Empty overrides, so score-box calls from ViewerBase leave this screen unchanged.
    /// </summary>
    public override void SetScoreBoxAmount(int amount)
    {
       
    }

    public override void SetScoreBoxNames(int whichBox, string name)
    {
        
    }

    public override void SetScoreBoxScores(params int[] score)
    {
       
    }

    public override void SetScoreBoxScores(int whichBox, int score)
    {
        
    }

    public override void SelectScoreBox(UnityEngine.UI.Image whichBox)
    {
        
    }

    public override void SelectScoreBox(int whichBox)
    {
       
    }

    #endregion 
    
    /// <summary>
    /// 設定紅色空白框
    /// </summary>
    public void SetPlayerCount(int p_MaxPlayer)
    {
        // Each width times its player count gives 1920; other counts leave the cell size as it is.
        switch (p_MaxPlayer)
        {
            case 2:
                players[0].parent.GetComponent<GridLayoutGroup>().cellSize = new Vector2(960, 1055);
                break;
            case 3:
                players[0].parent.GetComponent<GridLayoutGroup>().cellSize = new Vector2(640, 1055);
                break;
            case 4:
                players[0].parent.GetComponent<GridLayoutGroup>().cellSize = new Vector2(480, 1055);
                break;
        }
    }
    /// <summary>
    /// 設定人物Icon大小 pixLimit代表 兩個玩家最大像素限制
    /// </summary>
    public void SetPlayerCharacterIconSize()
    {
        //玩家1最大像素限制

        float pixLimit = 0f;
        //格線最大長度像素限制 , 2p 960  , 3p 640 , 4p 480

        float pixIconLimit = 0f;
        // Zoom is pixLimit over player 0's current icon width plus 0.1 per player beyond two; e.g.
        // 3 players and width 500 give 1050/500 + 0.1 = 2.2.
        float zoom = 0f;
        Vector2 iconOriSize = players[0].Find("Character").GetComponent<RectTransform>().sizeDelta;
        switch (Game.MaxPlayer)
        {
            case 2:
                pixIconLimit = 960;
                pixLimit = 1200;
                break;
            case 3:
                pixIconLimit = 640;
                pixLimit = 1050;

                break;
            case 4:
                pixIconLimit = 480;
                pixLimit = 960;
                break;
        }

        //找到當局玩家的Icon比例
        zoom = pixLimit / (iconOriSize.x) + ((Game.MaxPlayer - 2) * 0.1f);

        for (int i = 0; i < Game.MaxPlayer; i++)
        {
            Vector2 iconScale = new Vector2(iconOriSize.x * zoom, iconOriSize.y * zoom);
            players[i].Find("Character").GetComponent<RectTransform>().sizeDelta = iconScale;
            // The frame is 20 wider than the grid cell and as tall as it (1055).
            players[i].Find("Box/Frame").GetComponent<RectTransform>().sizeDelta = new Vector2(pixIconLimit + 20, 1055);

        }
    }
    /// <summary>
    /// 顯示現在玩家選框
    /// </summary>
    public void ShowCurrenPlayer(int p_player)
    {
        // Only the current player is unmasked, shows the turn icon and animates Ready; others are
        // masked and Stop. An out-of-range p_player masks everyone.
        for (int i = 0; i < Game.MaxPlayer; i++)
        {
            if (i == p_player)
            {
                players[i].Find("Box/Mask").gameObject.SetActive(false);
                players[i].Find("Box/HP_Mask").gameObject.SetActive(false);
                this.PlayerIcon[i].GetComponent<Image>().enabled = true;
                SetPlayerAnimatorStatus(i, Boxing_CharacterAnimatorStatus.Ready);
            }
            else
            {
                players[i].Find("Box/Mask").gameObject.SetActive(true);
                players[i].Find("Box/HP_Mask").gameObject.SetActive(true);
                this.PlayerIcon[i].GetComponent<Image>().enabled = false;
                SetPlayerAnimatorStatus(i, Boxing_CharacterAnimatorStatus.Stop);
            }
        }

    }
    /// <summary>
    /// 改變派遣icon種類
    /// </summary>
    public void ChangePlayerIcon(int p_Player, Boxing_CharacterIconType p_characterIconType)
    {
        // The enum's integer value indexes the player's own six-texture set.
        players[p_Player].Find("Character").GetComponent<RawImage>().texture = this.playerIcons[p_Player].icon[(int)p_characterIconType];
    }
    /// <summary>
    /// 設定人物Icon 動畫狀態
    /// </summary>
    public void SetPlayerAnimatorStatus(int p_Player, Boxing_CharacterAnimatorStatus p_AnimatorStatus)
    {
        this.playerAnimator[p_Player].SetInteger("Status", (int)p_AnimatorStatus);

    }
    /// <summary>
    /// 設定藥箱框
    /// </summary>
    public void SetMedicineBox(int p_player, string p_HitNumber)
    {
        // Only the first comma field is shown, e.g. "3,1,2" shows "3"; the boxes are toggled by
        // scale 0 or 1, so both stay active.
        string[] number = System.Text.RegularExpressions.Regex.Split(p_HitNumber, ",");

        players[p_player].Find("MedicineBox").transform.localScale = new Vector3(1, 1, 1);
        players[p_player].Find("HitBox").transform.localScale = new Vector3(0, 0, 0);

        players[p_player].Find("MedicineBox/Text").GetComponent<Text>().text = number[0];
    }
    public void SetHitBox(int p_player, string p_HitNumber)
    {
        // Needs at least three fields; "5,2,7" puts 5, 2 and 7 in HitIcon_1 to HitIcon_3.
        string[] number = System.Text.RegularExpressions.Regex.Split(p_HitNumber, ",");

        players[p_player].Find("MedicineBox").transform.localScale = new Vector3(0, 0, 0);
        players[p_player].Find("HitBox").transform.localScale = new Vector3(1, 1, 1);

        for (int i = 0; i < 3; i++)
        {
            players[p_player].Find("HitBox/HitIcon_" + (i + 1) + "/Text").GetComponent<Text>().text = number[i];
        }
    }

    public void SetNowRound(int round)
    {
        // Writes the round as given, e.g. 2 with MaxRound 10 shows "2/10".
        this.txtRound.text = round.ToString() + "/" + Game.MaxRound;
    }
    public void SetPlayerName(int p_Player, string p_name)
    {
        players[p_Player].Find("Box/Name").GetComponent<Text>().text = p_name;
    }
    public void SetHitCount(int p_player, int p_HitCount)
    {
        players[p_player].Find("Box/HitCount").GetComponent<Text>().text = p_HitCount.ToString();
    }
    /// <summary>
    /// 設置玩家命中數
    /// </summary>
    public void SetPlayerHitCount(int p_CurrentPlayer, int p_AllHitCount)
    {
        // Writes the same text as SetHitCount.
        players[p_CurrentPlayer].Find("Box/HitCount").GetComponent<Text>().text = p_AllHitCount.ToString();
    }
    /// <summary>
    /// 設定玩家HP血條
    /// </summary>
    public void SetPlayerHP(int p_player, int p_HP, int p_maxHP)
    {
        // The float cast keeps the fraction; e.g. 30 of 120 HP fills a quarter of the bar.
        float barNumber = (float)(p_HP / (float)p_maxHP);
        players[p_player].Find("Box/HPBlack/HP").GetComponent<Image>().fillAmount = barNumber;
        players[p_player].Find("Box/NowHP").GetComponent<Text>().text = p_HP.ToString();
    }
    public void SetKOPlayer(int p_player, bool p_IsKO)
    {
        players[p_player].Find("KO_Mask").gameObject.SetActive(p_IsKO);
    }
    public void setPlayerIcon(int player, Sprite image)
    {
        this.PlayerIcon[player].GetComponent<Image>().sprite = image;
    }
    /// <summary>
    /// Serializable so each player's textures can be set in the Inspector.
    /// </summary>
    [Serializable]
    public class PlayerIcons
    {
        public Texture[] icon = new Texture[6];
    }
}
