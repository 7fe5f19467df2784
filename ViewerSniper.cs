/*
 * Draws a darts board screen: a round counter and lamps, round and per-dart score texts, which
 * board segments and the bull are shown, and a two-team score box layout. Hits arrive through
 * OnArrowHit, which records every position and each distinct area per player in dic_arrows and
 * dic_areas, keyed by currentPlayer. OnNextPlayer, OnNextRound and OnPrevStep clear the hit
 * markers, replay the stored positions and, except OnPrevStep, recheck the halo on lightCircle.
 * The halo opens once the current player has hit all twenty number areas. playerId, set by
 * OnChangePlayerIcon, picks the colour state for the waiting darts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ViewerSniper : ViewerBase
{
    public RectTransform board;
    public RectTransform roundLamp;
    public RectTransform arrowScores;
    public RectTransform roundScores;
    public GameObject arrowStorage;
    public GameObject lightCircle;
    public GameObject[] scoreBgObject;
    public GameObject[] scoreBoxCover;
    public Text txtBouns;
    public Text txtName;
    public Texture redLamp;
    public Texture blueLamp;
    public GameObject bullSprite;

    /// <summary>
    /// Seat from the last OnChangePlayerIcon call; SetArrowSpeed builds the "color_" animator state
    /// name from it.
    /// </summary>
    private int playerId;

    public Sprite teamPlayerMask;

    public GameObject teamUI;

    /// <summary>
    /// Key into dic_arrows and dic_areas for the player whose hits are being recorded and drawn.
    /// </summary>
    private int currentPlayer;
    public GameObject hitContainer;
    public GameObject hitSprite;

    // 玩家箭轨迹. int -> 玩家id,  List<Vector2> -> 箭飞镖位置
    private Dictionary<int, List<Vector2>> dic_arrows;

    // 玩家扔飞镖的区域. int -> 玩家id, List<int> -> 区域
    private Dictionary<int, List<int>> dic_areas;

    #region APIs

    protected override void Start()
    {
        base.Start();
    }

    public void SetNowRound(int round)
    {
        // Past the final round the text stays at the maximum; for example, with MAXROUND 10, round
        // 12 shows "10/10" instead of "12/10".
        string text = round + "/" + MAXROUND;
        string text2 = MAXROUND + "/" + MAXROUND;
        txtRound.text = ((round > MAXROUND) ? text2 : text);
    }

    /// <summary>
    /// 設定回合分數顯示
    /// </summary>
    public void SetRoundScores(int[] Round, params string[] scores)
    {
        // Scores beyond the child count of roundScores are skipped, and Round needs at least as
        // many entries as scores. The round label shows Round[i] as given, with no +1.
        var length = scores.Length;
        for (int i = 0; i < length; i++)
        {
            if (i < roundScores.childCount)
            {
                roundScores.GetChild(i).GetComponent<Text>().text = "R" + Round[i];
                roundScores.GetChild(i).GetChild(0).GetComponent<Text>().text = scores[i];
            }
        }
    }

    /// BlueTeam UI 
    public void ChangeScoreBoxsToTeamUI()
    {
        teamUI.SetActive(true);
        //將四個分數，藍隊 1,2 紅隊 3,4 用遮罩蓋起來
        scoreBox.GetComponent<HorizontalLayoutGroup>().enabled = false;
        // These manual positions hold only because the layout group was disabled just above; box 3
        // is placed to the left of box 2.
        scoreBox.Find("2").GetComponent<RectTransform>().anchoredPosition = new Vector2(1044, -112);
        scoreBox.Find("3").GetComponent<RectTransform>().anchoredPosition = new Vector2(800, -112);
        for (int i = 0; i < 4; i++)
        {
            // Each box's cover gets the team mask sprite and a fixed size, its name label moves
            // up, and the box's own background image is hidden.
            scoreBox.Find((i + 1).ToString() + "/cover").GetComponent<Image>().sprite = teamPlayerMask;
            scoreBox.Find((i + 1).ToString() + "/cover").GetComponent<RectTransform>().sizeDelta = new Vector2(235.3f, 53f);
            scoreBox.Find((i + 1).ToString() + "/TxtName").GetComponent<RectTransform>().anchoredPosition = new Vector2(-3f, 52.2f);
            scoreBox.Find((i + 1).ToString()).GetComponent<Image>().enabled = false;
        }

        scoreBox.Find("1/cover").GetComponent<RectTransform>().anchoredPosition = new Vector2(143.7f, -59.8f);
        scoreBox.Find("2/cover").GetComponent<RectTransform>().anchoredPosition = new Vector2(129.7f, -59.8f);
        scoreBox.Find("3/cover").GetComponent<RectTransform>().anchoredPosition = new Vector2(136.7f, -59.8f);
        scoreBox.Find("4/cover").GetComponent<RectTransform>().anchoredPosition = new Vector2(122.7f, -59.8f);

        scoreBox.Find("1/TxtScore").GetComponent<RectTransform>().anchoredPosition = new Vector2(126, -39);
        scoreBox.Find("1/TxtScore").GetComponent<GridLayoutGroup>().cellSize = new Vector2(90, 126);
        scoreBox.Find("2/TxtScore").GetComponent<RectTransform>().anchoredPosition = new Vector2(126, -39);
        scoreBox.Find("2/TxtScore").GetComponent<GridLayoutGroup>().cellSize = new Vector2(90, 126);
        // Boxes 3 and 4 keep their score text, but it is moved to y -3900, far outside the visible
        // area, so only boxes 1 and 2 show a score, drawn with the larger cell set above.
        scoreBox.Find("3/TxtScore").GetComponent<RectTransform>().anchoredPosition = new Vector2(126, -3900);
        scoreBox.Find("4/TxtScore").GetComponent<RectTransform>().anchoredPosition = new Vector2(126, -3900);
    }

    /// <summary>
    /// 設定後角色隊伍分數顏色為 藍色
    /// </summary>
    public void ChangePlayer2ScoreColorToBlue()
    {
        for (int i = 0; i < 10; i++)
        {
            // Copies box 4's ten digit textures into box 2's array slot by slot, so box 2 draws
            // its score with box 4's digits; both arrays need at least ten entries.
            scoreBox.Find("2/TxtScore").GetComponent<TextToTextTextture>().numberTextures[i] = scoreBox.Find("4/TxtScore").GetComponent<TextToTextTextture>().numberTextures[i];
        }
    }

    private void UpdateRoundLamps(int round)
    {
        // Converts the one-based round to an index. For round 3, lamps 0 and 1 are hidden, lamp 2
        // is blue and the rest are red.
        round--;
        for (int i = 0; i < roundLamp.childCount; i++)
        {
            if (i < round)
                roundLamp.GetChild(i).gameObject.SetActive(false);
            else if (i == round)
            {
                roundLamp.GetChild(i).gameObject.SetActive(true);
                roundLamp.GetChild(i).GetComponent<RawImage>().texture = blueLamp;
            }
            else if (i > round)
            {
                roundLamp.GetChild(i).gameObject.SetActive(true);
                roundLamp.GetChild(i).GetComponent<RawImage>().texture = redLamp;
            }
        }
    }

    public void SetBouns(int bouns)
    {
        txtBouns.text = bouns.ToString();
    }

    public void SetArrowScores(params string[] scores)
    {
        var length = scores.Length;
        for (int i = 0; i < length; i++)
        {
            if (i < arrowScores.childCount)
            {
                arrowScores.GetChild(i).GetComponent<Text>().text = scores[i];
            }
            // A dart slot in arrowStorage stays visible only while its score is empty, that is,
            // for darts not yet thrown.
            bool bo = scores[i] == string.Empty;
            arrowStorage.transform.GetChild(i).gameObject.SetActive(bo);
        }
        // Runs after the visibility change because SetArrowSpeed only finds animators on active
        // objects.
        SetArrowSpeed();
    }

    /// <summary>
    /// 設定位置狀態
    /// <para>0:  D-20</para>
    /// <para>1:  D-19</para>
    /// <para>2:  D-17</para>
    /// <para>3:  D-3</para>
    /// <para>4:  D-11</para>
    /// <para>5:  D-7</para>
    /// <para>6:  D-16</para>
    /// <para>7:  D-8</para>
    /// <para>8:  D-14</para>
    /// <para>9:  D-18</para>
    /// <para>10: D-12</para>
    /// <para>11: D-13</para>
    /// <para>12: D-4</para>
    /// <para>13: D-9</para>
    /// <para>14: D-15</para>
    /// <para>15: D-2</para>
    /// <para>16: D-10</para>
    /// <para>17: D-6</para>
    /// <para>18: D-1</para>
    /// <para>19: D-5</para>
    /// <para>20: D-Bull</para>
    /// </summary>
    public bool[] itemStatus
    {
        // Reads board children in order. An index with no child stays false, and activeInHierarchy
        // also reads false when a parent is hidden.
        get
        {
            bool[] result = new bool[21];
            for (int i = 0; i < board.childCount; i++)
            {
                result[i] = board.GetChild(i).gameObject.activeInHierarchy;
            }
            return result;
        }
        set
        {
            // The first twenty entries go to board children and entry 20 goes to bullSprite, so
            // value needs at least 21 entries.
            for (int i = 0; i < 20; i++)
            {
                board.GetChild(i).gameObject.SetActive(value[i]);
            }
            bullSprite.SetActive(value[20]);
        }
    }

    /// <summary>
    /// 個別位置狀態設定
    /// <para>數字對照:</para> 
    /// <para>0:  D-20</para>
    /// <para>1:  D-19</para>
    /// <para>2:  D-17</para>
    /// <para>3:  D-3</para>
    /// <para>4:  D-11</para>
    /// <para>5:  D-7</para>
    /// <para>6:  D-16</para>
    /// <para>7:  D-8</para>
    /// <para>8:  D-14</para>
    /// <para>9:  D-18</para>
    /// <para>10: D-12</para>
    /// <para>11: D-13</para>
    /// <para>12: D-4</para>
    /// <para>13: D-9</para>
    /// <para>14: D-15</para>
    /// <para>15: D-2</para>
    /// <para>16: D-10</para>
    /// <para>17: D-6</para>
    /// <para>18: D-1</para>
    /// <para>19: D-5</para>
    /// <para>20: D-Bull</para>
    /// </summary>
    public Transform SetBoardItemStatus(int index, bool active)
    {
        try
        {
            // The bull is a separate object, so this path returns null even when it succeeds.
            if (index == 20)
            {
                bullSprite.SetActive(active);
                return null;
            }
            // GetChild throws for an index out of range; the catch turns that into a warning and a
            // null result.
            Transform itemTransform = board.GetChild(index);
            itemTransform.gameObject.SetActive(active);
            return itemTransform;
        }
        catch
        {
            Debug.LogWarning("## Not Found " + index + " BoardItem! ##");
            return null;
        }
    }

    /// <summary>
    /// 個別位置狀態設定
    /// <para>名稱對照:</para> 
    /// <para>D-20 / D-19 / D-17 / D-3 / D-11 / D-7 / D-16 / D-8 / D-14 / D-18 </para>
    /// <para>D-12 / D-13 / D-4 / D-9 / D-15 / D-2 / D-10 / D-6 / D-1 / D-5 / D-Bull</para>
    /// </summary>
    public Transform SetBoardItemStatus(string name, bool active)
    {
        try
        {
            // Find returns null for an unknown name, so the next line throws and the catch logs a
            // warning and returns null. This overload has no special case for the bull.
            Transform itemTransform = board.Find(name);
            itemTransform.gameObject.SetActive(active);
            return itemTransform;
        }
        catch
        {
            Debug.LogWarning("## Not Found " + name + " BoardItem! ##");
            return null;
        }
    }

    #endregion APIs

    protected override void OnChangePlayerIcon(int playerId, PlayerObject playData)
    {
        // Shows only the background that matches the seat.
        for (int i = 0; i < scoreBgObject.Length; i++)
        {
            var obj = scoreBgObject[i];
            obj.SetActive(i == playerId);
        }
        txtName.text = playData.name;
        this.playerId = playerId;
    }

    private void SetArrowSpeed()
    {
        // GetComponentsInChildren without includeInactive returns animators on active objects
        // only, which are the darts still waiting. All of them play the current seat's colour
        // state, and only the first keeps running while the rest are frozen at speed 0.
        Animator[] animator = arrowStorage.transform.GetComponentsInChildren<Animator>();
        if (animator.Length > 0)
        {
            foreach (var anim in animator)
            {
                anim.Play("color_" + playerId);
                anim.speed = 0f;
            }
            animator[0].speed = 1f;
        }
    }

    public override void ClearHitArrowAnim()
    {
        // Destroy takes effect at the end of the frame, so the children stay in place during the
        // loop; walking backward keeps each index valid either way.
        for (int i = hitContainer.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(hitContainer.transform.GetChild(i).gameObject);
        }
    }

    #region CircleToRect

    // 靶板半徑
    protected override float GetPlateRadius()
    {
        return 460;
    }

    // BullPoint Position
    protected override Vector2 GetBullPointPosition()
    {
        return new Vector2(225f, 1246f);
    }

    #endregion CircleToRect

    /// <summary>
    /// 儲存撞擊鏢的位置
    /// </summary>
    /// <param name="position"></param>
    private void SavePosition(Vector2 position)
    {
        // The dictionary and each player's list are created on first use. Every hit is appended in
        // throw order, duplicates included.
        if (dic_arrows == null)
        {
            dic_arrows = new Dictionary<int, List<Vector2>>();
        }
        if (dic_arrows.ContainsKey(currentPlayer) == false)
        {
            dic_arrows.Add(currentPlayer, new List<Vector2>());
        }

        dic_arrows[currentPlayer].Add(position);
    }

    /// <summary>
    /// 儲存撞擊區域
    /// </summary>
    /// <param name="area"></param>
    private void SaveArea(int area)
    {
        if (dic_areas == null)
        {
            dic_areas = new Dictionary<int, List<int>>();
        }
        if (dic_areas.ContainsKey(currentPlayer) == false)
        {
            dic_areas.Add(currentPlayer, new List<int>());
        }

        // Each area is kept once, so the list holds the distinct areas hit.
        if (dic_areas[currentPlayer].IndexOf(area) == -1)
        {
            dic_areas[currentPlayer].Add(area);
        }
    }

    /// <summary>
    /// 開啟天女環
    /// </summary>
    private void ShowLightCircle()
    {
        if (CheckShowLightCircle())
        {
            lightCircle.GetComponent<LightCircle>().OpenAnimation();
        }
        else
        {
            lightCircle.GetComponent<LightCircle>().CloseAnimation();
        }
    }

    /// <summary>
    /// 判斷是否已全中
    /// </summary>
    /// <returns></returns>
    private bool CheckShowLightCircle()
    {
        // A player with no record keeps the halo closed.
        if (dic_areas == null) return false;
        if (dic_areas.ContainsKey(currentPlayer) == false) return false;

        List<int> areas = dic_areas[currentPlayer];
        // Only areas 0 to 19 are required, so the bull (20) is not needed; a list holding 0 to 19
        // in any order returns true.
        for (int i = 0; i < 20; i++)
        {
            if (areas.IndexOf(i) == -1)
            {
                return false;
            }
        }

        return true;
    }

    protected override void OnArrowHit(int p_currentArrow, Vector2 position, int area)
    {
        // Position and area are stored before ShowLightCircle so that the check already counts
        // this hit.
        AddHitSprite(position);
        SavePosition(position);
        SaveArea(area);

        //判斷天女環
        ShowLightCircle();
    }

    private void AddHitSprite(Vector2 position)
    {
    }

    public override void SelectScoreBox(int whichBox)
    {
        // An index that matches no cover leaves every cover shown.
        for (int i = 0; i < scoreBoxCover.Length; i++)
        {
            scoreBoxCover[i].SetActive(i != whichBox);
        }
    }

    public override void OnNextPlayer(int playerId)
    {
        // currentPlayer must change before the markers are rebuilt so that the new player's stored
        // hits are drawn and checked.
        currentPlayer = playerId;

        //清除飛標.
        ClearHitArrowAnim();
        //補齊擊中位置的動畫.
        CreateAllHitArrow();
        //判斷天女環
        ShowLightCircle();
    }

    /// <summary>
    /// Clears and replays the hit markers and rechecks the halo, in the same order as OnNextPlayer.
    /// </summary>
    public override void OnNextRound(int currentRound, int currentPlayer)
    {
        this.currentPlayer = playerId;

        //清除飛標.
        ClearHitArrowAnim();
        //補齊擊中位置的動畫.
        CreateAllHitArrow();
        //判斷天女環
        ShowLightCircle();
    }

    public override void OnPrevStep(int currentRound, int currentDart, int playerId)
    {
        currentPlayer = playerId;
        //清除飛標.
        ClearHitArrowAnim();

        //刪除最後一筆擊中位置.
        if (dic_arrows != null && dic_arrows.ContainsKey(currentPlayer))
        {
            // Drops the player's most recent stored position; an empty list or missing record is
            // left unchanged, and the remaining positions are redrawn below.
            List<Vector2> hitList = dic_arrows[currentPlayer];
            if (hitList.Count > 0)
            {
                hitList.RemoveAt(hitList.Count - 1);
            }
        }

        //補齊擊中位置的動畫.
        CreateAllHitArrow();
    }

    private void CreateAllHitArrow()
    {
        if (dic_arrows == null) return;
        if (dic_arrows.ContainsKey(currentPlayer) == false) return;

        List<Vector2> hitList = dic_arrows[currentPlayer];
        // Replays the stored positions in the order they were saved.
        foreach (var pos in hitList)
        {
            AddHitSprite(pos);
        }
    }
}
