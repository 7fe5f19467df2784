/*
 * Turns key codes from Message.Recv into clicks on the online menu and tracks which online player
 * is selected. Update picks one of three key maps: the in/out and yes/no setting buttons while a
 * 501, 701 or stake game is being set up, the dialog buttons while the second message child is
 * shown, and otherwise player navigation, game, back and start. The selection, playersKey, walks a
 * list shown in pages of 7 slots. Crossing a page boundary flips the page with a list arrow, or
 * with uiControl.ListReset on wrap-around, and then the slot's button is clicked.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class onlineMenuKey : MonoBehaviour
{

    #region Variable

    public GameObject ServerButton, BackButton, GameButton, StartButton, PlayersRightButton, PlayersLeftButton, PlayersButton;

    /// <summary>
    /// Set in Awake so other scripts can reach the live menu; the most recently awakened instance
    /// wins.
    /// </summary>
    public static onlineMenuKey instance;

    /// <summary>
    /// Index into OnlinePlayer.List(); -1 means nothing is selected yet, so the first step forward
    /// selects player 0.
    /// </summary>
    private int playersKey = -1;
    public GameObject OnlineOISettingCtrl;

    #endregion

    #region Unity

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        ChangeBackground();
        StartCoroutine(IE_MenuEff());
    }

    void ChangeBackground()
    {
        string prePath = "Texture/NewMenu2D/Meun_ui/Background/";
        // The saved background index is cast to the BackgroundType enum, and its name becomes the
        // resource name under the background folder.
        string path = prePath + ((NewMenu2D_Setting.BackgroundType)GameSettingDatas.GetInstance().Menu2DBackground).ToString();

        GameObject.Find("backGround").GetComponent<MeshRenderer>().material.mainTexture = Resources.Load(path) as Texture;
    }



    IEnumerator IE_MenuEff()
    {
        yield return new WaitForSeconds(0.1f);
        ledctrl.MenuEff();
    }

    private int SelectFirstOnlinePlayercount = 0;
    /// <summary>
    /// Only the first call starts the selection; later calls just increment the counter, which
    /// nothing here resets.
    /// </summary>
    public void SeleceFirstOnlinePlayer()
    {
        if (SelectFirstOnlinePlayercount != 0)
        {
            SelectFirstOnlinePlayercount++;
            return;
        }
        SelectFirstOnlinePlayercount++;
        StartCoroutine(IESelectFirstOnlinePlayer());
    }

    private int playerPage = 0;

    /// <summary>
    /// Waits 0.2 seconds for the list to fill, then steps the selection forward as the
    /// NumMinusMinus key does and recolors the slot labels; an empty list ends it.
    /// </summary>
    IEnumerator IESelectFirstOnlinePlayer()
    {
        yield return new WaitForSeconds(0.2f);
        if (OnlinePlayer.List().Count == 0) yield break;


        playersKey++;
        if (playersKey >= OnlinePlayer.List().Count)
        {
            playersKey = 0;
        }
        // With 10 players, stepping from 6 to 7 changes the page from 0 to 1 and clicks the right
        // arrow; from 9 the key wraps to 0, and page 0 is rebuilt with ListReset instead.
        if (playerPage != Mathf.FloorToInt((playersKey / 7)))
        {
            playerPage = Mathf.FloorToInt((playersKey / 7));
            if (PlayersRightButton == null)
                PlayersRightButton = GameObject.Find("listRightBtn");

            if (playersKey == 0)
            {
                GameObject.Find("/uiControler").GetComponent<uiControl>().ListReset(playerPage);
            }
            else
            {
                PlayersRightButton.GetComponent<playerright>().OnMouseDown();
            }
        }
        // playersKey % 7 is the slot on the current page, so key 8 clicks slot 1.
        PlayersButton.transform.GetChild(playersKey % 7).gameObject.GetComponent<playerMenuControl>().OnMouseDown();

        ChangeSelectPlayerTextColor();
    }

    // Update is called once per frame
    void Update()
    {
        int kc = Message.Recv;
        if (onlineMenuEvent.isGame501_MOD || onlineMenuEvent.isGame701_MOD || onlineMenuEvent.isStakeGames)
        {
            switch (kc)
            {
                case Key.NumEnterEnter:
                    GameObject.Find("Canvas").GetComponent<onlineOISetting>().settingInBtnMode();
                    break;
                case Key.NumMinusMinus:
                    GameObject.Find("Canvas").GetComponent<onlineOISetting>().settingOutBtnMode();
                    break;
                case Key.LeftLeft:
                    GameObject.Find("Canvas").GetComponent<onlineOISetting>().settingYesBtnMode();
                    break;
                case Key.RightRight:
                    GameObject.Find("Canvas").GetComponent<onlineOISetting>().settingNoBtnMode();
                    break;
                case Key.PlayOnePlayOne:
                    // PlayOnePlayOne confirms like LeftLeft in the setting panel.
                    GameObject.Find("Canvas").GetComponent<onlineOISetting>().settingYesBtnMode();
                    break;
            }
        }
        else if (GameObject.Find("/MessageObject/").transform.GetChild(1).gameObject.activeSelf)
        {
            switch (kc)
            {
                case Key.NumEnterEnter:
                    break;
                case Key.NumMinusMinus:
                    break;
                case Key.RightRight:
                    // RightRight clicks child 3 of the dialog, and LeftLeft or PlayOnePlayOne
                    // click child 4, each only when that child is active.
                    if (GameObject.Find("/MessageObject/").transform.GetChild(1).GetChild(3).gameObject.activeSelf)
                    {
                        GameObject.Find("/MessageObject/").transform.GetChild(1).GetChild(3).gameObject.GetComponent<onlineMenuEvent>().OnMouseUp();
                    }
                    break;
                case Key.LeftLeft:
                case Key.PlayOnePlayOne:
                    if (GameObject.Find("/MessageObject/").transform.GetChild(1).GetChild(4).gameObject.activeSelf)
                    {
                        GameObject.Find("/MessageObject/").transform.GetChild(1).GetChild(4).gameObject.GetComponent<onlineMenuEvent>().OnMouseUp();
                    }
                    break;

            }
        }
        else
        {
            switch (kc)
            {
                case Key.NumEnterEnter:
                    if (OnlinePlayer.List().Count == 0) return;

                    // Steps backwards: from 0 it wraps to the last player and rebuilds that last
                    // page with ListReset, while other page changes click the left arrow.
                    playersKey--;
                    if (playersKey < 0)
                    {
                        playersKey = OnlinePlayer.List().Count - 1;
                    }

                    if (playerPage != Mathf.FloorToInt((playersKey / 7)))
                    {
                        playerPage = Mathf.FloorToInt((playersKey / 7));
                        if (PlayersLeftButton == null)
                            PlayersLeftButton = GameObject.Find("listLeftBtn");

                        if (playersKey == OnlinePlayer.List().Count - 1)
                        {
                            GameObject.Find("/uiControler").GetComponent<uiControl>().ListReset(playerPage);
                        }
                        else
                        {
                            PlayersLeftButton.GetComponent<playerleft>().OnMouseDown();
                        }
                    }
                    PlayersButton.transform.GetChild(playersKey % 7).gameObject.GetComponent<playerMenuControl>().OnMouseDown();
                    break;
                case Key.LeftLeft:
                    GameButton.GetComponent<gameRightBtncontrol>().OnMouseDown();
                    break;
                case Key.RightRight:
                    BackButton.GetComponent<onlineMenuEvent>().OnMouseUp();
                    break;
                case Key.NumMinusMinus:
                    if (OnlinePlayer.List().Count == 0) return;

                    playersKey++;
                    if (playersKey >= OnlinePlayer.List().Count)
                    {
                        playersKey = 0;
                    }
                    if (playerPage != Mathf.FloorToInt((playersKey / 7)))
                    {
                        playerPage = Mathf.FloorToInt((playersKey / 7));
                        if (PlayersRightButton == null)
                            PlayersRightButton = GameObject.Find("listRightBtn");

                        if (playersKey == 0)
                        {
                            GameObject.Find("/uiControler").GetComponent<uiControl>().ListReset(playerPage);
                        }
                        else
                        {
                            PlayersRightButton.GetComponent<playerright>().OnMouseDown();
                        }
                    }
                    PlayersButton.transform.GetChild(playersKey % 7).gameObject.GetComponent<playerMenuControl>().OnMouseDown();
                    break;
                case Key.PlayOnePlayOne:
                    StartButton.GetComponent<onlineMenuEvent>().OnMouseUp();
                    break;
            }
        }

    }

    #endregion



    void ChangeSelectPlayerTextColor()
    {
        // Colors the selected slot cyan and the other six white; each of the 7 player buttons
        // needs a TextMesh on its child 1.
        for (int i = 0; i < 7; i++)
        {
            if (i == playersKey % 7)
            {
                PlayersButton.transform.GetChild(i).GetChild(1).GetComponent<TextMesh>().color = new Color(0.0f, 1.0f, 1.0f, 1.0f);
            }
            else
            {
                PlayersButton.transform.GetChild(i).GetChild(1).GetComponent<TextMesh>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            }
        }
    }

    /// <summary>
    /// Returns the current selection index, which is -1 before any player is picked.
    /// </summary>
    public int GetplayersKey()
    {
        return playersKey;
    }
}
