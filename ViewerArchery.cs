/*
 * Drives the archery scoreboard view on top of ViewerBase. It keeps the bull and round counters
 * inside UI text fields, maps score values to textures for each slot of a round-score grid, shows
 * the active player's mask and name, and places up to three hit markers. Awake builds the
 * score-to-texture table, collects the grid's RawImages in child order, and then blanks every
 * slot. SetScoreStatus later fills slots by their index in that list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ViewerArchery : ViewerBase
{

    public Transform roundScores;
    public Texture[] scoreTextures;
    public Texture[] scoreTitleTextures;
    public GameObject[] playerMaskTextures;

    public Text txtBouns;

    public Text txtBull;
    /// <summary>
    /// The value lives only in txtBull's text, so the getter throws if that text is not a plain
    /// integer.
    /// </summary>
    public int bullCount
    {
        get
        {
            return int.Parse(txtBull.text);
        }
        set
        {
            txtBull.text = value + string.Empty;
        }
    }

    public Text txtPlayerName;

    /// <summary>
    /// The value is stored as the text "n/8", and the getter reads the part before the slash; for
    /// example, "3/8" gives 3.
    /// </summary>
    public int roundCount
    {
        get
        {
            return int.Parse(txtRound.text.Split('/')[0]);
        }
        set
        {
            txtRound.text = value + "/8";
        }
    }

    public List<RawImage> scoreImages = new List<RawImage>();

    private Dictionary<int, Texture> spriteDatas;

    /// <summary>
    /// This is the key for the blank texture scoreTextures[7]. A score other than 0, 5, 10, 15, 30,
    /// 50, 100 or -1 has no entry and throws in SetScoreStatus.
    /// </summary>
    private int none = -1;

    protected override void Awake()
    {
        base.Awake();

        spriteDatas = new Dictionary<int, Texture>()
        {
            {0,scoreTextures[0] },
            {5,scoreTextures[1] },
            {10,scoreTextures[2] },
            {15,scoreTextures[3] },
            {30,scoreTextures[4] },
            {50,scoreTextures[5] },
            {100,scoreTextures[6] },
            {none,scoreTextures[7] },
        };

        GetScoreImages();

        bullCount = 0;
        roundCount = 1;
        dartsCount = 0;
        int[] a = { 1, 2, 3, 4, 5 };
        // Fifteen blank entries clear up to fifteen slots; the loop stops at whichever of score or
        // scoreImages is shorter.
        int[] b = { none, none, none, none, none, none, none, none, none, none, none, none, none, none, none };
        SetScoreStatus(a, b);
        playerIcon.sprite = null;
    }

    protected override void Start()
    {
        base.Start();
        
        roundCount = 1;
    }

    /// <summary>
    /// Slot i takes the texture keyed by score[i], and row i takes the title for roundName[i] while
    /// i is below the row count. So roundName needs an entry for every row reached; Awake's five
    /// values cover five rows.
    /// </summary>
    public void SetScoreStatus(int[] roundName, params int[] score)
    {
        for (int i = 0; i < score.Length && i < scoreImages.Count; i++)
        {
            scoreImages[i].texture = spriteDatas[score[i]];
            if (i < roundScores.childCount)
                roundScores.GetChild(i).GetComponent<RawImage>().texture = GetTitleTextureByRound(roundName[i]);
        }
    }
    Texture GetTitleTextureByRound(int round)
    {
        // Round numbers are 1-based: round 1 uses scoreTitleTextures[0], and round 0 would be out
        // of range.
        return scoreTitleTextures[round - 1];
    }

    int count;
    /// <summary>
    /// Recurses once per child row of roundScores, using the count field as its cursor and
    /// appending each row's children in order. Because count carries over between calls, a second
    /// call starts after the last row visited.
    /// </summary>
    public void GetScoreImages()
    {
        for (int i = 0; i < roundScores.GetChild(count).childCount; i++)
        {
            scoreImages.Add(roundScores.GetChild(count).GetChild(i).GetComponent<RawImage>());
        }

        count++;

        if (count < roundScores.childCount)
        {
            GetScoreImages();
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
    /// Only the mask whose index equals playerId is shown; all the others are hidden.
    /// </summary>
    protected override void OnChangePlayerIcon(int playerId, PlayerObject playData = null)
    {
        for (int i = 0; i < playerMaskTextures.Length; i++)
        {
            GameObject item = playerMaskTextures[i];
            if (i == playerId)
                item.SetActive(true);
            else
                item.SetActive(false);
        }

        txtPlayerName.text = playData.name;
    }



    public GameObject playerCover;
  
    public RectTransform[] hitArrows = new RectTransform[3];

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
        // Returns the marker to anchored position (0, 0).
        OnArrowHit(p_currentArrow, new Vector2(0f, 0f));
    }
    protected override void OnArrowHit(int p_currentArrow, Vector2 position, int area = 0)
    {
        // p_currentArrow indexes the three markers, so valid values are 0 to 2.
        var arrow = hitArrows[p_currentArrow];
        arrow.anchoredPosition = position;
    }
}
