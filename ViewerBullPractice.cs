/*
 * Drives the bull practice screen: player, round, percentage and hit counters, per-dart score
 * labels with a matching row of stored arrows, score boxes, target tips on a dart board, and an
 * animated board overlay. After SetArrowScores fills the labels, SetArrowSpeed lets only the first
 * arrow still shown animate. SetTargetTipsOnDart closes all tips first, because closing moves back
 * the number label that opening moved under dartNumberTransform. ChangeBullEffect keeps two
 * coroutine handles so that a new call cancels any running texture swap and flash before it starts
 * its own.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;
using UnityEngine.SceneManagement;

// 比賽
public class ViewerBullPractice : ViewerBase
{
    #region show數字
    public Text player_text;
    public Text current_round;
    public Text percent_tage_text;
    public Text targetHitCount;
    #endregion

    public GameObject arrowScores;
    public GameObject arrowStorage;

    public GameObject threeHitsEffect;

    /// <summary>
    /// Overlay textures chosen by IE_ChangeBullEffect, one step for every two hits; the last entry
    /// is reused for higher counts.
    /// </summary>
    [SerializeField]
    private Texture[] DartBoardEffTexture;

    public RectTransform DartBoard; // 比照Block，連結設定TargetBoard；

    #region 賽記館

    /// <summary>
    /// 賽記館圖檔；
    /// </summary>
    public Sprite[] dartFrame = new Sprite[4];
    public Sprite[] infoFrame = new Sprite[4];
    public RectTransform[] HitBar = new RectTransform[4];
    #endregion

    // 外觀
    [SerializeField]
    private Text bullHitCount;

    [SerializeField]
    private Text DbullHitCount;

    [SerializeField]
    private Transform dartNumberTransform;

    // UI飛鏢板
    [SerializeField]
    private RawImage DartBoardEff;

    // Coroutine
    IEnumerator ChangeBullEffectCortine;
    /// <summary>
    /// Kept so that ChangeBullEffect can also stop the current flash step, which the outer sequence
    /// starts as its own coroutine.
    /// </summary>
    IEnumerator ChangeMaterialCortine;

    /// <summary>
    /// 設定回合數
    /// </summary>
    public void SetTotalRound()
    {
        // The label is looked up by path on every call, so an info_frame/TOTALROUND child with a
        // Text must exist or the call throws.
        transform.Find("info_frame/TOTALROUND").GetComponent<Text>().text = ("/ " + Game.MaxRound.ToString());
    }

    public void SetArrowScores(int playerID, bool[] p_isHit, params string[] scores)
    {
        for (int i = 0; i < scores.Length; i++)
        {

            // Labels past the children of arrowScores are skipped, but the storage arrow for that
            // index is still updated below.
            if (i < arrowScores.transform.childCount)
            {

                // A hit, or an empty score, shows its own text in black; any other score shows
                // "Miss" in gray. p_isHit needs at least as many entries as scores.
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

            // Only an empty score keeps its stored arrow visible, and arrowStorage needs a child
            // for every score index.
            bool visible = scores[i] == string.Empty;
            arrowStorage.transform.GetChild(i).gameObject.SetActive(visible);
        }

        SetArrowSpeed(playerID);
    }

    void SetArrowSpeed(int playerId)
    {
        // GetComponentsInChildren skips inactive objects by default, so this runs after the
        // visibility pass and finds only the arrows still shown. If the first score is set and the
        // other two are empty, anims starts at the second arrow.
        Animator[] anims = arrowStorage.transform.GetComponentsInChildren<Animator>();
        if (anims.Length > 0)
        {
            foreach (Animator anim in anims)
            {
                // Every shown arrow plays this player's colour state and is frozen, and then
                // anims[0] alone is set running.
                anim.Play("color_" + playerId);
                anim.speed = 0f;
            }

            anims[0].speed = 1f;
        }
    }

    public void SetTargetScore(int target_Score)
    {

    }
    /// <summary>
    /// 設定Bull, Dbull命中次數；
    /// </summary>
    public void SetBullDbullHitCount(int p_bullHit,int p_DBullHit)
    {
        bullHitCount.text = p_bullHit.ToString();
        DbullHitCount.text = p_DBullHit.ToString();
    }
    /// <summary>
    /// 設定命中次數；
    /// </summary>
    public void SetTargetHitCount(int hitPlayer, int hitCount, bool isFirstTime = false)
    {
        targetHitCount.text = hitCount.ToString();
    }

    /// <summary>
    /// 設定飛鏢板
    /// </summary>
    public void SetDartBoard(int[,] dartStatus, int currentPlayer)
    {
    }

    // 設定分數UI；
    public override void SetScoreBoxScores(int whichBox, int score)
    {
        if (whichBox < boxs.Length)
        {
            boxs[whichBox].transform.GetChild(1).GetComponent<Text>().text = score.ToString();
            boxs[whichBox].transform.GetChild(1).GetComponent<GridLayoutGroup>().cellSize = new Vector2(100f, 100f);
        }
    }

    /// <summary>
    /// 依編號取得Dart子物件
    /// </summary>
    public GameObject GetDartsByNum(int num)
    {
        // Children are matched by name, with 0 mapped to the child named "25"; num 7 returns the
        // child named "7". Returns null when nothing matches.
        for (int i = 0; i < DartBoard.childCount; i++)
        {
            if (num != 0)
            {
                if (DartBoard.GetChild(i).name == num.ToString())
                {
                    return DartBoard.GetChild(i).gameObject;
                }
            }
            else
            {
                if (DartBoard.GetChild(i).name == "25")
                {
                    return DartBoard.GetChild(i).gameObject;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// 遊戲提示：設定當期回合提示目標(指定的Dart)
    /// </summary>
    public void SetTargetTipsOnDart(int num)
    {
        // 關閉全部提示；
        CloseAllTipsOnDart();

        // 開啟指定提示；
        foreach (Transform item in DartBoard.transform)
        {
            string _itemString = num.ToString();

            // The child named "25" never gets a tip, which matches its skip in CloseAllTipsOnDart.
            // The number label (child 1) moves under dartNumberTransform, so the item has one
            // child fewer until the next close moves it back.
            if (item.name == _itemString && num != 25)
            {
                item.GetChild(0).gameObject.SetActive(true);
                item.GetChild(1).gameObject.SetActive(true);
                item.GetChild(1).transform.SetParent(dartNumberTransform);
            }
        }
    }

    /// <summary>
    /// 遊戲提示：關閉TargetBoard的全部提示
    /// </summary>
    void CloseAllTipsOnDart()
    {
        foreach (Transform item in DartBoard.transform)
        {
            if (item.name != "25")
            {
                item.GetChild(0).gameObject.SetActive(false);

                // GetChild(1) throws once SetTargetTipsOnDart has moved the label out. The catch
                // then reparents the first child of dartNumberTransform back onto this item and
                // hides it.
                try
                {
                    item.GetChild(1).gameObject.SetActive(false);
                }
                catch
                {
                    dartNumberTransform.GetChild(0).SetParent(item);
                    item.GetChild(1).gameObject.SetActive(false);
                }


            }
        }
    }

    public void SetPlayerTextUI(string p_playerName)
    {
        player_text.text = p_playerName;
    }

    public void SetRoundUI(int round)
    {
        // round is zero-based: 0 shows as "1".
        round += 1;
        current_round.text = round.ToString();
    }

    public void SetPercentageTextUI(float percentage)
    {
        percent_tage_text.text = percentage.ToString();
    }

    /// <summary>
    /// Hides threeHitsEffect after a fixed 2.5 second wait. It does nothing unless it is run with
    /// StartCoroutine.
    /// </summary>
    IEnumerator threeHitsParticle()
    {


        // 等特效的時間
        yield return new WaitForSeconds(2.5f);

        threeHitsEffect.SetActive(false);


    }

    /// <summary>
    /// 改變BullEffect的圖樣, p_hitCount, p_fast是否有閃爍
    /// </summary>
    public void ChangeBullEffect(int p_hitCount, bool p_fast)
    {

      
        // Both handles are stopped. Stopping only the outer sequence would leave a running flash
        // step still writing the material colour.
        if (ChangeBullEffectCortine != null)
            StopCoroutine(ChangeBullEffectCortine);
        
        if (ChangeMaterialCortine != null)
            StopCoroutine(ChangeMaterialCortine);
        

        ChangeBullEffectCortine = IE_ChangeBullEffect(p_hitCount, p_fast);
        StartCoroutine(ChangeBullEffectCortine);
    }

    /// <summary>
    /// Coroutine: 改變BullEffect的圖樣, p_hitCount, p_fast是否有閃爍
    /// </summary>
    IEnumerator IE_ChangeBullEffect(int p_hitCount, bool p_fast)
    {
        
        // The hit count becomes a texture index at two hits per step: 1 or 2 hits give 0, 3 or 4
        // give 1, 5 gives 2, and 0 gives 0. Counts past the array are clamped to its last entry.
        if (p_hitCount > 0) p_hitCount--;
        int index = p_hitCount;
        int _count = index / 2;
        if (_count >= DartBoardEffTexture.Length) _count = DartBoardEffTexture.Length - 1;
        
        // 把bloom weight 調0

        DartBoardEff.GetComponent<RawImage>().material.SetColor("_Color", new Color(0f, 0f, 0f, 1f));

        // 圖片如果一樣
        if (DartBoardEff.texture.name == DartBoardEffTexture[_count].name)
        {
            // The same texture is already shown, so the run ends with the colour left black and no
            // flash.
            yield break;
        }

        // 先不閃爍
        if (!p_fast)
        {
            // The slow path waits and plays a sound before the swap; the fast path swaps at once.
            yield return new WaitForSeconds(2.3f);

            // 播放唰的聲音 ( 搭配Timeline 2.3 秒出現井字)
            Game.PlayAudio(AudioName.Track_023);
            // 播放刷刷的聲音;
            
        }

        // 換圖
        DartBoardEff.texture = DartBoardEffTexture[_count];


        // 閃爍
        if (p_fast)
        {
            // Fast mode ends right after the swap, with the colour still black.
            yield break;
        }

        // Three pulses follow. Each pair ramps the colour up to white and back to black over the
        // given seconds, and the first rise is the longest. Each handle is stored before its step
        // runs.
        ChangeMaterialCortine = IE_ChangeMaterial(true, 0.375029979f);
        yield return StartCoroutine(ChangeMaterialCortine);

        ChangeMaterialCortine = IE_ChangeMaterial(false, 0.166680011f);
        yield return StartCoroutine(ChangeMaterialCortine);

        ChangeMaterialCortine = IE_ChangeMaterial(true, 0.083340013f);
        yield return StartCoroutine(ChangeMaterialCortine);

        ChangeMaterialCortine = IE_ChangeMaterial(false, 0.083340013f);
        yield return StartCoroutine(ChangeMaterialCortine);

        ChangeMaterialCortine = IE_ChangeMaterial(true, 0.083340013f);
        yield return StartCoroutine(ChangeMaterialCortine);

        ChangeMaterialCortine = IE_ChangeMaterial(false, 0.083340013f);
        yield return StartCoroutine(ChangeMaterialCortine);
    }

    /// <summary>
    ///  Coroutine 改變DartBoardEff的 brightness
    /// </summary>
    IEnumerator IE_ChangeMaterial(bool p_isAdd, float p_TotalTime)
    {
        float _Time = 0;
        float _WhitePercent = 0;

        Color _color = new Color(0f, 0f, 0f, 1f);

        // r, g and b ramp together by elapsed time while alpha stays 1. Example with p_TotalTime
        // 0.5: after 0.1 seconds an up ramp writes 0.2 and a down ramp writes 0.8.
        while (_Time < p_TotalTime)
        {
            _Time += Time.deltaTime;

            if (p_isAdd)
            {
                _WhitePercent = _Time / p_TotalTime;
            }
            else
            {
                _WhitePercent = 1 - (_Time / p_TotalTime);
            }

            _color.r = _WhitePercent;
            _color.g = _WhitePercent;
            _color.b = _WhitePercent;

            // 調hitboard的coutour

            DartBoardEff.GetComponent<RawImage>().material.SetColor("_Color", _color);

            yield return null;
        }

        // The last step can overshoot p_TotalTime, so the exact end colour is written here.
        if (p_isAdd)
        {
            DartBoardEff.GetComponent<RawImage>().material.SetColor("_Color", new Color(1f, 1f, 1f, 1f));
        }
        else
        {
            DartBoardEff.GetComponent<RawImage>().material.SetColor("_Color", new Color(0f, 0f, 0f, 1f));
        }
    }

    public override void SelectScoreBox(int whichBox)
    {
        // An index past boxs leaves every mask unchanged; otherwise only the chosen box is
        // unmasked.
        if (whichBox < boxs.Length)
        {
            foreach (var box in boxs)
            {
                var mask = box.transform.Find("Mask").gameObject;
                if (box == boxs[whichBox])
                {
                    mask.SetActive(false);
                }
                else
                {
                    mask.SetActive(true);
                }
            }
        }
    }
}
