/*
 * Runs the game-over screen: it lays out up to four player panels under /GameOver2D/Players by
 * player count and game mode, moves the WinnerShow marker onto the winner, and scales the group in
 * with iTween. It then starts a winner effect and fades in the rank text of every player ranked
 * below first. playerWin is the entry point and calls init itself; the tween's completion calls
 * ShowWinner, which builds the rank-to-player table that Update passes to onRatingAnime.
 * m_counter, m_rating and m_ratingAnimeCounter carry this state between those calls. Other public
 * methods set avatars, flags, team highlights, a QR object and a bonus-item popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GameOver : MonoBehaviour
{
    /// <summary>
    /// Clip played by gameoversound each time playerWin runs.
    /// </summary>
    public AudioClip goverAudio;
    /// <summary>
    /// Clip played by scoresound when the rank fade reaches step 1.
    /// </summary>
    public AudioClip scoreAudio;
    /// <summary>
    /// Team layout container; teamViewControl toggles children 0 to 3, and playerWin uses the local
    /// positions of children 0 and 1 as the team winner anchors.
    /// </summary>
    public Transform teamView;
    /// <summary>
    /// Shown or hidden only through MemberAppShopQRActive.
    /// </summary>
    [SerializeField]private GameObject memberAppShopQR;

    /// <summary>
    /// Bonus-item popup filled by ShowBounsItem; it needs ItemIcon, PlayerIconMask/PlayerIcon,
    /// ItemName, PlayerName, ItemType and ItemTypeIcon children and a UTweenScale component.
    /// </summary>
    [SerializeField]private GameObject bounsItemObj;
    /// <summary>
    /// Indexed by prize level minus one, so level 1 uses element 0.
    /// </summary>
    [SerializeField]private Sprite[] bounsPrizeLevel;
    /// <summary>
    /// Fallback icon shown at 290 by 240 when ShowBounsItem gets no item texture.
    /// </summary>
    [SerializeField]private Texture noImageIcon;

    /// <summary>
    /// Frame counter driving Update: frames 100 to 199 after a reset run the rank fade, and a
    /// negative value halts Update entirely.
    /// </summary>
    private int m_counter;
    /// <summary>
    /// Player count from the last init; it sets the size of m_rating in ShowWinner.
    /// </summary>
    private int m_playernum = 0;
    /// <summary>
    /// Rank-to-player table where m_rating[rank] holds a 1-based panel number; null until
    /// ShowWinner runs.
    /// </summary>
    private int[] m_rating;
    /// <summary>
    /// Step counter for the rank fade, advanced once per onRatingAnime call up to 101.
    /// </summary>
    private int m_ratingAnimeCounter;

    // Use this for initialization
    void Start()
    {
        m_counter = 0;
    }

    // Update is called once per frame
    void Update()
    {

        // A negative counter halts the whole sequence, including the increment below.
        if (m_counter < 0)
        {
            return;
        }
        // The first 100 frames do nothing, so the rank fade starts 100 frames after playerWin
        // resets the counter.
        if (m_counter < 100)
        {

        }
        else if (m_counter < 200)
        {
            onRatingAnime();
        }

        // Wrapping to 1024 rather than 0 keeps the counter above 199 after overflow, so the fade
        // window stays closed until playerWin resets it to 0.
        m_counter++;
        if (m_counter > 65535)
            m_counter = 1024;
    }

    /// <summary>
    /// Places panels P1 to P4 horizontally for 1 to 4 players and deactivates unused ones; any
    /// other count changes nothing. GameObject.Find returns only active objects, so a panel hidden
    /// here cannot be found by path again.
    /// </summary>
    public void init(int playernum)
    {
        m_playernum = playernum;

        switch (playernum)
        {
            case 1:
                // Only x changes; y and z keep their scene values. A single player is centred at x
                // = 0.
                Vector3 p = GameObject.Find("/GameOver2D/Players/P1").transform.localPosition;
                p.x = 0;
                GameObject.Find("/GameOver2D/Players/P1").transform.localPosition = p;
                GameObject.Find("/GameOver2D/Players/P2").SetActive(false);
                GameObject.Find("/GameOver2D/Players/P3").SetActive(false);
                GameObject.Find("/GameOver2D/Players/P4").SetActive(false);
                break;
            case 2:
                p = GameObject.Find("/GameOver2D/Players/P1").transform.localPosition;
                p.x = -400;
                GameObject.Find("/GameOver2D/Players/P1").transform.localPosition = p;
                p = GameObject.Find("/GameOver2D/Players/P2").transform.localPosition;
                p.x = 400;
                GameObject.Find("/GameOver2D/Players/P2").transform.localPosition = p;
                GameObject.Find("/GameOver2D/Players/P3").SetActive(false);
                GameObject.Find("/GameOver2D/Players/P4").SetActive(false);
                break;
            case 3:
                p = GameObject.Find("/GameOver2D/Players/P1").transform.localPosition;
                p.x = -777;
                GameObject.Find("/GameOver2D/Players/P1").transform.localPosition = p;
                p = GameObject.Find("/GameOver2D/Players/P2").transform.localPosition;
                p.x = 23;
                GameObject.Find("/GameOver2D/Players/P2").transform.localPosition = p;
                p = GameObject.Find("/GameOver2D/Players/P3").transform.localPosition;
                p.x = 823;
                GameObject.Find("/GameOver2D/Players/P3").transform.localPosition = p;
                GameObject.Find("/GameOver2D/Players/P4").SetActive(false);
                break;
            case 4:
                // With four players in team or freeze mode, P1 and P3 sit on the left (-1175,
                // -425) and P2 and P4 on the right (425, 1175). This matches the grouping of 1 and
                // 3 against the rest in playerWin, teamViewControl and SaveWhickPlayerWin.
                // Per-player Color and Frame0 decorations are hidden and the team view is shown.
                if (Game.IsTeam || EffectObject.IsFreezeGame())
                {
                    p = GameObject.Find("/GameOver2D/Players/P1").transform.localPosition;
                    p.x = -1175;
                    GameObject.Find("/GameOver2D/Players/P1").transform.localPosition = p;
                    p = GameObject.Find("/GameOver2D/Players/P2").transform.localPosition;
                    p.x = 425;
                    GameObject.Find("/GameOver2D/Players/P2").transform.localPosition = p;
                    p = GameObject.Find("/GameOver2D/Players/P3").transform.localPosition;
                    p.x = -425;
                    GameObject.Find("/GameOver2D/Players/P3").transform.localPosition = p;
                    p = GameObject.Find("/GameOver2D/Players/P4").transform.localPosition;
                    p.x = 1175;
                    GameObject.Find("/GameOver2D/Players/P4").transform.localPosition = p;
                    GameObject.Find("/GameOver2D/Players/P1/Color").SetActive(false);
                    GameObject.Find("/GameOver2D/Players/P2/Color").SetActive(false);
                    GameObject.Find("/GameOver2D/Players/P3/Color").SetActive(false);
                    GameObject.Find("/GameOver2D/Players/P4/Color").SetActive(false);
                    GameObject.Find("/GameOver2D/Players/P1/Frame0").SetActive(false);
                    GameObject.Find("/GameOver2D/Players/P2/Frame0").SetActive(false);
                    GameObject.Find("/GameOver2D/Players/P3/Frame0").SetActive(false);
                    GameObject.Find("/GameOver2D/Players/P4/Frame0").SetActive(false);
                    teamViewShow();
                }
                else
                {
                    // The plain four-player layout spaces the panels 800 units apart in P1 to P4
                    // order.
                    p = GameObject.Find("/GameOver2D/Players/P1").transform.localPosition;
                    p.x = -1200;
                    GameObject.Find("/GameOver2D/Players/P1").transform.localPosition = p;
                    p = GameObject.Find("/GameOver2D/Players/P2").transform.localPosition;
                    p.x = -400;
                    GameObject.Find("/GameOver2D/Players/P2").transform.localPosition = p;
                    p = GameObject.Find("/GameOver2D/Players/P3").transform.localPosition;
                    p.x = 400;
                    GameObject.Find("/GameOver2D/Players/P3").transform.localPosition = p;
                    p = GameObject.Find("/GameOver2D/Players/P4").transform.localPosition;
                    p.x = 1200;
                    GameObject.Find("/GameOver2D/Players/P4").transform.localPosition = p;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// playereIndex is 0-based, so 0 targets P1. The sprite covers the whole main texture with a
    /// centred pivot, and the cast needs that texture to be a Texture2D.
    /// </summary>
    public void setPics(int playereIndex, Material headerMaterial)
    {
        GameObject.Find("/GameOver2D/Players/P" + (playereIndex + 1) + "/Panel/UserPic").GetComponent<Image>().sprite = Sprite.Create(headerMaterial.mainTexture as Texture2D, new Rect(0, 0, headerMaterial.mainTexture.width, headerMaterial.mainTexture.height), new Vector2(0.5f, 0.5f)); ;
    }

    /// <summary>
    /// playerPosInScene is a 1-based panel number held as a string. The freeze and team branches
    /// parse it with int.Parse, and the default branch joins it into a path, so it must be a digit
    /// from 1 to the player count.
    /// </summary>
    public void playerWin(string playerPosInScene, int playerCount)
    {

        // Layout must be applied first, because the branches below copy panel positions set by
        // init.
        init(playerCount);

        if (EffectObject.IsFreezeGame())
        {
            // Freeze mode uses fixed x positions: scene position 1 or 3 puts the marker at -1000,
            // and any other at 600.
            if (int.Parse(playerPosInScene) == 1 || int.Parse(playerPosInScene) == 3)
            {
                GameObject.Find("/GameOver2D/Players/WinnerShow").transform.localPosition = new Vector3(-1000f, 0f, 0f);
            }
            else
            {
                GameObject.Find("/GameOver2D/Players/WinnerShow").transform.localPosition = new Vector3(600f, 0f, 0f);
            }

            // Inner element offsets are set per pair, with P1 and P2 sharing one set and P3 and P4
            // another; every path here requires all four panels to be active.
            GameObject.Find("/GameOver2D/Players/P1/Panel").GetComponent<RectTransform>().localPosition = new Vector3(-183, 536, 0);
            GameObject.Find("/GameOver2D/Players/P2/Panel").GetComponent<RectTransform>().localPosition = new Vector3(-183, 536, 0);
            GameObject.Find("/GameOver2D/Players/P3/Panel").GetComponent<RectTransform>().localPosition = new Vector3(25, 536, 0);
            GameObject.Find("/GameOver2D/Players/P4/Panel").GetComponent<RectTransform>().localPosition = new Vector3(25, 536, 0);
            GameObject.Find("/GameOver2D/Players/P1/NickName").GetComponent<RectTransform>().localPosition = new Vector3(-93, 356, 0);
            GameObject.Find("/GameOver2D/Players/P2/NickName").GetComponent<RectTransform>().localPosition = new Vector3(-93, 356, 0);
            GameObject.Find("/GameOver2D/Players/P3/NickName").GetComponent<RectTransform>().localPosition = new Vector3(-135, 356, 0);
            GameObject.Find("/GameOver2D/Players/P4/NickName").GetComponent<RectTransform>().localPosition = new Vector3(-135, 356, 0);
            GameObject.Find("/GameOver2D/Players/P1/Flag").GetComponent<RectTransform>().localPosition = new Vector3(79, 490, 0);
            GameObject.Find("/GameOver2D/Players/P2/Flag").GetComponent<RectTransform>().localPosition = new Vector3(79, 490, 0);
            GameObject.Find("/GameOver2D/Players/P3/Flag").GetComponent<RectTransform>().localPosition = new Vector3(-244, 490, 0);
            GameObject.Find("/GameOver2D/Players/P4/Flag").GetComponent<RectTransform>().localPosition = new Vector3(-244, 490, 0);

        }
        else if (Game.IsTeam)
        {
            // Team mode uses its own per-panel offsets and also moves the award texts and the
            // WinnerShow children.
            GameObject.Find("/GameOver2D/Players/P1/Panel").GetComponent<RectTransform>().localPosition = new Vector3(-181, 536, 0);
            GameObject.Find("/GameOver2D/Players/P2/Panel").GetComponent<RectTransform>().localPosition = new Vector3(-186, 536, 0);
            GameObject.Find("/GameOver2D/Players/P3/Panel").GetComponent<RectTransform>().localPosition = new Vector3(31, 536, 0);
            GameObject.Find("/GameOver2D/Players/P4/Panel").GetComponent<RectTransform>().localPosition = new Vector3(20, 536, 0);
            GameObject.Find("/GameOver2D/Players/P1/NickName").GetComponent<RectTransform>().localPosition = new Vector3(-10, 356, 0);
            GameObject.Find("/GameOver2D/Players/P2/NickName").GetComponent<RectTransform>().localPosition = new Vector3(-10, 356, 0);
            GameObject.Find("/GameOver2D/Players/P3/NickName").GetComponent<RectTransform>().localPosition = new Vector3(-118, 356, 0);
            GameObject.Find("/GameOver2D/Players/P4/NickName").GetComponent<RectTransform>().localPosition = new Vector3(-118, 356, 0);
            GameObject.Find("/GameOver2D/Players/P1/Flag").GetComponent<RectTransform>().localPosition = new Vector3(63, 490, 0);
            GameObject.Find("/GameOver2D/Players/P2/Flag").GetComponent<RectTransform>().localPosition = new Vector3(63, 490, 0);
            GameObject.Find("/GameOver2D/Players/P3/Flag").GetComponent<RectTransform>().localPosition = new Vector3(-235, 490, 0);
            GameObject.Find("/GameOver2D/Players/P4/Flag").GetComponent<RectTransform>().localPosition = new Vector3(-235, 490, 0);
            GameObject.Find("/GameOver2D/Players/P1/AwardText").GetComponent<RectTransform>().localPosition = new Vector3(-40, -289, 0);
            GameObject.Find("/GameOver2D/Players/P2/AwardText").GetComponent<RectTransform>().localPosition = new Vector3(-40, -289, 0);
            GameObject.Find("/GameOver2D/Players/P3/AwardText").GetComponent<RectTransform>().localPosition = new Vector3(-115, -289, 0);
            GameObject.Find("/GameOver2D/Players/P4/AwardText").GetComponent<RectTransform>().localPosition = new Vector3(-115, -289, 0);
            GameObject.Find("/GameOver2D/Players/WinnerShow/Eff0").GetComponent<RectTransform>().localPosition = new Vector3(-83, 692, 0);
            GameObject.Find("/GameOver2D/Players/WinnerShow/WinnerImg").GetComponent<RectTransform>().localPosition = new Vector3(-79, 550, 0);
            // In team play scene positions "1" and "3" map to the first team slot; every other value
            // uses the second slot.
            if (int.Parse(playerPosInScene) == 1 || int.Parse(playerPosInScene) == 3)
            {
                GameObject.Find("/GameOver2D/Players/WinnerShow").transform.localPosition = teamView.GetChild(0).localPosition;
            }
            else
            {
                GameObject.Find("/GameOver2D/Players/WinnerShow").transform.localPosition = teamView.GetChild(1).localPosition;
            }
        }
        else if (onlineOISetting.StakeVpoint_bet > 0)
        {
            // With a stake bet, the winner comes from P1's displayed rating rather than
            // playerPosInScene: if P1 shows "1" the marker goes to P1, otherwise to P2, so only
            // the first two panels are considered.
            if (GameObject.Find("/GameOver2D/Players/P1/Rating").GetComponent<Text>().text == "1")
                GameObject.Find("/GameOver2D/Players/WinnerShow").transform.localPosition =
                    GameObject.Find("/GameOver2D/Players/P1").transform.localPosition;
            else
                GameObject.Find("/GameOver2D/Players/WinnerShow").transform.localPosition =
                    GameObject.Find("/GameOver2D/Players/P2").transform.localPosition;
        }
        else
        {
            // By default the marker copies the winner panel's local position; for example, "3"
            // reads P3.
            GameObject.Find("/GameOver2D/Players/WinnerShow").transform.localPosition =
                GameObject.Find("/GameOver2D/Players/P" + playerPosInScene).transform.localPosition;
        }
        // Restart the Update sequence and the fade steps for this result.
        m_counter = 0;
        m_ratingAnimeCounter = 0;
        // Fewer than three players get a larger final scale, 0.6 instead of 0.5.
        float scale = 0.5f;
        if (playerCount < 3)
        {
            scale = 0.6f;
        }
        // iTween calls ShowWinner by name on this object when the 0.6-second scale ends, so
        // renaming that method stops the winner effect and the rank table from being set up.
        iTween.ScaleTo(GameObject.Find("/GameOver2D/Players"),
            iTween.Hash("x", scale, "y", scale, "z", scale, "time", 0.6, "oncomplete", "ShowWinner", "oncompletetarget", gameObject));
        gameoversound();
        
        // Round wins are written only for the two CynoNix game types, and only while
        // BackToScoreUI.isBackToGameOver is false.
        if (!BackToScoreUI.isBackToGameOver)
        {
            if (Game.Type == GameType.CynoNixPK || Game.Type == GameType.CynoNixGame)
            {
                SaveWhickPlayerWin(playerPosInScene);
            }
        }
    }

    /// <summary>
    /// Both sound helpers share one AudioSource, so starting one clip replaces the other.
    /// </summary>
    private void gameoversound()
    {
        GetComponent<AudioSource>().clip = goverAudio;
        GetComponent<AudioSource>().Play();
    }

    private void scoresound()
    {
        GetComponent<AudioSource>().clip = scoreAudio;
        GetComponent<AudioSource>().Play();
    }

    public void teamViewShow()
    {
        teamView.gameObject.SetActive(true);
    }

    private void SaveWhickPlayerWin(string p_win)
    {
        // The comparison is by string, so the value must be exactly "1" or "3"; a form such as
        // "01" falls through to Player[1].
        if (p_win == "1" || p_win == "3")
        {
            // Scene positions 1 and 3 count for Player[0], all others for Player[1].
            // CynoNixPKGameNowRound is 1-based and must not be 0 or exceed the winRound length.
            Game.Player[0].winRound[GamePK.CynoNixPKGameNowRound - 1] = true;
        }
        else
        {
            Game.Player[1].winRound[GamePK.CynoNixPKGameNowRound - 1] = true;
        }
    }

    /// <summary>
    /// Requires teamView to have at least four children. Positions "1" and "3" light children 0 and
    /// 3, and every other value lights children 1 and 2.
    /// </summary>
    public void teamViewControl(string i)
    {
        // All four are cleared first, so only one pair stays visible after repeated calls.
        teamView.GetChild(0).gameObject.SetActive(false);
        teamView.GetChild(1).gameObject.SetActive(false);
        teamView.GetChild(2).gameObject.SetActive(false);
        teamView.GetChild(3).gameObject.SetActive(false);
        if (i == "1" || i == "3")
        {
            teamView.GetChild(0).gameObject.SetActive(true);
            teamView.GetChild(3).gameObject.SetActive(true);
        }
        else
        {
            teamView.GetChild(1).gameObject.SetActive(true);
            teamView.GetChild(2).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Online, p_PlayArray serves as both the panel index and the Game.Player index. Offline, the
    /// player index is found by matching p_PlayerName against each stored nickname, and if none
    /// matches, -1 is passed on.
    /// </summary>
    public void ChangeNational(int p_PlayArray, string p_PlayerName)
    {
        if (Online.IsOnlineGame)
        {
            ChangeNationalFlag(p_PlayArray, p_PlayArray);
            ChangeNationalFlagText(p_PlayArray, p_PlayArray);
        }
        else
        {
            int p_playNum = -1;
            // The loop stops at the first matching nickname, so duplicate nicknames resolve to the
            // lowest index.
            for (int i = 0; i < Game.MaxPlayer; i++)
            {
                string tempName = PlayerInfoPool.GetInfo(i, "nickname", null);
                if (tempName == p_PlayerName)
                {
                    p_playNum = i;
                    break;
                }
            }
            ChangeNationalFlag(p_PlayArray, p_playNum);
            ChangeNationalFlagText(p_PlayArray, p_playNum);
        }
    }

    /// <summary>
    /// Reads the player's nation from the online player list or the local info pool, loads its flag
    /// texture and shows it on the 0-based panel p_PlayArray.
    /// </summary>
    private void ChangeNationalFlag(int p_PlayArray, int p_playerNumber)
    {
        string nation = string.Empty;
        if (Online.IsOnlineGame)
        {
            nation = Game.Player[p_playerNumber].nation;
        }
        else
        {
            nation = PlayerInfoPool.GetInfo(p_playerNumber, "nation", null);
        }
        // An empty nation leaves the current flag untouched.
        if (nation.Length != 0)
        {
            // Any exception inside this block is swallowed, which leaves the previous flag in
            // place.
            try
            {
                Texture flagTemplate = GameParams.GetLocationTexture(nation);
                // The pivot is the bottom-left corner, unlike the centred pivot used in setPics.
                Sprite spriteFlag = Sprite.Create(flagTemplate as Texture2D, new Rect(0, 0, flagTemplate.width, flagTemplate.height), Vector2.zero);
                GameObject.Find("/GameOver2D/Players/P" + (p_PlayArray + 1) + "/Flag").GetComponent<Image>().sprite = spriteFlag;
            }
            catch
            {
            }
        }
    }

	private void ChangeNationalFlagText(int p_PlayArray, int p_playerNumber)
	{
		string nation = string.Empty;
		if (Online.IsOnlineGame)
		{
			nation = Game.Player[p_playerNumber].nation;
		}
		else
		{
			nation = PlayerInfoPool.GetInfo(p_playerNumber, "nation", null);
		}

		if(nation.Length == 0)
		{
			nation = "N/A";
		}

	}

    /// <summary>
    /// Runs when the iTween scale tween completes. The winner effect gets argument 1 in team mode
    /// and 0 otherwise.
    /// </summary>
    void ShowWinner()
    {
        if (Game.IsTeam)
        {
            GameObject.Find("/GameOver2D/Players/WinnerShow").GetComponent<WinnerEff>().StartWinnerAnime(1);
        }
        else
        {
            GameObject.Find("/GameOver2D/Players/WinnerShow").GetComponent<WinnerEff>().StartWinnerAnime(0);
        }

        int i = 0;
        int rate = 0;
        float timeLightMove = 1.0f;
        // Holds one slot per rank from 0 to m_playernum, so ranks index the array directly, and
        // each panel's Rating text must parse to an integer in that range. With three players
        // rated P1 "2", P2 "1" and P3 "3", m_rating becomes [0, 2, 1, 3]. A repeated rank
        // overwrites the earlier panel.
        m_rating = new int[m_playernum + 1];
        for (i = 0; i < m_playernum; i++)
        {
            rate = int.Parse(GameObject.Find("/GameOver2D/Players/P" + (i + 1) + "/Rating").GetComponent<Text>().text);
            m_rating[rate] = i + 1;
        }
        for (i = 2; i < m_playernum + 1; i++)
        {
            timeLightMove = timeLightMove + 0.5f;
        }
        // Fade steps restart from 0 now that the table exists.
        m_ratingAnimeCounter = 0;
    }


    /// <summary>
    /// Fades in the rank texts one rank at a time. It does nothing in freeze or team mode, and
    /// stops once the step counter passes 100.
    /// </summary>
    void onRatingAnime()
    {
        if (EffectObject.IsFreezeGame())
        {
            return;
        }
        if (Game.IsTeam)
        {
            return;
        }
        if (m_ratingAnimeCounter > 100)
        {
            return;
        }
        // The score sound plays once, on the second step.
        if (m_ratingAnimeCounter == 1)
        {
            scoresound();
        }
        if (m_rating != null)
        {
            // Starting at 2 skips rank 1, whose text is not faded here.
            for (int i = 2; i < m_rating.Length; i++)
            {
                // Rank i fades over the 25 steps after step (i-1)*25. For rank 2, steps 26 to 50
                // give alpha (step-25)*0.04, running from 0.04 to 1.0; rank 3 uses steps 51 to 75,
                // and rank 4 uses steps 76 to 100.
                if ((i - 1) * 25 < m_ratingAnimeCounter && m_ratingAnimeCounter - ((i - 1) * 25) < 26)
                {
                    // The colour is reset to white each time, so only alpha varies.
                    GameObject.Find("/GameOver2D/Players/P" + m_rating[i] + "/Rating").GetComponent<Text>().color = new Color(1, 1, 1, (m_ratingAnimeCounter - ((i - 1) * 25)) * 0.04f);
                }
            }
        }
        // Capping at 101 keeps the early return above in force once the fade is done.
        if (m_ratingAnimeCounter < 101)
            m_ratingAnimeCounter++;
    }

    #region 追加官网的功能
    #region 会员App 购物用 QR
    public void MemberAppShopQRActive(bool p_active)
    {
        memberAppShopQR.SetActive(p_active);
    }
    #endregion

    #region 欢乐时光
    /// <summary>
    /// 设置中奖道具图片
    /// </summary>
    /// <param name="p_itemIcon">道具图片</param>
    /// <param name="p_playerIcon">玩家头像</param>
    /// <param name="p_itemName">道具名字</param>
    /// <param name="p_playerName">玩家名字</param>
    /// <param name="p_itemType">道具类型</param>
    public void ShowBounsItem(Texture p_itemIcon, Sprite p_playerIcon, string p_itemName, string p_playerName, int p_itemType, int p_PrizeLevel)
    {
        float iconBounceSize = 500f;// 弹出图标的尺寸： 500*500

        Vector2 iconSize;

        if (p_itemIcon != null)
        {
            // The longer side is scaled to 500 and the other side keeps the aspect ratio: a 1000
            // by 500 texture gives a factor of 0.5 and a 500 by 250 icon, while smaller textures
            // are scaled up.
            float maxLength = p_itemIcon.width > p_itemIcon.height ? p_itemIcon.width : p_itemIcon.height;
            float bonceScalerValue = iconBounceSize / maxLength;
            iconSize = new Vector2(p_itemIcon.width * bonceScalerValue, p_itemIcon.height * bonceScalerValue);
            bounsItemObj.transform.Find("ItemIcon").GetComponent<RawImage>().texture = p_itemIcon;
        }
        else
        {
            bounsItemObj.transform.Find("ItemIcon").GetComponent<RawImage>().texture = noImageIcon;
            iconSize = new Vector2(290, 240);
        }

        bounsItemObj.transform.Find("ItemIcon").GetComponent<RectTransform>().sizeDelta = iconSize;
        bounsItemObj.transform.Find("PlayerIconMask/PlayerIcon").GetComponent<Image>().sprite = p_playerIcon;
        bounsItemObj.transform.Find("ItemName").GetComponent<Text>().text = p_itemName;
        bounsItemObj.transform.Find("PlayerName").GetComponent<Text>().text = p_playerName;
        // The type label comes from the localization key GameOver_BounsType_ followed by the type
        // number, for example GameOver_BounsType_2.
        bounsItemObj.transform.Find("ItemType").GetComponent<Text>().text = I2.Loc.ScriptLocalization.Get("GameOver_BounsType_" + p_itemType);
        // p_PrizeLevel is 1-based; 0 or a value above the sprite count throws an index exception.
        bounsItemObj.transform.Find("ItemTypeIcon").GetComponent<Image>().sprite = bounsPrizeLevel[p_PrizeLevel - 1];

        bounsItemObj.SetActive(true);
        // The tween component is enabled after activation, and CloseBounsItem does not disable it
        // again.
        bounsItemObj.GetComponent<UTweenScale>().enabled = true;
    }

    /// <summary>
    /// 关闭大师谁奖品弹窗
    /// </summary>
    public void CloseBounsItem()
    {
        // This only hides the popup; its contents remain until the next ShowBounsItem call.
        bounsItemObj.SetActive(false);
    }
    #endregion
    #endregion
}
