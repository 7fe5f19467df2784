/*
 * Runs the main menu. On start it logs saved accounts back in, and each frame it opens or closes
 * the last-score panel from key input. AutoLogin waits until Update has found the UIManager
 * object, then fetches member data for each saved login one after another.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;

public class menuSystem : MonoBehaviour
{
    public GameObject WC, group0_BC0;
    public GameObject[] group0_BC_00, group1_BC;
    public GameObject LeftButton, RightButton, BackButton, UIManager;

    private bool mainMenu = true;
    /// <summary>
    /// Always the inverse of mainMenu; setting it writes mainMenu.
    /// </summary>
    private bool subMenu
    {
        get { return !mainMenu; }
        set
        {
            if (value == true)
                mainMenu = false;
            else
                mainMenu = true;
        }
    }
    private int subMenuKey;

    GameObject gameBox;

    private Coroutine autoLoginCoroutine;
    DateTime coroutineStartTime = new DateTime();

    void Awake()
    {
        Game.IsTeam = false;
    }

    void Start()
    {
        // AutoLogin
        autoLoginCoroutine = StartCoroutine(AutoLogin());

        LoadingBarCtrl.LoadingBarPlayOver = false;
    }

    IEnumerator AutoLogin()
    {
        while(this.UIManager == null)
        {
            yield return new WaitForSeconds(0.1f);
        }

        DataSaver DS = new DataSaver("LoginData");
        LoginData LD = (LoginData)DS.Load();
        if (LD == null)
        {
            LD = new LoginData();
        }
        // Saved logins are replayed only while no player is loaded, so coming back to the menu
        // does not log players in twice; entries without a code are skipped.
        if (LD.Count > 0 && PlayerInfoPool.playerAmount == 0)
        {
            PopupSystem.LoadingEnable();
            for (int i = 0; i < LD.Count; i++)
            {
                if (LD.Code != null && LD.Code.Length > i && !string.IsNullOrEmpty(LD.Code[i]))
                    yield return StartCoroutine( UIManager.GetComponent<PlayerInfo>().GetMemberData(LD.Token[i], LD.Account[i], LD.Code[i]));
            }
            autoLoginCoroutine = null;
            PopupSystem.LoadingDisable();
        }
    }


    void Update()
    {
        if (UIManager == null)
            UIManager = GameObject.Find("UIManager");

        if (autoLoginCoroutine != null)
        {
            if ((this.coroutineStartTime - DateTime.Now).TotalSeconds > 5)
            {
                StopCoroutine(autoLoginCoroutine);
            }
        }

        int kc = Message.Recv;
        // While the last-score panel is closed, LeftLeft or RightRight opens it; while it is open,
        // any key (Recv not -1) closes it.
        if (LastScoreUI.isOpenLastScoreUI == false)
        {
            if (kc == Key.LeftLeft || kc == Key.RightRight)
            {
                LastScoreUI.instance.OpenLastScore();
                return;
            }
        }
        else
        {
            if (kc != -1)
            {
                LastScoreUI.instance.CloseLastScore();
                return;
            }
        }
    }
}
