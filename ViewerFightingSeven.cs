/*
 * Drives the Fighting Seven screen, showing a three-reel slot result, pool and jackpot values,
 * round counters, score boxes and the current darts. SetSlotScore splits a 0–999 score into three
 * digits and spins the Slot_Manager reels to them. When the spin reports back, it lights a seven
 * effect under each reel showing 7, and the coin jackpot effect when all three show 7, then runs
 * the caller's callback after a delay. Timed work runs in coroutines kept in cor_animation and
 * cor_playerpool, so OffAnimation and StopScoreBox can cancel it, and several setters come in
 * immediate and delayed forms.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ViewerFightingSeven : ViewerBase
{
    public GameObject arrowScores;
    public GameObject arrowStorage;

    public GameObject slot_manager;
    public GameObject[] seven_effects;
    public GameObject table_effect, coin_effect, over_effect;

    public Text currentState;
    public Text[] txt_diff;
    public Text txt_jackpot, txt_pool, txt_maxRound;

    [SerializeField] private GameObject getCoinsObj;
    [SerializeField] private Text getCoinsText;

    /// <summary>
    /// Each new start overwrites its handle, so only the most recently started coroutine can be
    /// stopped.
    /// </summary>
    private Coroutine cor_animation, cor_playerpool;
    public void SetCurrentState(string state)
    {
        currentState.text = state;
    }

    public void SetTxtGoalDiff(string[] goal_diff)
    {
        for (int i = 0; i < txt_diff.Length; i++)
        {
            txt_diff[i].text = goal_diff[i];
        }
    }

    public void SetTxtJackpot(int score)
    {
        txt_jackpot.text = score + string.Empty;
    }

    public void ImmediatelySetTxtPool(int score)
    {
        txt_pool.text = score + string.Empty;
    }

    public void SetTxtPool(int score)
    {
        // The pool text changes 0.5 seconds later; overlapping calls each write in the order their
        // delays end.
        StartCoroutine(IE_SetTxtPool(score));
    }

    IEnumerator IE_SetTxtPool(int score)
    {
        yield return new WaitForSeconds(.5f);
        txt_pool.text = score + string.Empty;
    }

    public void SetArrowScores(int playerId, params string[] scores)
    {
        // Same slot logic as ViewerDoublePractice without the miss styling: labels only for
        // existing children, storage arrows shown for empty scores.
        for (int i = 0; i < scores.Length; i++)
        {
            if (i < arrowScores.transform.childCount)
            {
                arrowScores.transform.GetChild(i).GetComponent<Text>().text = scores[i];
            }
            bool state = scores[i] == string.Empty;
            arrowStorage.transform.GetChild(i).gameObject.SetActive(state);
        }
        SetArrowSpeed(playerId);
    }

    private void SetArrowSpeed(int playerId)
    {
        // Only active stored arrows are found; all take the player's color clip frozen, and only
        // the first animates.
        Animator[] anims = arrowStorage.transform.GetComponentsInChildren<Animator>();
        if (anims.Length > 0)
        {
            foreach (var anim in anims)
            {
                anim.Play("color_" + playerId);
                anim.speed = 0;
            }
            anims[0].speed = 1;
        }
    }

    public void SetSlotScore(int p_pool_score, int score, Action callback = null)
    {
        // Stops coins left from an earlier jackpot before the new spin.
        coin_effect.GetComponent<ParticleSystem>().Stop();

        int num1;
        int num2;
        int num3;

        string scoreStr = score.ToString();

        // The score becomes three reel digits, e.g. 7 gives 0,0,7, 47 gives 0,4,7 and 777 gives
        // 7,7,7; a negative score lands here with a negative third digit.
        if (score < 10)
        {
            num1 = num2 = 0;
            num3 = score;
        }
        else if (score < 100)
        {
            num1 = 0;
            num2 = int.Parse(scoreStr.Substring(0, 1));
            num3 = int.Parse(scoreStr.Substring(1, 1));
        }
        else if (score < 1000)
        {
            num1 = int.Parse(scoreStr.Substring(0, 1));
            num2 = int.Parse(scoreStr.Substring(1, 1));
            num3 = int.Parse(scoreStr.Substring(2, 1));
        }
        else
        {
            // Scores of 1000 or more throw before any animation starts.
            num1 = num2 = num3 = 0;
            throw new UnityException("should be here!");
        }

        // Cancels any running spin and pending delayed callback, and hides all effects, before the
        // new pull.
        OffAnimation();
        ShowOffSevenEffect();
        slot_manager.GetComponent<Soltemex.Slot_Manager>().Pull_Slot_number(num1, num2, num3, 0, (s) =>
        {
            ShowSevenEffect(num1, num2, num3);
            // A triple seven waits 3 seconds and stops the coins before the callback; any other
            // result waits 1 second. A null callback is allowed.
            if (ShowMaxEffect(num1, num2, num3))
            {
                cor_animation = StartCoroutine(DelayCall(() =>
                {
                    CloseCoinEffect();
                    if (callback != null)
                        callback();
                }, 3f));
            }
            else
            {
                cor_animation = StartCoroutine(DelayCall(callback, 1));
            }
        });
    }

    public override void SetTxtRound(int current)
    {
        // Shows the 0-based round as 1-based next to Game.MaxRound.
        txtRound.text = (current + 1).ToString();
        txt_maxRound.text = Game.MaxRound.ToString();
    }

    public void ShowOverEffect(Action callback)
    {
        // Cancels pending work so an earlier callback cannot fire after the over effect; the
        // callback follows 2 seconds later.
        OffAnimation();
        over_effect.SetActive(true);
        cor_animation = StartCoroutine(DelayCall(callback, 2));
    }

    public void OffAnimation()
    {
        // Only the slot tweens and cor_animation are stopped; a pending score-box update keeps
        // running.
        slot_manager.GetComponent<Soltemex.Slot_Manager>().Stop_all_tween();
        if (cor_animation != null)
            StopCoroutine(cor_animation);
    }

    private void ShowOffSevenEffect()
    {
        seven_effects[0].SetActive(false);
        seven_effects[1].SetActive(false);
        seven_effects[2].SetActive(false);
        table_effect.SetActive(false);
        coin_effect.SetActive(false);
        over_effect.SetActive(false);
    }

    public void ShowCoinsText(int p_poolScore, int p_times)
    {
        // Shows e.g. "50 x 3" and hides it 1.5 seconds later through Invoke by method name.
        getCoinsText.text = (p_poolScore) + " x " + p_times;
        getCoinsObj.SetActive(true);
        Invoke("CloseCoinsText", 1.5f);
    }

    public void CloseCoinsText()
    {
        getCoinsObj.SetActive(false);
    }

    private void ShowSevenEffect(int num1, int num2, int num3)
    {
        seven_effects[0].SetActive(num1 == 7);
        seven_effects[1].SetActive(num2 == 7);
        seven_effects[2].SetActive(num3 == 7);
    }

    public bool ShowMaxEffect(int num1, int num2, int num3)
    {
        if (num1 == 7 && num2 == 7 && num3 == 7)
        {
            table_effect.SetActive(true);
            coin_effect.SetActive(true);
            coin_effect.GetComponent<ParticleSystem>().Play();
            return true;
        }
        return false;
    }

    private void CloseCoinEffect()
    {
        coin_effect.GetComponent<ParticleSystem>().Stop();
    }

    IEnumerator DelayCall(Action onComplete, float delay)
    {
        yield return new WaitForSeconds(delay);
        if (onComplete != null)
            onComplete();
    }

    public override void SetScoreBoxScores(int whichBox, int score)
    {
        // The box text updates 1.5 seconds later; use ImmediatelySetScoreBoxScores for an instant
        // change.
        cor_playerpool = StartCoroutine(IE_SetScoreBoxScores(whichBox, score));
    }

    public void StopScoreBox()
    {
        // Stops only the latest delayed score-box update.
        StopCoroutine(cor_playerpool);
    }

    public void ImmediatelySetScoreBoxScores(int whichBox, int score)
    {
        if (whichBox < boxs.Length)
        {
            boxs[whichBox].transform.GetChild(1).GetComponent<Text>().text = score.ToString();
        }
    }

    IEnumerator IE_SetScoreBoxScores(int whichBox, int score)
    {
        yield return new WaitForSeconds(1.5f);
        // Indices past boxs are ignored, as in the immediate version.
        if (whichBox < boxs.Length)
        {
            boxs[whichBox].transform.GetChild(1).GetComponent<Text>().text = score.ToString();
        }
    }
}
