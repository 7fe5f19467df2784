/*
 * Drives the Bermuda scoreboard view on top of ViewerBase. It writes each round's text into a
 * column of Text children and shows the current target with a cell size per zone kind. It recolors
 * number textures, frames and dart icons for the active player (0 to 3), and reports up to three
 * darts per turn under dartsTip. In team games, ChangeScoreBoxsToTeamUI rearranges the four score
 * boxes into two sides, and SelectScoreBox moves one shared mask instead of the per-box masks. Hit
 * and miss effects are timed coroutines, and StopRoundEndEffect cuts both short and restores
 * dartsTip.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class ViewerBermuda : ViewerBase
{
    #region ROUND SCORE UI

    public Transform RoundScores;

    #endregion

    #region PLAYER COLOR
    /// <summary>
    /// These colors are indexed by player number in ChangePlayerSpecialRoundColor, so the array
    /// needs one entry per player.
    /// </summary>
    [SerializeField]
    private Color32[] playerColor = new Color32[4];

    #endregion

    #region TARGET SCORE UI

    /// <summary>
    /// 三镖靶上面显示的圆区域
    /// </summary>
    public Transform TargetScore;
    
    /// <summary>
    /// Read from TargetScore in Awake; ChangeTxtTargetScore later swaps its digit textures.
    /// </summary>
    private TextToTextTextture playerNumberImage;
    
    #endregion

    #region photo frame zone

    [SerializeField]
    private UnityEngine.UI.RawImage photoFrame;

    [SerializeField]
    private Texture[] photoFrameTexture = new Texture[4];

    #endregion

    #region 镖盘信息显示区
    [SerializeField]
    private Texture[] dartsTexture;

    [SerializeField]
    private Texture[] dartsFrameBG;

    [SerializeField]
    private RectTransform selectEffectRectTransform;

    [SerializeField]
    private Transform dartsTip;
    #endregion

    #region EFFECT

    [SerializeField]
    private GameObject hitEffect;

    [SerializeField]
    private GameObject missEffect;

    #endregion

    [SerializeField]
    private GameObject teamUI;
    [SerializeField]
    private GameObject teamUIMask;

    #region INIT
    protected override void Awake()
    {
        base.Awake();

        playerNumberImage = TargetScore.GetComponent<TextToTextTextture>();
    }

    protected override void Start()
    {
        base.Start();
    }
    #endregion

    /// <summary>
    /// Disables the grid layout first so it stops arranging the boxes, then hides each box's
    /// background Image. The score texts of boxes 1 and 2 go to the two sides, while those of boxes
    /// 3 and 4 are pushed far below the view at y -5000. Names of boxes 1 and 3 sit on the left and
    /// names of 2 and 4 on the right, in upper and lower rows.
    /// </summary>
    public void ChangeScoreBoxsToTeamUI()
    {
        teamUI.SetActive(true);
        scoreBox.GetComponent<GridLayoutGroup>().enabled = false;

        for (int i = 0; i < 4; i++)
        {
            scoreBox.Find((i + 1).ToString()).GetComponent<Image>().enabled = false;
        }
        scoreBox.Find("1/TxtScore").GetComponent<RectTransform>().anchoredPosition = new Vector2(464, 131);
        scoreBox.Find("2/TxtScore").GetComponent<RectTransform>().anchoredPosition = new Vector2(908, 131);
        scoreBox.Find("3/TxtScore").GetComponent<RectTransform>().anchoredPosition = new Vector2(257, -5000);
        scoreBox.Find("4/TxtScore").GetComponent<RectTransform>().anchoredPosition = new Vector2(257, -5000);

        scoreBox.Find("1/TxtName").GetComponent<RectTransform>().anchoredPosition = new Vector2(195, 140);
        scoreBox.Find("2/TxtName").GetComponent<RectTransform>().anchoredPosition = new Vector2(1168, 140);
        scoreBox.Find("3/TxtName").GetComponent<RectTransform>().anchoredPosition = new Vector2(195, 62);
        scoreBox.Find("4/TxtName").GetComponent<RectTransform>().anchoredPosition = new Vector2(1168, 62);
    }

    /// <summary>
    /// Copies the ten digit entries of box 4's score text into box 2's, so box 2 draws its digits
    /// with box 4's textures. Both arrays must hold at least ten entries.
    /// </summary>
    public void ChangePlayer2ScoreColorToBlue()
    {
        for (int i = 0; i < 10; i++)
        {
            scoreBox.Find("2/TxtScore").GetComponent<TextToTextTextture>().numberTextures[i] = scoreBox.Find("4/TxtScore").GetComponent<TextToTextTextture>().numberTextures[i];
        }
    }

    /// <summary>
    /// zone is the child index in RoundScores, and the text is written as given.
    /// </summary>
    public void SetRoundZone(int zone, string zonescore)
    {
        RoundScores.transform.GetChild(zone).GetComponent<Text>().text = zonescore;
    }

    /// <summary>
    /// The four special zones become one-letter codes with larger cells; Bull and DBull share a
    /// size. Any other string, such as "20", is shown as it is with a 250 by 434.25 cell.
    /// </summary>
    public void SetTargetScore(string zonenumber)
    {
        switch (zonenumber)
        {
            case "Double":
                TargetScore.transform.GetComponent<Text>().text = "d";
                TargetScore.GetComponent<GridLayoutGroup>().cellSize = new Vector2(1024, 256);
                break;
            case "Triple":
                TargetScore.transform.GetComponent<Text>().text = "t";
                TargetScore.GetComponent<GridLayoutGroup>().cellSize = new Vector2(769, 384);
                break;
            case "Bull":
                TargetScore.transform.GetComponent<Text>().text = "b";
                TargetScore.GetComponent<GridLayoutGroup>().cellSize = new Vector2(1155, 577);
                break;
            case "DBull":
                TargetScore.transform.GetComponent<Text>().text = "D";
                TargetScore.GetComponent<GridLayoutGroup>().cellSize = new Vector2(1155, 577);
                break;
            default:
                TargetScore.transform.GetComponent<Text>().text = zonenumber;
                TargetScore.GetComponent<GridLayoutGroup>().cellSize = new Vector2(250, 434.25f);
                break;
                
        }
    }
    
    public void SetRoundNow(int zone)
    {
    }

    public void CloseRoundNow(int zone)
    {
    }

    public void ChangePhotoFrame(int p_currentPlayer)
    {
        photoFrame.texture = photoFrameTexture[p_currentPlayer];
    }

    /// <summary>
    /// Only rows 3, 7, 11 and 12 among the first 13 take the player's color; every other row keeps
    /// its current color.
    /// </summary>
    public void ChangePlayerSpecialRoundColor(int p_currentPlayer)
    {
        for (int i = 0; i < 13; i++)
        {
            if (i == 3 || i == 7 || i == 11 || i == 12)
                RoundScores.GetChild(i).GetComponent<Text>().color = playerColor[p_currentPlayer];
        }
    }

    /// <summary>
    /// Copies the row's world position first, then shifts the effect 80 units left in anchored
    /// space so it sits beside the row.
    /// </summary>
    public void SetSelectEffectPosition(int p_currentRound)
    {
        selectEffectRectTransform.position = RoundScores.GetChild(p_currentRound).GetComponent<RectTransform>().position;
        selectEffectRectTransform.anchoredPosition -= new Vector2(80, 0);
    }

    /// <summary>
    /// In team mode, every per-box mask is hidden, the chosen box's name turns white and the others
    /// gray, and the single team mask moves right for even boxes and left for odd ones; for
    /// example, box 2 goes to x 350. Outside team mode, only the chosen box is unmasked, and an
    /// index past boxs changes nothing.
    /// </summary>
    public override void SelectScoreBox(int whichBox)
    {
        if (Game.IsTeam)
        {
            foreach (var item in boxs)
            {
                item.transform.Find("Mask").gameObject.SetActive(false);
                if (item == boxs[whichBox])
                {
                    item.transform.Find("TxtName").GetComponent<Text>().color = Color.white;
                }
                else
                {
                    item.transform.Find("TxtName").GetComponent<Text>().color = new Color32(180, 180, 180, 255);
                }
            }

            teamUIMask.SetActive(true);

            if (whichBox % 2 == 0)
                teamUIMask.GetComponent<RectTransform>().anchoredPosition = new Vector2(350, -494);
            else
                teamUIMask.GetComponent<RectTransform>().anchoredPosition = new Vector2(-350, -494);
        }
        else if (whichBox < boxs.Length)
        {
            foreach (var item in boxs)
            {
                var mask = item.transform.Find("Mask").gameObject;
                if (item == boxs[whichBox])                
                    mask.SetActive(false);
                else
                    mask.SetActive(true);
            }
        }
    }

    #region 三镖标IMAGE状态

    /// <summary>
    /// The background is picked by player index, so dartsFrameBG needs an entry for each player.
    /// </summary>
    public void SetDartsFrameBG(int p_currentPlayer)
    {
        dartsTip.GetComponent<RawImage>().texture = dartsFrameBG[p_currentPlayer];
    }

    public void ChangeDartsImage(int p_currentPlayer)
    {
        for (int i = 0; i < 3; i++)
        {
            // Children named "0", "1" and "2" all get the same player texture.
            dartsTip.transform.Find("" + i).GetComponent<RawImage>().texture = dartsTexture[p_currentPlayer];
        }
    }

    public void ChangeTxtTargetScore(int p_currentPlayer)
    {
        for (int i = 0; i < 10; i++)
        {
            // Loads digit i from Texture/Number/<color>/<i>, where the color comes from GetName,
            // and calls ReFlash after each of the ten loads.
            playerNumberImage.numberTextures[i].texture = Resources.Load("Texture/Number/" + GetName(p_currentPlayer) + "/" + i) as Texture;
            playerNumberImage.ReFlash();
        }

    }

    /// <summary>
    /// Players 0 to 3 map to folder names; any other index leaves the name empty, which gives the
    /// path Texture/Number//i.
    /// </summary>
    string GetName(int p_currentPlayer)
    {
        string playerName = string.Empty;
        switch (p_currentPlayer)
        {
            case 0:
                playerName = "Yellow";
                break;
            case 1:
                playerName = "Red";
                break;
            case 2:
                playerName = "Green";
                break;
            case 3:
                playerName = "Blue";
                break;
        }
        return playerName;
    }

    /// <summary>
    /// p_darts is the child index under dartsTip. The values 25x1 and 25x2 are renamed before
    /// display. "Reset" shows the dart icon with an empty label, while any other value hides the
    /// icon and shows the text instead. Hits get white text and misses gray (130, 130, 130).
    /// </summary>
    public void SetScoreStatus(int p_darts, string p_score, bool p_isHit = true)
    {
        if (p_score == "25x1")
        {
            p_score = "Bull";
        }
        if (p_score == "25x2")
        {
            p_score = "DBull";
        }

        if (p_score == "Reset")
        {
            dartsTip.transform.GetChild(p_darts).gameObject.SetActive(true);

            dartsTip.transform.GetChild(p_darts).GetComponent<RawImage>().enabled = true;
            dartsTip.transform.GetChild(p_darts).GetChild(0).GetComponent<Text>().text = string.Empty;
        }
        else
        {
            dartsTip.transform.GetChild(p_darts).gameObject.SetActive(true);

            dartsTip.transform.GetChild(p_darts).GetComponent<RawImage>().enabled = false;
            dartsTip.transform.GetChild(p_darts).GetChild(0).GetComponent<Text>().text = p_score;
        }


        dartsTip.transform.GetChild(p_darts).GetChild(0).GetComponent<Text>().color = p_isHit ? new Color32(255, 255, 255, 255) : new Color32(130, 130, 130, 255);
    }

    #endregion
    #region 鏢盤特效

    public void StartHitEffect()
    {
        StartCoroutine(IE_StartHitEffect());
    }
    /// <summary>
    /// Keeps the hit effect on for 1.5 seconds, then clears the Start flag and hides it; each call
    /// runs its own coroutine with its own timer.
    /// </summary>
    System.Collections.IEnumerator IE_StartHitEffect()
    {
        hitEffect.SetActive(true);
        hitEffect.GetComponent<Animator>().SetBool("Start", true);
        yield return new WaitForSeconds(1.5f);
        hitEffect.GetComponent<Animator>().SetBool("Start", false);
        hitEffect.SetActive(false);
    }

    public void StartMiisEffect()
    {
        StartCoroutine(IE_StartMiisEffect());
    }
    /// <summary>
    /// Hides dartsTip during the 0.6-second miss animation and shows it again afterwards.
    /// </summary>
    System.Collections.IEnumerator IE_StartMiisEffect()
    {
        missEffect.SetActive(true);
        dartsTip.gameObject.SetActive(false);
        missEffect.GetComponent<Animator>().SetBool("Start", true);
        yield return new WaitForSeconds(0.6f);
        missEffect.GetComponent<Animator>().SetBool("Start", false);
        missEffect.SetActive(false);
        dartsTip.gameObject.SetActive(true);
    }


    /// <summary>
    /// Resets both effects and shows dartsTip right away. Coroutines already running are not
    /// stopped, so they still apply their final steps when their waits end.
    /// </summary>
    public void StopRoundEndEffect()
    {
        hitEffect.GetComponent<Animator>().SetBool("Start", false);
        hitEffect.SetActive(false);
        missEffect.GetComponent<Animator>().SetBool("Start", false);
        missEffect.SetActive(false);
        dartsTip.gameObject.SetActive(true);
    }


    #endregion

}
