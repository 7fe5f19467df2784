/*
 * Keeps the rankings list current: it fetches the list ten seconds after start and again every
 * RANKINGS_REFLASH_TIME hours. Every frame, it also closes an open full rankings view unless the
 * IdleSystem on the same object reports a return to the menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RankingsSystem : MonoBehaviour
{
    IdleSystem idleSystem;

    // Use this for initialization
    void Start()
    {
        // The IdleSystem must be on the same GameObject, since LateUpdate reads it every frame.
        idleSystem = GetComponent<IdleSystem>();
        StartCoroutine(GetRankings());
    }

    // Update is called once per frame
    void Update()
    {

    }

    void LateUpdate()
    {
        if (!idleSystem.isBackToMenu)
        {
            if (Rankings.isShowAllRankings)
            {
                print("關閉排行榜");
                Rankings.Close();
            }
        }
    }

    IEnumerator GetRankings()
    {
        yield return new WaitForSeconds(10);
        
        if(GameParams.GetInstance().IsBusiness)
        {
            while(true)
            {
                JsonRankings.GetRankinsList();
                // The refresh time is in hours, so a value of 2 waits 7200 seconds.
                yield return new WaitForSeconds(GlobalData.RANKINGS_REFLASH_TIME * 3600);
            }
        }
        else
        {
            while (true)
            {
                JsonRankings.GetRankinsList();
                yield return new WaitForSeconds(GlobalData.RANKINGS_REFLASH_TIME * 3600);
            }
        }
    }
}
