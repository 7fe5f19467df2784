/*
 * Provides a MonoBehaviour base for mode screens that finds its UI parts, shows dart slots and
 * score boxes, and places hit arrows on a dart board. Awake gathers references by child name and
 * collects every score box, hidden, into boxs. Start then runs Setup, which can rebind public
 * fields by reflection. Callers drive the display through dartsCount, the dart-slot methods and
 * the score-box methods, which all address boxes by child position. HitArrowAnim turns an area
 * number into a board position from a 20-entry reference table, scaled to the plate radius, and
 * hands it to overridable hooks that throw unless a subclass supplies them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Shared base for mode screens: round text, dart slots, score boxes and dart-board hit positions.
/// </summary>
public abstract class ViewerBase : MonoBehaviour
{
    /// <summary>
    /// The getter returns 8 unless a subclass overrides it, and the empty setter discards any
    /// assignment.
    /// </summary>
    virtual protected int MAXROUND
    {
        get
        {
            return 8;
        }

        set
        {
        }
    }
    /// <summary>
    /// Number of slots the dartsCount setter walks; a subclass can change it, but ClearHitArrowAnim
    /// still resets arrows 0 to 2.
    /// </summary>
    virtual protected int MAXDARTS
    {
        get
        {
            return 3;
        }
    }
    public Image playerIcon;
    
    public Text txtRound;
    public Transform scoreBox;
    public Transform darts;

    /// <summary>
    /// Filled in child order, so index i in every score-box method means the scoreBox child at
    /// position i.
    /// </summary>
    protected Image[] boxs;

    /// <summary>
    /// Reference bull point in the same coordinates as hitArrowsPosition; subtracting it turns a
    /// table entry into a vector from the bull.
    /// </summary>
    Vector2 ori_dBullPoint = new Vector2(315, 1406);

    virtual protected void Awake()
    {
        // Serialized references win; children are looked up by name only when a reference is left
        // empty.
        if(darts == null)
        {
            darts = transform.Find("Darts");
        }

        if (txtRound == null)
            if (transform.Find("TxtRound"))
                txtRound = transform.Find("TxtRound").GetComponent<Text>();
        if (playerIcon == null)
            playerIcon = transform.Find("PlayerIcon").GetComponent<Image>();
        if (scoreBox == null)
            scoreBox = transform.Find("ScoreBoxs");

        // Every score box starts hidden; modes turn on as many as they need.
        boxs = new Image[scoreBox.childCount];
        for (int i = 0; i < scoreBox.childCount; i++)
        {
            // Later methods use each entry without a null check, so each child needs an Image
            // component.
            boxs[i] = scoreBox.GetChild(i).GetComponent<Image>();
            boxs[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Runs after every Awake, so Setup sees the references Awake found and can replace them.
    /// </summary>
    virtual protected void Start()
    {
        Setup();
    }


    /// <summary>
    /// Fills each public instance field whose upper-cased name matches a descendant's name with
    /// that child's component of the field's type. Runs in Start, so it overwrites what Awake
    /// assigned.
    /// </summary>
    public void Setup()
    {
        // Uses the runtime type, so public fields declared in subclasses are included.
        var FIs = GetFields();
        foreach (var F in FIs)
        {
            // Only an all-upper-case child name can match: field txtRound binds to a child named
            // TXTROUND, not TxtRound.
            var child = GetChildRecursive(transform, F.Name.ToUpper());

            if (child != null && F.Name.ToUpper() == child.name)
            {
                // If the child lacks a component of that type, the field receives null.
                F.SetValue(this, child.GetComponent(F.FieldType));
                Debug.Log(child);
            }
        }
    }


    virtual public void SetTxtRound(int current)
    {
        if (txtRound)
        {
            // current is 0-based; 0 shows "1/" plus the game's round count.
            txtRound.text = (current + 1).ToString() + "/" + Game.MaxRound;
        }
    }

    public void ChangePlayerIcon(Texture2D texture, int playerId, PlayerObject playData = null)
    {
        try
        {
            // Any failure here, including a null texture, skips OnChangePlayerIcon silently.
            playerIcon.GetComponent<Image>().sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            // Runs only after the sprite has been set, so the subclass hook sees the new icon.
            OnChangePlayerIcon(playerId, playData);
        }
        catch { }
    }

    /// <summary>
    /// Does nothing here; a subclass overrides it to react to an icon change.
    /// </summary>
    virtual protected void OnChangePlayerIcon(int playerId, PlayerObject playData = null)
    {

    }

    /// <summary>
    /// These hooks do nothing by default; a subclass overrides the ones it needs.
    /// </summary>
    virtual public void OnNextPlayer(int playerId)
    {

    }

    virtual public void OnNextRound(int currentRound, int currentPlayer)
    {

    }


    virtual public void OnPrevStep(int currentRound, int currentDart, int playerId)
    {
    }


    #region Utility Functions

    /// <summary>
    /// Checks direct children only and returns the first exact name match, or null.
    /// </summary>
    Transform GetChild(Transform parent, string name)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            var child = parent.GetChild(i);
            if (child.name == name)
            {
                return child;
            }
        }
        return null;
    }

    /// <summary>
    /// Searches depth-first through every child and returns the first match, or null.
    /// </summary>
    Transform GetChildRecursive(Transform parent, string name)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            var child = parent.GetChild(i);

            if (child.name == name)
            {
                return child;
            }
            else if (parent.GetChild(i).childCount > 0)
            {
                var found = GetChildRecursive(parent.GetChild(i), name);
                if (found != null)
                    return found;
            }
        }

        return null;
    }

    IEnumerable<FieldInfo> GetFields()
    {
        return GetType().GetFields(BindingFlags.Instance | System.Reflection.BindingFlags.FlattenHierarchy | System.Reflection.BindingFlags.Public);
    }

    #endregion

    public virtual int dartsCount
    {
        get
        {
            int i = 0;
            // If darts is missing, the exception is logged and 0 is returned.
            try
            {
                // Counts leading hidden darts; stops at the first shown one.
                for (; i < darts.childCount; i++)
                {
                    if (darts.GetChild(i).gameObject.activeSelf)
                    {
                        break;
                    }
                }
            }
            catch(System.Exception e) {
                Debug.LogError(e.ToString());
            }
            // Round trip: after setting 2, slots 0 and 1 are hidden and this returns 2; with every
            // slot hidden it returns the child count.
            return i;
        }
        set
        {
            // A dart slot is shown when its index is at least value, so value 1 hides slot 0 and
            // shows slots 1 and 2.
            for (int i = 0; i < MAXDARTS; i++)
            {
                // A missing slot throws and is skipped, so having fewer children than MAXDARTS is
                // tolerated.
                try
                {
                    if (value <= i)
                    {
                        darts.GetChild(i).gameObject.SetActive(true);
                    }
                    else
                    {
                        darts.GetChild(i).gameObject.SetActive(false);
                    }
                }
                catch (System.Exception)
                {
                }
            }
        }
    }

    /// <summary>
    /// Puts the text on the slot's first child and hides the slot's own image so only the text
    /// shows; SetDartImage reverses this.
    /// </summary>
    public virtual void SetDartText(int dart, string Dartstxt)
    {
        darts.transform.GetChild(dart).GetChild(0).GetComponent<Text>().text = Dartstxt;
        darts.transform.GetChild(dart).GetComponent<Image>().enabled = false;
    }


    public virtual void SetDartImage(int dart)
    {
        darts.transform.GetChild(dart).GetChild(0).GetComponent<Text>().text = string.Empty;
        darts.transform.GetChild(dart).GetComponent<Image>().enabled = true;
        // Also activates the slot, which changes what dartsCount reports.
        darts.transform.GetChild(dart).GetComponent<Image>().gameObject.SetActive(true);
    }

    #region Score Box

    public virtual void SetScoreBoxStatus(params bool[] status)
    {
        // Throws if status holds more entries than there are boxes.
        for (int i = 0; i < status.Length; i++)
        {
            boxs[i].gameObject.SetActive(status[i]);
        }
    }
    /// <summary>
    /// Indices at or past the box count are ignored.
    /// </summary>
    public virtual void SetScoreBoxStatus(int whichBox, bool status)
    {
        if (whichBox < boxs.Length)
        {
            boxs[whichBox].gameObject.SetActive(status);
        }
    }
    /// <summary>
    /// Only turns boxes on: amount 2 with four boxes shows boxes 0 and 1 and leaves 2 and 3 as they
    /// were.
    /// </summary>
    public virtual void SetScoreBoxAmount(int amount)
    {
        for (int i = 0; i < amount && i < boxs.Length; i++)
        {
            boxs[i].gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Every box needs a CanvasGroup; the chosen one becomes opaque and the rest half transparent,
    /// so an image not in boxs dims them all.
    /// </summary>
    public virtual void SelectScoreBox(Image whichBox)
    {
        foreach (var item in boxs)
        {
            var cg = item.GetComponent<CanvasGroup>();
            if (item == whichBox)
                cg.alpha = 1;
            else
                cg.alpha = 0.5f;
        }
    }

    public virtual void SelectScoreBox(int whichBox)
    {
        // An out-of-range index changes no alpha at all.
        if (whichBox < boxs.Length)
        {
            foreach (var item in boxs)
            {
                var cg = item.GetComponent<CanvasGroup>();
                if (item == boxs[whichBox])
                    cg.alpha = 1;
                else
                    cg.alpha = 0.5f;
            }
        }
    }

    /// <summary>
    /// Names go in each box's first child and scores in its second; names beyond the box count are
    /// dropped.
    /// </summary>
    public virtual void SetScoreBoxNames(params string[] names)
    {
        for (int i = 0; i < names.Length && i < boxs.Length; i++)
        {
            boxs[i].transform.GetChild(0).GetComponent<Text>().text = names[i];
        }
    }
    public virtual void SetScoreBoxNames(int whichBox, string name)
    {
        if (whichBox < boxs.Length)
        {
            boxs[whichBox].transform.GetChild(0).GetComponent<Text>().text = name;
        }
    }

    public virtual void SetScoreBoxScores(params int[] score)
    {
        for (int i = 0; i < score.Length && i < boxs.Length; i++)
        {
            boxs[i].transform.GetChild(1).GetComponent<Text>().text = score[i].ToString();
        }
    }

    public virtual void SetScoreBoxScores(int whichBox, int score)
    {
        if (whichBox < boxs.Length)
        {
            boxs[whichBox].transform.GetChild(1).GetComponent<Text>().text = score.ToString();
        }
    }

    #endregion

    /// <summary>
    /// One reference point per sector index 0 to 19, read by HitArrowAnim after GetHitNumber.
    /// </summary>
    private static Vector2[] hitArrowsPosition = {
            new Vector2(413f, 1662f),
            new Vector2(522f, 1212f),
            new Vector2(309f, 1125f),
            new Vector2(560, 1541f),
            new Vector2(247f, 1674f),
            new Vector2(593f, 1415f),
            new Vector2(151f, 1175),
            new Vector2(41f, 1322),
            new Vector2(72f, 1561),
            new Vector2( 589f, 1349),
            new Vector2(28f, 1415),
            new Vector2(145f, 1627),
            new Vector2(585f, 1488),
            new Vector2(41f, 1486),
            new Vector2( 566f, 1282),
            new Vector2( 72f, 1244),
            new Vector2(450f, 1158f),
            new Vector2(484f, 1628),
            new Vector2( 228f, 1143),
            new Vector2(309f, 1683)
    };

    /// <summary>
    /// Maps an area number to a 0-based sector: 1 gives 0, 20 gives 19, 21 gives 0 again.
    /// </summary>
    int GetHitNumber(int p_hitNumberArea)
    {
        // For 45 this gives 5 and then 4; for 82 it gives 2 and then 1.
        int hitNumber = p_hitNumberArea % 20;
        if (hitNumber == 0)
            hitNumber = 19;
        else
            hitNumber--;
        return hitNumber;
    }
    Vector2 GetRandomOffset(int p_currentArrow)
    {
        // Spreads arrows so they don't overlap: arrow 0 gives (0,0), 1 gives (-10,-10), 2 gives
        // (20,20).
        var offset = new Vector2(p_currentArrow * 10 * Mathf.Pow(-1, p_currentArrow), p_currentArrow * 10 * Mathf.Pow(-1, p_currentArrow));
        return offset;
    }
    /// <summary>
    /// The four methods below throw in this class, so any subclass that calls HitArrowAnim or
    /// ClearHitArrowAnim must override all of them.
    /// </summary>
    public virtual void HitArrowReset(int p_currentArrow)
    {
        throw new UnityException("need to be override if use HitArrowAnim method!");
    }
    protected virtual Vector2 GetBullPointPosition()
    {
        throw new UnityException("need to be override if use HitArrowAnim method!");
    }
    protected virtual void OnArrowHit(int p_currentArrow, Vector2 position, int area)
    {
        throw new UnityException("need to be override if use HitArrowAnim method!");
    }
    protected virtual float GetPlateRadius()
    {
        throw new UnityException("need to be override if use HitArrowAnim method!");
    }

    public virtual void ClearHitArrowAnim()
    {
        // Resets arrows 0, 1 and 2 through HitArrowReset, so it throws unless that method is
        // overridden.
        for (int i = 0; i < 3; i++)
        {
            HitArrowReset(i);
        }
    }

    public void HitArrowAnim(int p_currentArrow, int p_hitNumberArea)
    {
        // -1 means there is no hit to show, so the arrow is reset instead.
        if (p_hitNumberArea == -1)
        {
            HitArrowReset(p_currentArrow);
        }
        else
        {
            int nextSector = GetHitNumber(p_hitNumberArea);
            // Area 25 gives sector 4, and (247,1674) minus (315,1406) is (-68,268); band 1 picks
            // 0.6, so at radius 340 arrow 0 lands at (-40.8,160.8) from the bull point.
            Vector2 fixVector2 = hitArrowsPosition[nextSector] - ori_dBullPoint;
            // Scales the reference layout to this board's radius, so a radius of 460 scales by
            // about 1.35.
            fixVector2 *= GetPlateRadius() / 340f;

            float fixValue = 0;
            // Each band of 20 areas picks a ring distance; areas 1-20 sit at 0.4 of the radius and
            // 61-80 at 1.0. Any other band leaves it at 0.
            switch ((p_hitNumberArea - 1) / 20)
            {
                case 0:
                    fixValue = .4f;
                    break;
                case 1:
                    fixValue = .6f;
                    break;
                case 2:
                    fixValue = .8f;
                    break;
                case 3:
                    fixValue = 1.0f;
                    break;
            }

            // 82 and 81 are bull areas, placed at the bull point rather than in a sector.
            if (p_hitNumberArea == 82)
            {
                // The sector passed for bulls is 1 for area 82 and 0 for area 81; fixValue is 0
                // for both but isn't used on these paths.
                OnArrowHit(p_currentArrow, GetBullPointPosition() + GetRandomOffset(p_currentArrow), nextSector);
            }
            else if (p_hitNumberArea == 81)
            {
                // Area 81 is drawn 60 units across and 5 units along from the bull point, apart
                // from area 82.
                OnArrowHit(p_currentArrow, GetBullPointPosition() + new Vector2(60, 5) + GetRandomOffset(p_currentArrow), nextSector);
            }
            else
            {
                OnArrowHit(p_currentArrow, GetBullPointPosition() + fixVector2 * fixValue + GetRandomOffset(p_currentArrow), nextSector);
            }
        }
    }

}
