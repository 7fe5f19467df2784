/*
 * Drives the Double Practice screen. Game logic calls its setters to show the current player's
 * frames, round, hit percentage, per-player hit counts and bars, the results of the current three
 * darts, and which dartboard numbers are active or hinted. Children of DartBoard are matched by
 * their names, which are number strings with "25" for the bull, and GetDartsByNum maps 0 to that
 * bull child. A target hint is moved out of its board number into dartNumberTransform, and
 * CloseAllTipsOnDart puts it back, so SetTargetTipsOnDart always calls it first. The three-hit
 * effect hides itself 2.5 seconds after it is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ViewerDoublePractice : ViewerBase
{
    /// <summary>
    /// Children are Text labels, one per dart result in throw order.
    /// </summary>
    public GameObject arrowScores;
    /// <summary>
    /// One child per dart; a child stays visible while its dart has not been thrown.
    /// </summary>
    public GameObject arrowStorage;
    public GameObject threeHitsEffect;

    public Image playerDartFrame;
    public Image playerInFoFrame;
    public Text player_text;
    public Text current_round;
    public Text percent_tage_text;

    public RectTransform DartBoard;

    /// <summary>
    /// Indexed by board number minus one, e.g. number 20 uses entry 19.
    /// </summary>
    [SerializeField]
    private GameObject[] triplePosition = new GameObject[20];

    /// <summary>
    /// Temporary parent for the one hint child lifted out of a board number.
    /// </summary>
    [SerializeField]
    private Transform dartNumberTransform;

    public Sprite[] dartFrame = new Sprite[4];
    public Sprite[] infoFrame = new Sprite[4];
    public Text[] targetHitCount = new Text[4];
    /// <summary>
    /// Indexed by player 0–3; SetHitCountBar rewrites their size and position.
    /// </summary>
    public RectTransform[] HitBar = new RectTransform[4];

    public void SetTotalRound()
    {
        transform.Find("info_frame/TOTALROUND").GetComponent<Text>().text = Game.MaxRound.ToString();
    }

    public void SetArrowScores(int playerID, bool[] p_isHit, params string[] scores)
    {
        for (int i = 0; i < scores.Length; i++)
        {
            // Only as many labels as arrowScores has children are written, but arrowStorage below
            // is indexed for every score, and p_isHit must be at least as long as scores.
            if (i < arrowScores.transform.childCount)
            {

                // An empty score is written as-is for a dart not yet thrown; a thrown dart that
                // missed shows a grey "Miss".
                if (p_isHit[i] || scores[i] == string.Empty)
                {
                    arrowScores.transform.GetChild(i).GetComponent<Text>().text = scores[i];
                    arrowScores.transform.GetChild(i).GetComponent<Text>().color = Color.black;
                }
                else
                {
                    arrowScores.transform.GetChild(i).GetComponent<Text>().text = "Miss";
                    arrowScores.transform.GetChild(i).GetComponent<Text>().color = Color.gray;
                }

            }
            bool state = scores[i] == string.Empty;
            arrowStorage.transform.GetChild(i).gameObject.SetActive(state);
        }
        // Recolors the arrows that are still stored for this player.
        SetArrowSpeed(playerID);
    }

    private void SetArrowSpeed(int playerId)
    {
        // GetComponentsInChildren skips inactive objects, so only arrows still in storage are
        // collected.
        Animator[] anims = arrowStorage.transform.GetComponentsInChildren<Animator>();
        if (anims.Length > 0)
        {
            // All remaining arrows take the player's color clip and are frozen, then only the
            // first one animates, e.g. after one throw two arrows remain and only the first moves.
            foreach (var anim in anims)
            {
                anim.Play("color_" + playerId);
                anim.speed = 0;
            }
            anims[0].speed = 1;
        }
    }

    /// <summary>
    /// 設定最終目標分數
    /// </summary>
    public void SetTargetScore(int target_Score)
    {
    }

    public void ChangeGameTipPostion(gameDoublePractice.PracticeType p_type)
    {
        for (int i = 0; i < DartBoard.childCount; i++)
        {
            // Only the Triple type moves hints; the first child of every non-bull number goes to
            // the matching triplePosition spot at 0.9 scale. Names other than "25" must parse as
            // 1–20.
            if (DartBoard.GetChild(i).name != "25"
                && p_type == gameDoublePractice.PracticeType.Triple)
            {
                Vector2 position = triplePosition[int.Parse(DartBoard.GetChild(i).name)-1].GetComponent<RectTransform>().anchoredPosition;
                DartBoard.GetChild(i).GetChild(0).GetComponent<RectTransform>().anchoredPosition = position;
                DartBoard.GetChild(i).GetChild(0).transform.localScale = new Vector3(0.9f, 0.9f, 1);
            }
        }
    }

    /// <summary>
    /// 多少次更新一次被打的次數
    /// </summary>
    /// <param name="hitPlayer">被打人的ID</param>
    /// <param name="hitCount">被打的次數</param>
    /// <param name="isFirstTime">是不是第一次進來</param>
    public void SetTargetHitCount(int hitPlayer, int hitCount, bool isFirstTime = false)
    {
        // isFirstTime does not change the output; the count is written as plain text for the given
        // player.
        targetHitCount[hitPlayer].text = hitCount.ToString();
    }

    /// <summary>
    /// 換玩家的飛鏢圖片
    /// </summary>
    /// <param name="p_currentPlayer">現在的玩家</param>
    public void SetPlayerDartFrame(int p_currentPlayer)
    {
        playerDartFrame.sprite = dartFrame[p_currentPlayer];
    }

    /// <summary>
    /// 換玩家的資訊
    /// </summary>
    public void SetPlayerInFoFrame(int p_currentPlayer)
    {
        playerInFoFrame.sprite = infoFrame[p_currentPlayer];
    }

    /// <summary>
    /// 設定飛鏢盤
    /// </summary>
    public void SetDartBoard(int[,] dartStatus, int currentPlayer)
    {
        for (int i = 0; i < DartBoard.childCount; i++)
        {
            // dartStatus is read along the current player's row, one column per board child; -1
            // hides number i (0 being the bull) and any other value shows it.
            if (dartStatus[currentPlayer, i] == -1)
            {

                GameObject child = GetDartsByNum(i);

                // A number with no matching child is skipped.
                if(child != null)
                {
                    GetDartsByNum(i).SetActive(false);
                }
                
            }
            else
            {
                GameObject child = GetDartsByNum(i);
                if(child != null){
                    GetDartsByNum(i).SetActive(true);
                }
                
            }
        }
    }

    public override void SetScoreBoxScores(int whichBox, int score)
    {
        if (whichBox < boxs.Length)
        {
            // Child 1 of each box carries both the score Text and a GridLayoutGroup whose cell
            // size is reset to 100 by 100 on every call.
            boxs[whichBox].transform.GetChild(1).GetComponent<Text>().text = score.ToString();
            boxs[whichBox].transform.GetChild(1).GetComponent<GridLayoutGroup>().cellSize = new Vector2(100, 100);
        }
    }

    /// <summary>
    /// 透過傳入 num 來取得相對應的飛鏢盤數字
    /// </summary>
    /// <param name="num">傳入數字</param>
    /// <returns>飛鏢盤數字</returns>
    public GameObject GetDartsByNum(int num)
    {
        for (int i = 0; i < DartBoard.childCount; i++)
        {
            // 0 is mapped to the "25" bull child; any other number matches by name, so 25 also
            // finds the bull. No match returns null.
            if (num != 0)
            {
                if (DartBoard.GetChild(i).name == num.ToString())
                {
                    return DartBoard.GetChild(i).gameObject;
                }
            }
            else if (DartBoard.GetChild(i).name == "25")
            {
                return DartBoard.GetChild(i).gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// 打到目標數字提示
    /// </summary>
    /// <param name="num">傳入數字</param>
    public void SetTargetTipsOnDart(int num)
    {
        // Returns any hint moved earlier to its board number before showing the new one.
        CloseAllTipsOnDart();

        foreach (Transform child in DartBoard.transform)
        {
            string childNum = num.ToString();

            // The bull never gets a hint; the matching number shows both children, then its second
            // child moves under dartNumberTransform.
            if (child.name == childNum && num != 25)
            {
                child.GetChild(0).gameObject.SetActive(true);
                child.GetChild(1).gameObject.SetActive(true);
                child.GetChild(1).transform.SetParent(dartNumberTransform);
            }
        }
    }

    /// <summary>
    /// 關閉飛鏢盤的提示
    /// </summary>
    private void CloseAllTipsOnDart()
    {
        foreach (Transform child in DartBoard.transform)
        {
            if (child.name != "25")
            {
                child.GetChild(0).gameObject.SetActive(false);
                // The number whose second child was moved out has only one child, so GetChild(1)
                // throws; the catch puts dartNumberTransform's first child back under it and hides
                // it. This depends on dartNumberTransform holding only that moved child.
                try
                {
                    child.GetChild(1).gameObject.SetActive(false);
                }
                catch
                {
                    dartNumberTransform.GetChild(0).SetParent(child);
                    child.GetChild(1).gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 設定每個人的血條
    /// </summary>
    /// <param name="current_player">現在的玩家ID</param>
    /// <param name="hit_count">打中的次數</param>
    /// <param name="NeedHitCounts">需要打中的次數</param>
    public void SetHitCountBar(int current_player, int hit_count, int NeedHitCounts)
    {
        float slipeX = 0.5f;
        // Each hit adds 12.5 / NeedHitCounts to the width; a NeedHitCounts of 0 gives an infinite
        // step.
        float addSizeX = 12.5F / NeedHitCounts;

        // The cases differ only in each player row's y; x shifts by half the growth, e.g.
        // NeedHitCounts 5 and hit_count 3 give width 42.5 and x -170.35. Players outside 0–3
        // change nothing.
        switch (current_player)
        {
            case 0:
                HitBar[current_player].sizeDelta = new Vector2(35 + (addSizeX * hit_count), 40);
                HitBar[current_player].anchoredPosition = new Vector2(-174.1f + (addSizeX * hit_count * slipeX), 93);
                break;
            case 1:
                HitBar[current_player].sizeDelta = new Vector2(35 + (addSizeX * hit_count), 40);
                HitBar[current_player].anchoredPosition = new Vector2(-174.1f + (addSizeX * hit_count * slipeX), 18.3f);
                break;
            case 2:
                HitBar[current_player].sizeDelta = new Vector2(35 + (addSizeX * hit_count), 40);
                HitBar[current_player].anchoredPosition = new Vector2(-174.1f + (addSizeX * hit_count * slipeX), -56.4f);
                break;
            case 3:
                HitBar[current_player].sizeDelta = new Vector2(35 + (addSizeX * hit_count), 40);
                HitBar[current_player].anchoredPosition = new Vector2(-174.1f + (addSizeX * hit_count * slipeX), -131.5f);
                break;
        }
    }

    /// <summary>
    /// 設定玩家文字
    /// </summary>
    /// <param name="p_playerName">玩家名子</param>
    public void SetPlayerTextUI(string p_playerName)
    {
        player_text.text = p_playerName;
    }

    /// <summary>
    /// 設定現在回合
    /// </summary>
    /// <param name="round">現在的回合數</param>
    public void SetRoundUI(int round)
    {
        // The incoming round is 0-based, so 0 shows "1".
        round++;
        current_round.text = round.ToString();
    }

    /// <summary>
    /// 設定命中率
    /// </summary>
    /// <param name="percentage">傳入的命中率</param>
    public void SetPercentageTextUI(float percentage)
    {
        // Written with the default float formatting and no rounding.
        percent_tage_text.text = percentage.ToString();
    }

    public void PlayThreeHitsEffect()
    {
        threeHitsEffect.SetActive(true);
        Game.PlayAudio("Double-P_Sound_Test");
        // Invoke finds the hide method by its name string, so renaming StopThreeHitsEffect stops
        // the auto-hide.
        Invoke("StopThreeHitsEffect", 2.5f);
    }

    public void StopThreeHitsEffect()
    {
        threeHitsEffect.SetActive(false);
    }

    /// <summary>
    /// Coroutine form of the same 2.5-second hide.
    /// </summary>
    private IEnumerator threeHitsParticle()
    {
        yield return new WaitForSeconds(2.5f);
        threeHitsEffect.SetActive(false);
    }
}
