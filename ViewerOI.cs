/*
 * Drives a single-player scoreboard view on top of ViewerBase. Awake and Start reset the round
 * label, the five round slots and the dart icons, and Start shows the game title and maximum
 * round. It writes the maximum score 0.4 seconds later. During play, callers feed it per-dart
 * scores, which it folds into per-round totals and coloured round labels. It also receives the
 * main score, PPD, rating, score-box names and scores, and the current dart index, which the darts
 * container shows by visibility and spinning.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ViewerOI : ViewerBase
{
    public Transform roundScores;
    [SerializeField]
    private Text txtMaxRound;
    [SerializeField]
    private Text txtPPD;
    [SerializeField]
    private Text ratingText;
    [SerializeField]
    private Text gameTitleText;

    [SerializeField]
    private Text[] roundScoresText;

    [SerializeField]
    private Text mainScore;

    public Text txtPlayerName;

    Dictionary<int, Texture> spriteDatas;
    public GameObject playerCover;

    public int roundCount
    {
        get
        {
            // The setter writes the bare number, so the label text is read back as it is.
            return int.Parse(txtRound.text);
        }
        set
        {
            txtRound.text = value + string.Empty;
        }
    }

    /// <summary>
    /// Sentinel for a dart that has not been thrown, matched literally as -1 in SetRoundScoresText.
    /// </summary>
    int none = -1;
    protected override void Awake()
    {
        base.Awake();
        roundCount = 1;
        int[] roundName = { 1, 2, 3, 4, 5 };
        // Three entries per round for five rounds, so fifteen unthrown darts give five empty round
        // totals.
        int[] score = { none, none, none, none, none, none, none, none, none, none, none, none, none, none, none };
        SetScoreStatus(0, roundName, score);

        playerIcon.sprite = null;
    }

    protected override void Start()
    {
        base.Start();
        SetGameTitle();
        roundCount = 1;
        dartsCount = 0;
        txtMaxRound.text = "/ " + Game.MaxRound;
        // Delayed by 0.4 seconds, so the main score label shows Game.MaxScore only after that
        // wait.
        StartCoroutine(IE_SetMainScore());
    }

    IEnumerator IE_SetMainScore()
    {
        yield return new WaitForSeconds(0.4f);
        mainScore.text = Game.MaxScore.ToString();
    }

    /// <summary>
    /// p_currentRound is zero-based and roundName one-based, so a label is red for the current
    /// round, gray for earlier rounds and white for later ones. For example, p_currentRound 1 gives
    /// R1 gray, R2 red, and R3 to R5 white. score needs three entries per name, and roundScores
    /// needs at least as many children as names.
    /// </summary>
    public void SetScoreStatus(int p_currentRound, int[] roundName, params int[] score)
    {
        for (int i = 0; i < roundName.Length; i++)
        {
            Color colorSelect = Color.white;
            if (p_currentRound + 1 == roundName[i])
            {
                colorSelect = Color.red;
            }
            else if (p_currentRound + 1 > roundName[i])
            {
                colorSelect = Color.gray;
            }
            else
            {
                colorSelect = Color.white;
            }
            roundScores.GetChild(i).GetComponent<Text>().text = "R" + roundName[i];
            roundScores.GetChild(i).GetComponent<Text>().color = colorSelect;
            SetRoundScoresText(i, p_currentRound, roundName, score);
        }
    }

    /// <summary>
    /// Round i's darts sit at score[i*3] to score[i*3+2]. An unthrown first dart gives "0" for the
    /// current round and a blank for any other round. Otherwise the three values are summed with -1
    /// counted as 0, so 20, -1, -1 shows "20".
    /// </summary>
    void SetRoundScoresText(int i, int p_currentRound, int[] roundName, params int[] score)
    {
        if (score[i * 3] == -1 && roundName[i] == p_currentRound + 1)
        {
            roundScoresText[i].text = "0";
        }
        else if (score[i * 3] == -1)
        {
            roundScoresText[i].text = string.Empty;
        }
        else
        {
            int[] roundScores = new int[3];
            roundScores[0] = score[i * 3] == -1 ? 0 : score[i * 3];
            roundScores[1] = score[i * 3 + 1] == -1 ? 0 : score[i * 3 + 1];
            roundScores[2] = score[i * 3 + 2] == -1 ? 0 : score[i * 3 + 2];
            roundScoresText[i].text = (roundScores[0] + roundScores[1] + roundScores[2]).ToString();
        }
    }

    public void SetNowRound(int round)
    {
        roundCount = round;
        UpdateRoundLamps(round);
    }

    void UpdateRoundLamps(int round)
    {
    }

    /// <summary>
    /// Only the name label changes here, read from playData.name.
    /// </summary>
    protected override void OnChangePlayerIcon(int playerId, PlayerObject playData = null)
    {
        txtPlayerName.text = playData.name;
    }

    protected override float GetPlateRadius()
    {
        return 460f;
    }

    protected override Vector2 GetBullPointPosition()
    {
        return new Vector2(249, 1327);
    }

    public override void HitArrowReset(int p_currentArrow)
    {
        OnArrowHit(p_currentArrow, new Vector2(0, 0), 0);
    }

    protected override void OnArrowHit(int p_currentArrow, Vector2 position, int area = 0)
    {
    }


    public void ChangeScore(int p_score)
    {
        mainScore.text = p_score.ToString();
    }

    /// <summary>
    /// Writes into child 3 of each box and stops at the shorter of the score list and the box
    /// array.
    /// </summary>
    public override void SetScoreBoxScores(params int[] score)
    {
        for (int i = 0; i < score.Length && i < boxs.Length; i++)
        {
            boxs[i].transform.GetChild(3).GetComponent<Text>().text = score[i].ToString();
        }
    }

    public override void SetScoreBoxScores(int whichBox, int score)
    {
        if (whichBox < boxs.Length)
            boxs[whichBox].transform.GetChild(3).GetComponent<Text>().text = score.ToString();
    }

    /// <summary>
    /// Names go into child 2 of the box; an index past the array changes nothing.
    /// </summary>
    public override void SetScoreBoxNames(int whichBox, string name)
    {
        if (whichBox < boxs.Length)
        {
            boxs[whichBox].transform.GetChild(2).GetComponent<Text>().text = name;
        }
    }

    /// <summary>
    /// Child 4 is turned off on the chosen box and on for every other box. An index at or past the
    /// array length leaves all boxes as they are.
    /// </summary>
    public override void SelectScoreBox(int whichBox)
    {
        if (whichBox < boxs.Length)
        {
            foreach (Image box in boxs)
            {
                if (box == boxs[whichBox])
                {
                    box.transform.GetChild(4).gameObject.SetActive(false);
                }
                else
                {
                    box.transform.GetChild(4).gameObject.SetActive(true);
                }
            }
        }
    }

    public void SetPPDText(double p_PPD)
    {
        // The custom format keeps up to two decimals and drops trailing zeros, so 12.345 shows
        // "12.35" and 0.5 shows ".5". Zero itself formats as an empty string.
        txtPPD.text = p_PPD.ToString("#.##");
    }

    public void SetRatingText(string p_level)
    {
        ratingText.text = p_level;
    }

    void SetGameTitle()
    {
        gameTitleText.text = Game.Type.ToString();
    }

    public override int dartsCount
    {
        // Counts leading active dart children and stops at the first inactive one, so active,
        // active, inactive gives 2. An exception is printed, and the count reached so far is
        // returned.
        get
        {
            int count = 0;
            try
            {
                for (; count < darts.childCount; count++)
                {
                    if (!darts.GetChild(count).gameObject.activeSelf)
                        break;
                }
            }
            catch (Exception ex)
            {
                print(ex.Message);
            }
            return count;
        }
        set
        {
            for (int i = 0; i < MAXDARTS; i++)
            {
                // Each dart has its own try, so a missing child or component on one dart is
                // printed and the loop carries on with the next.
                try
                {
                    // Darts after the current one stay visible and still, the current one spins,
                    // and thrown ones are hidden for their text. With value 0, dart 0 spins and the
                    // rest stay visible.
                    if (value < i)
                    {
                        darts.GetChild(i).GetChild(0).GetComponent<Image>().enabled = true;
                        darts.GetChild(i).GetComponent<DartWhirl>().StopWhirling();
                    }
                    else if (value == i)
                    {
                        darts.GetChild(i).GetChild(0).GetComponent<Image>().enabled = true;
                        darts.GetChild(i).GetComponent<DartWhirl>().StartWhirling();
                    }
                    else
                    {
                        darts.GetChild(i).GetChild(0).GetComponent<Image>().enabled = false;
                        darts.GetChild(i).GetComponent<DartWhirl>().StopWhirling();
                    }
                }
                catch (Exception ex)
                {
                    print(ex.Message);
                }
            }
        }
    }

    /// <summary>
    /// Child 1 of the given dart holds its score text.
    /// </summary>
    public void SetCurrentDartsText(int p_dart, string p_string)
    {
        darts.GetChild(p_dart).GetChild(1).GetComponent<Text>().text = p_string;
    }
}
