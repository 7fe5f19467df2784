/*
 * Drives a darts game screen built from serialized UI references. Each public setter turns a
 * level, round, player or dart index into a text, or into a texture picked from a matching array.
 * The timed effects (gun flash, hit and miss panels) run as coroutines that switch an object on
 * and later off. The only state built at runtime is the gun position table filled in Start, which
 * ChangeGunPosition reads, so that call must come after Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ViewerShootOut : ViewerBase
{
    public Transform RoundScores;
    public Transform TargetScore;

    [SerializeField]
    private RawImage photoFrame;

    [SerializeField]
    private Text playerName;

    [SerializeField]
    private Texture[] dartsTexture;

    [SerializeField]
    private Texture[] dartsFrameBG;

    [SerializeField]
    private Transform dartsTip;

    [SerializeField]
    private GameObject hitEffect;

    [SerializeField]
    private GameObject missEffect;

    [SerializeField]
    private Text magnificationText;

    [SerializeField]
    private RawImage nowLevel;

    [SerializeField]
    private Texture[] levelTextures;

    [SerializeField]
    private RawImage levelStart;

    [SerializeField]
    private Texture[] starTextures;

    [SerializeField]
    private Text nowRound;

    [SerializeField]
    private Image[] enemyList;

    [SerializeField]
    private Sprite[] enemyLife;

    [SerializeField]
    private Sprite[] enemydead;

    [SerializeField]
    private RawImage gunRawImage;

    [SerializeField]
    private Texture gunFire;

    [SerializeField]
    private Texture gunUnFire;

    [SerializeField]
    private RawImage playerNumberRawImage;

    [SerializeField]
    private Texture[] playerNumberTextures;

    [SerializeField]
    private Texture[] clearedTextures;

    /// <summary>
    /// Jagged table of gun anchor positions: the outer index is the player count minus one and the
    /// inner index is the seat, so row k holds k+1 positions.
    /// </summary>
    private Vector2[][] gunPostion = new Vector2[4][];

    [SerializeField]
    private Texture[] EnemyTextures;

    [SerializeField]
    private RawImage enemyRawImage;

    [SerializeField]
    private GameObject[] hitEnemyEffect;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
        // Every row uses y = -213 and only x changes; for example, with three players the seats
        // sit at x -420, -44 and 420.
        gunPostion[0] = new Vector2[] { new Vector2(-44f, -213f) };
        gunPostion[1] = new Vector2[]
        {
            new Vector2(-235f, -213f),
            new Vector2(210f, -213f)
        };
        gunPostion[2] = new Vector2[]
        {
            new Vector2(-420f, -213f),
            new Vector2(-44f, -213f),
            new Vector2(420f, -213f)
        };
        gunPostion[3] = new Vector2[]
        {
            new Vector2(-480f, -213f),
            new Vector2(-210f, -213f),
            new Vector2(210f, -213f),
            new Vector2(480f, -213f)
        };
    }

    /// <summary>
    /// Turns on the first p_currentDarts effects and turns off the rest up to index 1; for example,
    /// 1 shows element 0 and hides element 1, and 0 hides both.
    /// </summary>
    public void ShowHitEnemyEffect(int p_currentDarts)
    {
        for (int i = 0; i < p_currentDarts; i++)
        {
            hitEnemyEffect[i].SetActive(value: true);
        }
        for (int j = p_currentDarts; j < 2; j++)
        {
            hitEnemyEffect[j].SetActive(value: false);
        }
    }

    public void ChangePlayerNumber(int p_playerNumber)
    {
        playerNumberRawImage.texture = playerNumberTextures[p_playerNumber];
    }

    public void SetNowRound(int p_nowRound)
    {
        nowRound.text = p_nowRound.ToString();
    }

    public void ChangeEnemyIcon(int p_nowLevel)
    {
        enemyRawImage.texture = EnemyTextures[p_nowLevel];
    }

    /// <summary>
    /// zone and zonescore need at least four entries, one for each of the first four children of
    /// RoundScores.
    /// </summary>
    public void SetRoundZone(int[] zone, string[] zonescore)
    {
        for (int i = 0; i < 4; i++)
        {
            // Child 1 is the cleared marker and child 2 the failed marker; any other string hides
            // both, so an empty entry shows a round with no result yet.
            if (zonescore[i] == "Cleared")
            {
                RoundScores.transform.GetChild(i).GetChild(1).gameObject.SetActive(value: true);
                RoundScores.transform.GetChild(i).GetChild(2).gameObject.SetActive(value: false);
            }
            else if (zonescore[i] == "Failed")
            {
                RoundScores.transform.GetChild(i).GetChild(1).gameObject.SetActive(value: false);
                RoundScores.transform.GetChild(i).GetChild(2).gameObject.SetActive(value: true);
            }
            else
            {
                RoundScores.transform.GetChild(i).GetChild(1).gameObject.SetActive(value: false);
                RoundScores.transform.GetChild(i).GetChild(2).gameObject.SetActive(value: false);
            }
            // Zones are zero-based, so zone 0 is labelled "R1".
            RoundScores.transform.GetChild(i).GetChild(0).GetComponent<Text>().text = "R" + (zone[i] + 1);
        }
    }

    public void ChangeGunPosition(int p_player)
    {
        // Seats in the right half face the other way. With MaxPlayer 4, seat 2 gives 2/4 = 0.5 and
        // is flipped, while seat 1 gives 0.25 and is not. The float casts keep the division from
        // truncating to zero.
        if ((float)p_player / (float)Game.MaxPlayer >= 0.5f)
        {
            gunRawImage.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        }
        else
        {
            gunRawImage.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
        }
        // Row MaxPlayer - 1 holds exactly MaxPlayer entries, so p_player must be below MaxPlayer;
        // MaxPlayer 4 with seat 2 places the gun at (210, -213).
        gunRawImage.GetComponent<RectTransform>().anchoredPosition = gunPostion[Game.MaxPlayer - 1][p_player];
    }

    public void GunFireEffect()
    {
        StartCoroutine(IE_GunFireEffect());
    }

    /// <summary>
    /// Shows the firing texture for 0.3 seconds, then restores the idle one. Each call starts its
    /// own coroutine, and each coroutine restores the idle texture when its own wait ends.
    /// </summary>
    private IEnumerator IE_GunFireEffect()
    {
        gunRawImage.texture = gunFire;
        yield return new WaitForSeconds(0.3f);
        gunRawImage.texture = gunUnFire;
    }

    public void SetTargetScore(int zonenumber)
    {
        TargetScore.transform.GetComponent<Text>().text = zonenumber.ToString();
    }

    public void ChangePlayerName(string p_string)
    {
        playerName.text = p_string;
    }

    public void ChangeLevelStar(int p_nowLevel)
    {
        levelStart.texture = starTextures[p_nowLevel];
    }

    /// <summary>
    /// Enemies before p_nowLevel get their defeated sprite and the rest their alive sprite, matched
    /// by index; for example, level 2 marks enemies 0 and 1 defeated and 2 onward alive.
    /// </summary>
    public void ChangeEnemyList(int p_nowLevel)
    {
        for (int i = 0; i < p_nowLevel; i++)
        {
            enemyList[i].sprite = enemydead[i];
        }
        for (int j = p_nowLevel; j < enemyList.Length; j++)
        {
            enemyList[j].sprite = enemyLife[j];
        }
    }

    public void ChangeNowLevel(int p_nowLevel)
    {
        nowLevel.texture = levelTextures[p_nowLevel];
    }

    public void SetMagnificationText(int p_magnification)
    {
        magnificationText.text = "倍率 " + p_magnification;
    }

    /// <summary>
    /// An index at or beyond boxs.Length leaves every mask unchanged. Otherwise only the chosen box
    /// hides its "Mask" child, and every box needs a child with that name.
    /// </summary>
    public override void SelectScoreBox(int whichBox)
    {
        if (whichBox < boxs.Length)
        {
            Image[] array = boxs;
            foreach (Image image in array)
            {
                GameObject gameObject = image.transform.Find("Mask").gameObject;
                if (image == boxs[whichBox])
                {
                    gameObject.SetActive(value: false);
                }
                else
                {
                    gameObject.SetActive(value: true);
                }
            }
        }
    }

    /// <summary>
    /// Maps seats 0 to 3 to colour names; any other value returns an empty string.
    /// </summary>
    private string GetName(int p_currentPlayer)
    {
        string result = string.Empty;
        switch (p_currentPlayer)
        {
            case 0:
                result = "Yellow";
                break;
            case 1:
                result = "Red";
                break;
            case 2:
                result = "Green";
                break;
            case 3:
                result = "Blue";
                break;
        }

        return result;
    }

    public void SetScoreStatus(int p_darts, string p_score, bool p_isHit = true)
    {
        // The narrow cell size is set first so that a wide cell left from an earlier "B", "D" or
        // "M" does not carry over to a number.
        dartsTip.transform.GetChild(p_darts).GetChild(0).GetComponent<GridLayoutGroup>().cellSize = new Vector2(50f, 42f);
        // The two bull codes and a miss are replaced by one letter shown in a wider cell; any
        // other score string is written as given.
        if (p_score == "25x1")
        {
            p_score = "B";
            dartsTip.transform.GetChild(p_darts).GetChild(0).GetComponent<GridLayoutGroup>().cellSize = new Vector2(213f, 55f);
        }
        if (p_score == "25x2")
        {
            p_score = "D";
            dartsTip.transform.GetChild(p_darts).GetChild(0).GetComponent<GridLayoutGroup>().cellSize = new Vector2(213f, 55f);
        }
        if (p_score == "Miss")
        {
            p_score = "M";
            dartsTip.transform.GetChild(p_darts).GetChild(0).GetComponent<GridLayoutGroup>().cellSize = new Vector2(213f, 55f);
        }
        // "Reset" keeps the narrow cell, clears the text and shows the slot's background image
        // again; every other value hides that image and shows the text.
        if (p_score == "Reset")
        {
            dartsTip.transform.GetChild(p_darts).gameObject.SetActive(value: true);
            dartsTip.transform.GetChild(p_darts).GetComponent<RawImage>().enabled = true;
            dartsTip.transform.GetChild(p_darts).GetChild(0).GetComponent<Text>().text = string.Empty;
        }
        else
        {
            dartsTip.transform.GetChild(p_darts).gameObject.SetActive(value: true);
            dartsTip.transform.GetChild(p_darts).GetComponent<RawImage>().enabled = false;
            dartsTip.transform.GetChild(p_darts).GetChild(0).GetComponent<Text>().text = p_score;
        }
    }

    public void StartHitEffect(int p_nowLevel)
    {
        StartCoroutine(IE_StartHitEffect(p_nowLevel));
    }

    /// <summary>
    /// Activates the hit panel with this level's cleared icon, holds the animator's "Start" flag
    /// for 1.5 seconds, then clears the flag and hides the panel.
    /// </summary>
    private IEnumerator IE_StartHitEffect(int p_nowLevel)
    {
        hitEffect.SetActive(value: true);
        hitEffect.transform.Find("Icon").GetComponent<RawImage>().texture = clearedTextures[p_nowLevel];
        hitEffect.GetComponent<Animator>().SetBool("Start", value: true);
        yield return new WaitForSeconds(1.5f);
        hitEffect.GetComponent<Animator>().SetBool("Start", value: false);
        hitEffect.SetActive(value: false);
    }

    public void StartMiisEffect()
    {
        StartCoroutine(IE_StartMiisEffect());
    }

    /// <summary>
    /// Same sequence as the hit effect, with no icon and a 1 second hold.
    /// </summary>
    private IEnumerator IE_StartMiisEffect()
    {
        missEffect.SetActive(value: true);
        missEffect.GetComponent<Animator>().SetBool("Start", value: true);
        yield return new WaitForSeconds(1f);
        missEffect.GetComponent<Animator>().SetBool("Start", value: false);
        missEffect.SetActive(value: false);
    }

    /// <summary>
    /// Closes both panels at once without waiting for their coroutines.
    /// </summary>
    public void StopRoundEndEffect()
    {
        hitEffect.GetComponent<Animator>().SetBool("Start", value: false);
        hitEffect.SetActive(value: false);
        missEffect.GetComponent<Animator>().SetBool("Start", value: false);
        missEffect.SetActive(value: false);
    }
}
