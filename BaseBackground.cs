/*
 * Changes a sprite background as one player's dart hits pile up. Start subscribes OnHitEvent to
 * the hit event of whichever game system is running; each hit updates per-type counters, and
 * GetIndex turns those counters into the highest consecutive tier of backgroundCondition whose
 * conditions are met. When that tier differs from the one last applied, DoAction waits, starts the
 * tier's animator through StartAnimation and then calls ChangeSprite. The fields index and
 * oldIndex and the two coroutine handles are shared by these steps, and DoActionCoroutine stays
 * non-null until the animation step finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseBackground : MonoBehaviour
{
    [SerializeField]
    private Vector3 newScale=new Vector3(1f,1f,1f);

    [SerializeField]
    private float changeSpriteTime=0.5f;

    [SerializeField]
    private SpriteRenderer baseBackground;
    [SerializeField]
    private BackgroundCondition[] backgroundCondition;
    [SerializeField]
    private bool isHelloween_Special;
    public enum ConditionType
    {
        HitBullCount,
        HitDDullCount,
        HitTripleCount,
        HitDoubleCount,
        HitSingleCount,
        HitMissCount,
        HitTripleOrBull
    }

    public enum HitType
    { 
        Bull,
        DBull,
        Single,
        Double,
        Triple,
        Miss
    }

    //一些統計表與
    private int hitBullCount=0;
    private int hitDBullCount=0;
    private int hitTripleCount=0;
    private int hitDoubleCount=0;
    private int hitSingleCount=0;
    private int hitMissCount=0;

    private int index=0;
    /// <summary>
    /// Stays -1 until SetPlayerIndes is called, so before then only hit events for player -1 are
    /// counted.
    /// </summary>
    private int playerIndex = -1;
    /// <summary>
    /// Tier whose sprite was last applied by ChangeSprite; a new sequence starts only when GetIndex
    /// returns something else.
    /// </summary>
    private int oldIndex=-1;
    //使用遊戲種類
    public enum UseGameType
    {
        OI,
        Cricket,
        CountUp,
        AllBaseGame,    //辨別只需要統計為顯示幾次就可Q
    }
    private UseGameType nowGameType;

    IEnumerator DoActionCoroutine;
    IEnumerator AnimationCoroutine;
    HitType nowHitType;

    [System.Serializable]
    class BackgroundCondition
    {
        /// <summary>
        /// A tier is met when any one of these conditions that applies to the current game holds.
        /// </summary>
        public backgroundCondition_II[] condition;
        public Sprite sprite;
        public Animator animator;
        /// <summary>
        /// Seconds StartAnimation waits before hiding or freezing the animator.
        /// </summary>
        public float animationTime;
    }

    [System.Serializable]
    class backgroundCondition_II
    {
        public ConditionType type;
        public int value;
        /// <summary>
        /// This default makes a condition apply in every game type unless set otherwise.
        /// </summary>
        public UseGameType useGame=UseGameType.AllBaseGame;
    }

    void Awake()
    {
        if (baseBackground == null)
            baseBackground = transform.Find("Background").GetComponent<SpriteRenderer>();
    }

    void Start()
    {
        transform.localScale = newScale;
        // 01 and Freeze games both report through OISystem; if no branch matches, nothing is
        // subscribed and no hits are counted.
        if (EffectObject.Is01Game()||EffectObject.IsFreezeGame())
        {
            nowGameType = UseGameType.OI;
            GameObject.Find("MainCamera").GetComponent<OISystem>().hitEvent += OnHitEvent;
        }
        else if (EffectObject.IsCricketGame())
        {
            nowGameType = UseGameType.Cricket;
            GameObject.Find("view").GetComponent<cricketSystem>().hitEvent += OnHitEvent;

        }
        else if(EffectObject.IsCountUpGame())
        {
            nowGameType = UseGameType.CountUp;
            GameObject.Find("UIManager/GamesContainer").transform.GetChild(0).GetComponent<gameSystem>().hitEvent += OnHitEvent;

        }
    }

    /// <summary>
    /// 設定玩家Index
    /// </summary>
    /// <param name="p_playerIndex"></param>
    public void SetPlayerIndes(int p_playerIndex)
    {
        playerIndex = p_playerIndex;
    }

    private void OnHitEvent(int p_playerIndex, int p_hitZone, int p_hitTimes)
    {
        if (p_playerIndex != playerIndex)
            return;

        //數記錄目前爆機時打到次數
        if (p_hitZone == 25 && p_hitTimes == 2)
        {
            hitDBullCount++;
            hitBullCount++;

            nowHitType = HitType.DBull;
        }
        else if (p_hitZone == 25)
        {
            hitBullCount++;

            nowHitType = HitType.Bull;
        }
        else if (p_hitTimes == 3)
        {
            hitTripleCount++;

            nowHitType = HitType.Triple;
        }
        else if (p_hitTimes == 2)
        {
            hitDoubleCount++;

            nowHitType = HitType.Double;
        }
        else if (p_hitTimes == 1)
        {
            hitSingleCount++;

            nowHitType = HitType.Single;
        }
        else if (p_hitZone == 0)
        {
            hitMissCount++;

            nowHitType = HitType.Miss;
        }
      
        //取得目前能使用的背景編號
        index = GetIndex();

        //為彩蛋背景就播放對應的動作 或 是原本沒有該動作就播放更換背景動作
        if(index>=0 && oldIndex != index)
        {
            print("更換彩蛋背景");
            // A running sequence is cut short and the new tier's sprite is applied at once,
            // because index already holds the new value.
            if (DoActionCoroutine != null)
            {
                if(AnimationCoroutine!=null)
                    StopCoroutine(AnimationCoroutine);
                StopCoroutine(DoActionCoroutine);
                //關閉動畫
                ChangeSprite();
            }
            DoActionCoroutine = DoAction();
            StartCoroutine(DoActionCoroutine);
        }
    }

    void OnDisable()
    {
        if (DoActionCoroutine != null)
        {
            // Puts the background into its finished state so disabling mid-sequence does not leave
            // a stale sprite or half-played animation.
            StopDoActionCoroutine();
        }
    }

    void StopDoActionCoroutine()
    {
        if (backgroundCondition[index].animator != null)
        {
            backgroundCondition[index].animator.gameObject.SetActive(false);
        }

        ChangeSprite();
        if (!isHelloween_Special && backgroundCondition[index].animator != null)
        {
            backgroundCondition[index].animator.gameObject.SetActive(true);
            // Normalized time 1 jumps the Animation state to its last frame.
            backgroundCondition[index].animator.Play("Animation", 0, 1f);
        }
    }

    IEnumerator DoAction()
    {
        //先做要的動作

        //如果爆機 或 遊戲DBull 就等待一下
        if (nowHitType == HitType.Bull || nowHitType == HitType.DBull)
            yield return new WaitForSeconds(1.5f);
        else
            yield return new WaitForSeconds(0.3f);

        //等待特效播放結束(例如 1，2關成績動畫)
        while (EffectObject.IsPlaying)
            yield return null;

        //启动動畫
        AnimationCoroutine=StartAnimation();
        // The sprite swap follows changeSpriteTime seconds after the animation starts, without
        // waiting for the animation to finish.
        StartCoroutine(AnimationCoroutine);
        //並且等待背景替換
        yield return new WaitForSeconds(changeSpriteTime);

        ChangeSprite();
    }

    IEnumerator StartAnimation()
    {
        //啟動動畫並且等待結束
        if (backgroundCondition[index].animator != null)
        {
            if (isHelloween_Special)
            {
                backgroundCondition[index].animator.gameObject.SetActive(true);
                yield return new WaitForSeconds(backgroundCondition[index].animationTime);

                backgroundCondition[index].animator.gameObject.SetActive(false);
            }
            else
            {
                //先關閉在啟動動畫
                backgroundCondition[index].animator.enabled = true;
                // Turning the object off and on again restarts the Animator from its first state.
                backgroundCondition[index].animator.gameObject.SetActive(false);
                //重新啟動動畫
                backgroundCondition[index].animator.gameObject.SetActive(true);
                //等待動畫結束
                yield return new WaitForSeconds(backgroundCondition[index].animationTime);

                // Disabling the Animator stops it updating, leaving its last pose on screen.
                backgroundCondition[index].animator.enabled = false;
            }
        }

        // Clearing DoActionCoroutine after this marks the sequence finished, so OnHitEvent and
        // OnDisable no longer treat it as running.
        yield return null;

        //動畫結束 暫時是用DOActionCoroutine是否有runAnimation 來判斷是否有執行動畫
        DoActionCoroutine = null;
    }

    //直接替換背景物件
    void ChangeSprite()
    {
        oldIndex = index;
        baseBackground.sprite = backgroundCondition[index].sprite;

    }

    /// <summary>
    /// Counts tiers met in order and stops at the first that fails, returning the last met tier or
    /// -1. Example: tiers 0 and 1 met, tier 2 not: getIndex becomes 0, then 1, stays 1 at BGindex
    /// 2, 1 != 2 breaks, result 1. A tier with an empty condition array is never met.
    /// </summary>
    int GetIndex()
    {
        int getIndex = -1; 

        for(int BGindex=0;BGindex<backgroundCondition.Length;BGindex++)
        {
            for (int nowConditionNumber=0;nowConditionNumber<backgroundCondition[BGindex].condition.Length;nowConditionNumber++)
            {
                if(backgroundCondition[BGindex].condition[nowConditionNumber].useGame==nowGameType||
                    backgroundCondition[BGindex].condition[nowConditionNumber].useGame==UseGameType.AllBaseGame)
                {
                    if (CompleteConditions(backgroundCondition[BGindex].condition[nowConditionNumber].type, backgroundCondition[BGindex].condition[nowConditionNumber].value))
                    {
                        getIndex++;
                        break;
                    }
                }
            }

            if (getIndex != BGindex)
                break;
        }

        return getIndex;
    }

    //條件是否合乎
    bool CompleteConditions(ConditionType p_statue, int p_value)
    {
        bool isPass = false;
        // Every check is at-least and the counters only grow, so a condition stays met once
        // reached.
        switch (p_statue)
        {
            case ConditionType.HitBullCount:
                if (hitBullCount >= p_value)
                    isPass = true;
                break;  
            case ConditionType.HitDDullCount:
                if (hitDBullCount >= p_value)
                    isPass = true;
                break;   
            case ConditionType.HitTripleCount:
                if (hitTripleCount >= p_value)
                    isPass = true;
                break;   
            case ConditionType.HitDoubleCount:
                if (hitDoubleCount >= p_value)
                    isPass = true;
                break;   
            case ConditionType.HitSingleCount:
                if (hitSingleCount >= p_value)
                    isPass = true;
                break;   
            case ConditionType.HitMissCount:
                if (hitMissCount >= p_value)
                    isPass = true;
                break;
            case ConditionType.HitTripleOrBull:
                // Double bulls are already inside hitBullCount. Example: value 5 passes with 3
                // bulls and 2 triples.
                if (hitBullCount + hitTripleCount >= p_value)
                    isPass = true;
                break;
        }

        return isPass;
    }
}
