/*
 * Runs a multi-leg PK match scene as a state machine keyed on the static GamePK.CalsaTroCode.
 * Awake fixes player order and advances the round counter each time the scene is entered, and
 * Update reads Message.Recv every frame and branches on the current code. The in* methods set the
 * game type and round limit, then load the scene for the next leg. Round counters, win counts,
 * winner flags and player arrays live in static GamePK and Game fields, so they survive scene
 * loads, while static rematch and start methods reset them and reload this scene. CheckMoney gates
 * each leg on the coin balance.
 */
using System;
using UnityEngine;
using MileRia.Assets.Script.Init.Common;

public class CalsaTroPKSystem : MonoBehaviour
{

    /// <summary>
    /// Assigned in the inspector; Awake calls GetGroupId on it only on the first leg.
    /// </summary>
    public DataPush _DataPush;
    /// <summary>
    /// Assigned in the inspector; KeyOK null-checks it, but Start and Update use it without a
    /// check.
    /// </summary>
    public PelroNexPKView _PelroNexPKView;
    /// <summary>
    /// Found by object name in Awake rather than assigned in the inspector, so it stays null until
    /// that line runs.
    /// </summary>
    private PelroNexPKScore _pelroNexPKScore;
    /// <summary>
    /// Snapshot of GamePK.CynoNixPKGameNowRound taken in Awake after the increment; gameCodeCount,
    /// Start and Update compare this copy, not the live static, so later changes to the static in
    /// this scene do not move it.
    /// </summary>
    private int cynoNixPKGameNowRound;
    /// <summary>
    /// Snapshot of GamePK.CynoNixPKGameMaxRound taken in Awake; paired with the round snapshot to
    /// detect the last leg.
    /// </summary>
    private int cynoNixPKGameMaxRound;
    /// <summary>
    /// Static, so it survives the trip to the game-over scene: Update sets it when team 1 won the
    /// previous leg and swaps sides, and Awake swaps back when the scene is re-entered from game
    /// over with this still true; KeyOK clears it.
    /// </summary>
    public static bool isChangeTeamAttack = false;
    /// <summary>
    /// Guards TossCoin.setOnNow so the coin toss is started at most once per instance, even though
    /// the calling branches run every frame.
    /// </summary>
    bool firstFlag = false;
    /// <summary>
    /// Flipped on every call to ChangePlayerIconAndText.
    /// </summary>
    public bool isClickChangeTeamAttack = false;

    /// <summary>
    /// Order matters here: the side swaps and round increment must happen before the round
    /// snapshots are taken, and GamePK.Player is re-pointed only after the swaps.
    /// </summary>
    void Awake()
    {
        // KeyOK stays subscribed until a scene load or OnDestroy removes it; every in* method and
        // inMenu unsubscribe before calling Game.LoadLevel.
        Message.Enter += KeyOK;
        // Coming back from game over with sides swapped restores the swap; the round counter is
        // not advanced in this branch, so it keeps the leg just finished.
        if (BackToScoreUI.isBackToGameOver && isChangeTeamAttack)
        {
            ChangeTeam();
        }
        else if (!BackToScoreUI.isBackToGameOver)
        {
            // Resuming a recorded SuperV match: only when a match exists and at least one leg was
            // already recorded.
            if (GameParams.GetInstance().IsSuperV && SuperVManager.GetInstance().HasMatch() && SuperVManager.GetInstance().GetPreLeg() > 0)
            {
                if (GamePK.CalsaTroCode == GamePK.CalsaTroPKenum.CynoNixPKPlayerSelect)
                {
                    // If the previously recorded leg is one short of the leg count, the next leg
                    // is the final, e.g. 5 legs with leg 4 recorded jumps straight to
                    // CalsaTroPKFinalRound.
                    if (SuperVManager.GetInstance().GetPreLeg() == GamePK.CynoNixPKGameMaxRound - 1) //final leg
                    {
                        GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.CalsaTroPKFinalRound;
                    }

                    // With four players, slots 1 and 2 are swapped, so the first two players end
                    // up at indices 0 and 2, the pair that SaveSuperVRes reports together.
                    if (Game.IsTeam)
                    {
                        print("** Player2 And Player3 exchange **");
                        PlayerObject temp = Game.Player[1];
                        Game.Player[1] = Game.Player[2];
                        Game.Player[2] = temp;
                    }

                    // Re-applies the recorded side exchange; GamePK.Player is pointed at
                    // Game.Player first so changeTeam acts on the current players.
                    if (SuperVManager.GetInstance().GetPreExchange())
                    {
                        GamePK.Player = Game.Player;
                        GamePK.changeTeam();
                    }
                    
                }
            }
            // One increment per entry, so a counter reset to 0 by a rematch or start method reads
            // 1 on the first leg.
            GamePK.CynoNixPKGameNowRound+=1;
        }

        // Throws if no object named "view" exists or it lacks PelroNexPKScore; everything in Start
        // and Update that touches scores depends on this.
        _pelroNexPKScore = GameObject.Find("view").GetComponent<PelroNexPKScore>();
        cynoNixPKGameNowRound = GamePK.CynoNixPKGameNowRound;
        cynoNixPKGameMaxRound = GamePK.CynoNixPKGameMaxRound;
        print("** CalsatroPKSystem  Game.Type : " + Game.Type + " **");
        // The same slot 1/2 exchange as above, for these match types.
        if (Game.Type == GameType.CalsaTroOther4toX || Game.Type == GameType.CalsaTroOther6to17)//PK<匹配测试/>
        {
            // Requiring both win counts to be 0 limits the swap to the start of a match, so
            // re-entering the scene after later legs does not swap again and undo it.
            if (Game.IsTeam && Game.Player.Length == 4 && GamePK.getTeamWinCount1() == 0 && GamePK.getTeamWinCount2() == 0)
            {
                print("** Player2 And Player3 exchange **");
                PlayerObject temp = Game.Player[1];
                Game.Player[1] = Game.Player[2];
                Game.Player[2] = temp;
            }
        }
        // Reference assignment: GamePK.Player and Game.Player are the same array from here on, so
        // later swaps through either are seen by both.
        GamePK.Player = Game.Player;

        // The group id is fetched once per match, on leg 1, and only when the player pool holds
        // players.
        if (GamePK.CynoNixPKGameNowRound == 1 && PlayerInfoPool.playerAmount > 0)
        {
            _DataPush.GetGroupId();
        }
    }

    /// <summary>
    /// Clearing pending messages stops a key press left over from the previous scene from being
    /// handled by the first Update.
    /// </summary>
    void Start()
    {
        Message.ClearRecv();
        _pelroNexPKScore.setPlayerName(0, 1);
        _pelroNexPKScore.playerWinner();
        _PelroNexPKView.openTextHyphen();
        // Shows the final-round view only when this is the last leg and the match is still open,
        // e.g. 5 legs, winMax 3, score 2-2.
        if (cynoNixPKGameNowRound == cynoNixPKGameMaxRound && GamePK.getTeamWinCount1() != GamePK.winMax && GamePK.getTeamWinCount2() != GamePK.winMax)
        {
            _PelroNexPKView.openFinalRoundView();
        }
        // A new instance starts with no pending exit confirmation.
        m_exitcounter = 0;
    }

    #region 觸發事件

    /// <summary>
    /// Called both from Message.Enter and directly from Update; the first matching case wins: close
    /// the result image, else stop a running coin toss, else advance according to the round counter
    /// and state code.
    /// </summary>
    public void KeyOK()
    {	
        Debug.Log(TossCoin.flag);
        Debug.Log(TossCoin.state);
        // One press only closes the result image; the next press is needed to advance.
        if (_PelroNexPKView != null && _PelroNexPKView.isResultImageOpen)
        {
            _PelroNexPKView.closeResultImage();
        }
        else
        {
            print("shouln't be here==========================================");
            // During a coin toss with no winner yet, OK only stops the toss in states 1 and 3;
            // other states do nothing.
            if (TossCoin.flag && GamePK.getTeamWinCount1() != GamePK.winMax && GamePK.getTeamWinCount2() != GamePK.winMax)
            {
                if (TossCoin.state == 1 || TossCoin.state==3)
                    TossCoin.instance.setOffNow();
            }
            else
            {
                // On leg 1 or in player select, the next game is picked and paid for through
                // inGameCount.
                if (GamePK.CynoNixPKGameNowRound == 1 || GamePK.CalsaTroCode == GamePK.CalsaTroPKenum.CynoNixPKPlayerSelect)
                {
                    inGameCount();
                }
                else if (GamePK.CynoNixPKGameNowRound == GamePK.CynoNixPKGameMaxRound + 1)
                {
                    inMenu();
                }
                else if (GamePK.CalsaTroCode == GamePK.CalsaTroPKenum.CalsaTroPKFinalRound)
                {
                    // On the final leg the first press opens the game choice while the final-round
                    // enter button is visible; the return skips the score clearing below.
                    if (GamePK.CynoNixPKGameNowRound == GamePK.CynoNixPKGameMaxRound)
                    {
                        if (GetComponent<PelroNexPKView>().finalRound_btnEnter.parent.gameObject.activeSelf)
                        {
                            GetComponent<PelroNexPKView>().openBtnSelectGame();
                            return;
                        }
                        else // select game
                        {
                            // Kept so the state can be restored when the coin check fails.
                            GamePK.CalsaTroPKenum gamePK_CalsaTroCode = GamePK.CalsaTroCode;
                            // selectGame 1 to 3 chooses 01, cricket or count-up; any other value
                            // leaves the final-round code in place, and CheckMoney then returns 0
                            // because it has no game id for it.
                            switch (GamePK.selectGame)
                            {
                                case 1:
                                    GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.CalsaTro01101;
                                    break;
                                case 2:
                                    GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.CalsaTroCricket200;
                                    break;
                                case 3:
                                    GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.CalsaTroCountUp;
                                    break;
                                default:
                                    break;
                            }
                            // When enough coins are present the new game code stays set, and the
                            // next Update loads that game through its switch.
                            int money = CheckMoney(GamePK.CalsaTroCode);
                            if (money > 0)
                            {
                                PopupSystem.DisplayHintMessage("Please insert " + money.ToString() + "coin(s) to continue");
                                // Restoring the previous code keeps Update from loading the game
                                // until the coins are inserted.
                                GamePK.CalsaTroCode = gamePK_CalsaTroCode;
                            }
                        }

                    }
                }
                else if (GamePK.getTeamWinCount1() == GamePK.winMax || GamePK.getTeamWinCount2() == GamePK.winMax)
                {
                    if (GetComponent<PelroNexPKView>().winCount_btnEnter.parent.gameObject.activeSelf) // close button
                    {
                        inMenu();
                    }
                    _PelroNexPKView.openLastView();
                }
                else if (GamePK.CalsaTroCode == GamePK.CalsaTroPKenum.CynoNixPK)
                {
                    // Repeats the no-winner test, so a winner in this state does not start another
                    // leg.
                    if (GamePK.getTeamWinCount1() != GamePK.winMax && GamePK.getTeamWinCount2() != GamePK.winMax)
                    {
                        inGameCount();
                    }
                }
                // Reached after every branch of the outer else, including the early-return-free
                // paths above, so player scores are cleared on each such press.
                isChangeTeamAttack = false;
                GamePK.playerScoreClear();
            }
        }
    }

    /// <summary>
    /// Rematch on down when the match finished by count or when a winner's close button is showing;
    /// other states ignore the key.
    /// </summary>
    public void KeyDown()
    {
        if (GamePK.CynoNixPKGameNowRound == GamePK.CynoNixPKGameMaxRound + 1)
            OnRematch();
        else if (GamePK.getTeamWinCount1() == GamePK.winMax || GamePK.getTeamWinCount2() == GamePK.winMax)
        {
            if (GetComponent<PelroNexPKView>().winCount_btnEnter.parent.gameObject.activeSelf) // close button
                OnRematch();
        }


    }
    #endregion

    /// <summary>
    /// Message.Recv is read once into msg, so every check in this frame sees the same key.
    /// </summary>
    void Update()
    {
        int msg = Message.Recv;

        // Performs the coin toss when the toss is in state 1 and OK arrives.
        if (TossCoin.flag && TossCoin.state == 1 && msg == (int)ButtonType.Key_OK)
        {
            int index=0;
            string playerName = string.Empty;

            TossCoinMovie.instance.effPlay();
            // Random.Range with int bounds excludes the upper bound, so this is 0 or 1 with equal
            // odds; 1 picks the second player, shown at list slot 3.
            if (UnityEngine.Random.Range(0, 2) >= 1)
            {
                index = 3;
                playerName = GamePK.Player[1].name;
            }
            else
            {
                index = 0;
                playerName = GamePK.Player[0].name;
            } 
            TossCoin.instance.mvp(playerName);
            TossCoin.instance.setPlayList(2);
            // Photo textures must be Texture2D: the as cast yields null otherwise and reading its
            // width throws.
            Texture2D[] texture = new Texture2D[2];
            Rect[] rect = new Rect[2];
            texture[0] = GamePK.Player[0].photoMaterial.mainTexture as Texture2D;
            rect[0] = new Rect(0, 0, texture[0].width, texture[0].height);
            texture[1] = GamePK.Player[1].photoMaterial.mainTexture as Texture2D;
            rect[1] = new Rect(0, 0, texture[1].width, texture[1].height);
            TossCoin.instance.setlist(0, GamePK.Player[0].name, string.Empty, string.Empty, Sprite.Create(texture[0], rect[0], new Vector2(0, 0)));
            TossCoin.instance.setlist(3, GamePK.Player[1].name, string.Empty, string.Empty, Sprite.Create(texture[1], rect[1], new Vector2(0, 0)));
            TossCoin.instance.setShowFirstText(index);
            // When the second player won the toss, sides are swapped so that player attacks first.
            if (index == 3)
            {
                changePlayerPKattack();
            }
        }

        // While an exit prompt is pending, any of these keys cancels it and ends this frame's
        // handling.
        if (m_exitcounter > 0)
        {
            if (msg == (int)ButtonType.Key_Up || msg == (int)ButtonType.Key_Down || msg == (int)ButtonType.Key_F1 || msg == (int)ButtonType.Key_F2)
            {
                m_exitcounter = 0;
                PopupSystem.ClearPopup();
                return;
            }
        }

        // The code is compared as an int; values not listed fall to default and do nothing.
        switch ((int)GamePK.CalsaTroCode)
        {
            case (int)GamePK.CalsaTroPKenum.CynoNixPK: // 選遊戲場景
                // Uses the round snapshot: on the last leg with no winner, the state moves to the
                // final round; score-view exceptions are logged so the state change still happens.
                if (cynoNixPKGameNowRound == cynoNixPKGameMaxRound && GamePK.getTeamWinCount1() != GamePK.winMax && GamePK.getTeamWinCount2() != GamePK.winMax)
                {
                    try
                    {
                        _pelroNexPKScore.setPlayerName(0, 1);
                        _pelroNexPKScore.playerWinner();
                        if (!firstFlag)
                        {
                            TossCoin.instance.setOnNow();
                            firstFlag = true;
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e.Message);
                    }
                    GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.CalsaTroPKFinalRound;
                    Log.Show("[GamePK.CalsaTroCode]"+ GamePK.CalsaTroCode.ToString());
                }
                else if (GamePK.getTeamWinCount1() == GamePK.winMax || GamePK.getTeamWinCount2() == GamePK.winMax)
                {
                    _PelroNexPKView.openLastView();
                }
                else
                {
                    if (Input.GetKeyDown(KeyCode.Space))
                    {
                        inGameCount();
                    }
                }

                // pkbutton
                if (GamePK.gamePK_OK == 2)
                {
                    GamePK.gamePK_OK = 0;
                    inGameCount();
                }
                if (msg == (int)ButtonType.Key_F2)
                {
                    onBtnBackLast();
                }
                else if (msg == (int)ButtonType.Key_LEFT)
                {
                    onKeyLeft();
                }
                break;

            // The game states load their scene at once; each loader sets the code back to
            // CynoNixPK.
            case (int)GamePK.CalsaTroPKenum.CalsaTro01101: // 01遊戲場景
                inGame01();
                break;
            case (int)GamePK.CalsaTroPKenum.CalsaTroCricket200: // cricket遊戲場景
                incrieact200();
                break;
            case (int)GamePK.CalsaTroPKenum.CalsaTroCountUp: // 倒數遙戲場景
                inCountUpGame();
                break;
            // Repeated every frame while in this state: refreshes names, shows the final-round
            // view, hides the last button, and starts the coin toss once.
            case (int)GamePK.CalsaTroPKenum.CalsaTroPKFirstRound: //on play first round
                _pelroNexPKScore.setPlayerName(0, 1);
                _pelroNexPKScore.playerWinner();
                _PelroNexPKView.openFinalRoundView();
                if (GetComponent<PelroNexPKView>().m_btnLast)
                    GetComponent<PelroNexPKView>().m_btnLast.gameObject.SetActive(false);

                if (!firstFlag)
                {
                    TossCoin.instance.setOnNow();
                    firstFlag = true;
                }

                if (msg == (int)ButtonType.Key_Down)
                {
                    GetComponent<PelroNexPKView>().btnChangePlayerEvent();
                }
                else if (msg == (int)ButtonType.Key_OK)
                {
                    KeyOK();
                }
                else if (msg == (int)ButtonType.Key_LEFT)
                {
                    onKeyLeft();
                }
                break;
            // Reached on return from a leg; re-shows the exit and last buttons and moves to the
            // score view, so this block runs once per leg.
            case (int)GamePK.CalsaTroPKenum.CalsaTroPK: //on play
                if (!GetComponent<PelroNexPKView>().m_btnExit.gameObject.activeSelf)
                    GetComponent<PelroNexPKView>().m_btnExit.gameObject.SetActive(true);
                if (GetComponent<PelroNexPKView>().m_btnLast && !GetComponent<PelroNexPKView>().m_btnLast.gameObject.activeSelf)
                    GetComponent<PelroNexPKView>().m_btnLast.gameObject.SetActive(true);

                if (GamePK.getTeamWinCount1() == GamePK.winMax || GamePK.getTeamWinCount2() == GamePK.winMax)
                {
                    GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.CalsaTroPKScoreView;
                    _pelroNexPKScore.setPlayerName(0, 1);
                    _pelroNexPKScore.playerWinner();
                }
                else if (GamePK.getTeamWinCount1() != GamePK.winMax || GamePK.getTeamWinCount2() != GamePK.winMax)
                {
                    GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.CalsaTroPKScoreView;
                    // From leg 2 on, sides change: SuperV in this match type swaps every leg;
                    // otherwise only when team 1 won the previous leg, e.g. on leg 3 flag index 1
                    // holds leg 2's result.
                    if (GamePK.CynoNixPKGameNowRound > 1)
                    {
                        if (Game.Type == GameType.CalsaTroOther6to17 && GamePK.MatchType == GameType.CalsaTroPKSuperV)
                        {
                            changePlayerPKattack();
                        }
                        else if (GamePK.CalsaTroWinnerFlag1[GamePK.CynoNixPKGameNowRound - 2] == 1)
                        {
                            isChangeTeamAttack = true;
                            changePlayerPKattack();
                        }
                    }
                    try
                    {
                        _pelroNexPKScore.setPlayerName(0, 1);
                        _pelroNexPKScore.playerWinner();
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e.Message);
                    }
                }
                // Runs once per leg because the code has just been changed to the score view.
                if (GameParams.GetInstance().IsSuperV && SuperVManager.GetInstance().HasMatch())
                {
                    SaveSuperVRes();
                }
                break;
            // Round-check menu: up and down move through the three game choices when the selector
            // is open, and otherwise act as back and change-player.
            case (int)GamePK.CalsaTroPKenum.CalsaTroPKLast: //round check

                if (!GetComponent<PelroNexPKView>().m_btnExit.gameObject.activeSelf)
                    GetComponent<PelroNexPKView>().m_btnExit.gameObject.SetActive(true);
                if (GetComponent<PelroNexPKView>().m_btnLast && !GetComponent<PelroNexPKView>().m_btnLast.gameObject.activeSelf)
                    GetComponent<PelroNexPKView>().m_btnLast.gameObject.SetActive(true);

                switch (msg)
                {
                    case (int)ButtonType.Key_Up: // 向上
                        if (!GetComponent<PelroNexPKView>().SelectGame.gameObject.activeSelf)
                        {
                            onBtnBackLast();
                        }
                        else
                        {
                            if (GamePK.CynoNixPKGameNowRound == GamePK.CynoNixPKGameMaxRound)
                            {
                                // Up steps backwards through 1, 2, 3: (s+1)%3+1 gives 1 to 3, 2 to
                                // 1 and 3 to 2.
                                switch ((GamePK.selectGame + 1) % 3 + 1)
                                {
                                    case 1:
                                        GetComponent<PelroNexPKView>().selectGame01Event();
                                        break;
                                    case 2:
                                        GetComponent<PelroNexPKView>().selectCricket200Event();
                                        break;
                                    case 3:
                                        GetComponent<PelroNexPKView>().selectCountUpEvent();
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }


                        break;
                    case (int)ButtonType.Key_Down: // 向下
                        if (!GetComponent<PelroNexPKView>().SelectGame.gameObject.activeSelf)
                        {
                            GetComponent<PelroNexPKView>().btnChangePlayerEvent();
                        }
                        else
                        {
                            if (GamePK.CynoNixPKGameNowRound == GamePK.CynoNixPKGameMaxRound)
                            {
                                // Down steps forwards: s%3+1 gives 1 to 2, 2 to 3 and 3 to 1.
                                switch ((GamePK.selectGame) % 3 + 1)
                                {
                                    case 1:
                                        GetComponent<PelroNexPKView>().selectGame01Event();
                                        break;
                                    case 2:
                                        GetComponent<PelroNexPKView>().selectCricket200Event();
                                        break;
                                    case 3:
                                        GetComponent<PelroNexPKView>().selectCountUpEvent();
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                        break;
                    case (int)ButtonType.Key_LEFT: //back
                        if (GetComponent<PelroNexPKView>().btnBack.parent.gameObject.activeSelf)
                        {
                            GetComponent<PelroNexPKView>().btnBackEvent();
                        }
                        else
                        {
                            onKeyLeft();
                        }
                        break;


                    case (int)ButtonType.Key_OK: // OK
                        KeyOK();
                        break;
                }
                // Shows the last view once the match is over by leg count or by wins.
                if (GamePK.CynoNixPKGameNowRound == GamePK.CynoNixPKGameMaxRound + 1 || GamePK.getTeamWinCount1() == GamePK.winMax || GamePK.getTeamWinCount2() == GamePK.winMax)
                {
                    _PelroNexPKView.openLastView();
                }
                // At most one enter flag is consumed per frame, checked in the order count-up, 01,
                // cricket; the new code is loaded by the next frame's switch.
                if (GamePK.gameCUEnter == 2)
                {
                    GamePK.gameCUEnter = 0;
                    GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.CalsaTroCountUp;
                }
                else if (GamePK.game01Enter == 2)
                {
                    GamePK.game01Enter = 0;
                    GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.CalsaTro01101;
                }
                else if (GamePK.gameCREnter == 2)
                {
                    GamePK.gameCREnter = 0;
                    GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.CalsaTroCricket200;
                }
                break;
            // Loads game over, then sets the select state so the next entry of this scene starts
            // from it.
            case (int)(GamePK.CalsaTroPKenum.CalsaTroPKGameOver):
                {
                    this.inGameOver();
                    GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.CynoNixPK;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// In player select the game is always chosen; otherwise a decided match goes to game over
    /// instead of another leg.
    /// </summary>
    public void inGameCount()
    {
        if (GamePK.CalsaTroCode == GamePK.CalsaTroPKenum.CynoNixPKPlayerSelect)
        {
            gameCodeCount();
        }
        else
        {
            if (GamePK.getTeamWinCount1() == GamePK.winMax || GamePK.getTeamWinCount2() == GamePK.winMax)
            {
                GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.CalsaTroPKGameOver;
            }
            else
            {
                gameCodeCount();
            }
        }
    }

    #region 按鍵功能
    /// <summary>
    /// Count-up leg: 8 rounds; unsubscribes KeyOK before loading, then resets the state code for
    /// the return.
    /// </summary>
    void inCountUpGame() //<倒數遊戲 / >
    {
        GamePK.Type = GameType.CalsaTroJungleCountUp;
        GamePK.playerScoreClear();
        Game.MaxRound = 8;
        Message.Enter -= KeyOK;
        Game.LoadLevel(SceneMenu.GameManager);
        GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.CynoNixPK;
    }
    /// <summary>
    /// Cricket leg: 15 rounds, loaded through the cricket scene.
    /// </summary>
    void incrieact200() //<cricket遊戲 />                                                     
    {
        GamePK.Type = GameType.CalsaTroJungleCricket1;
        GamePK.playerScoreClear();
        Game.MaxRound = 15;
        Message.Enter -= KeyOK;
        Game.LoadLevel(SceneMenu.Cricket);
        GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.CynoNixPK;
    }

    /// <summary>
    /// 01 leg: the variant sets the round limit and type, 10 rounds for the first, 15 for the
    /// others; an unmatched variant keeps the previous type and limit.
    /// </summary>
    void inGame01() //<01遊戲 / >            
    {
        GamePK.playerScoreClear();
        switch (GamePK.Game01MaxScore)
        {
            case GamePK.Game01MaxScoreEnum.Game01Num1:
                Game.MaxRound = 10;
                GamePK.Type = GameType.CalsaTroJungle01;
                break;
            case GamePK.Game01MaxScoreEnum.Game01Num2:
                Game.MaxRound = 15;
                GamePK.Type = GameType.CalsaTroJungle01_301v1;
                break;
            case GamePK.Game01MaxScoreEnum.Game01Num3:
                Game.MaxRound = 15;
                GamePK.Type = GameType.CalsaTroJungle01_501v1;
                break;
            default:
                break;
        }
        Message.Enter -= KeyOK;
        Game.LoadLevel(SceneMenu.OI);
        GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.CynoNixPK;
    }

    /// <summary>
    /// Resets the round counter to 0 so the next entry's Awake increment starts again at 1; the
    /// state code is set by the caller in Update.
    /// </summary>
    void inGameOver()//<輸贏結果才看 / >                                                     
    {
        GamePK.Type = GameType.CalsaTroNone;
        GamePK.CynoNixPKGameNowRound = 0;
        Message.Enter -= KeyOK;
        Game.LoadLevel(SceneMenu.GameOver);
    }

    /// <summary>
    /// Ends the match: the round counter goes to 0, these match types show the final total score
    /// scene, and all others go to the menu.
    /// </summary>
    public void inMenu()//<回menu / >                                                  
    {
        GamePK.CynoNixPKGameNowRound = 0;

        Message.Enter -= KeyOK;
        if (Game.Type == GameType.CalsaTroOther6to17 || Game.Type == GameType.CalsaTroOther4toX)//PK<匹配測試 / >                                                        
        {
            if (GameParams.GetInstance().IsSuperV && SuperVManager.GetInstance().HasMatch())
            {

            }
            GamePK.Type = GameType.CalsaTroNone;
            
            Game.LoadLevel(SceneMenu.FinalTotalScore);
        }
        else
        {
            GamePK.Type = GameType.CalsaTroNone;
            Game.LoadLevel(SceneMenu.Menu);
        }
    }
    #endregion

    //遊戲選則
    private void gameCodeCount()
    {
        // Picks the next leg's game from the round snapshot: a fixed schedule before the last leg,
        // count-up on the last, game over past it; an unchosen game is charged for, and the
        // previous code is restored when coins are short.
        Debug.Log("gameCodeCount");
        // Saved for restoring when the coin check fails.
        GamePK.CalsaTroPKenum gamePK_CalsaTroCode = GamePK.CalsaTroCode;
        if (cynoNixPKGameNowRound < cynoNixPKGameMaxRound)
        {
            //028遊戲圍四個玩家的
            if (Game.Type == GameType.CalsaTroOther4toX)//PK<匹配pk/ >                                                                 
            {
                // Schedule for rounds 1 to 6: 01, cricket, cricket, 01, 01, cricket; a round with
                // no case keeps the current code.
                switch (cynoNixPKGameNowRound)
                {
                    case 1:
                        GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.CalsaTro01101;
                        break;
                    case 2:
                        GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.CalsaTroCricket200;
                        break;
                    case 3:
                        GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.CalsaTroCricket200;
                        break;
                    case 4:
                        GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.CalsaTro01101;
                        break;
                    case 5:
                        GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.CalsaTro01101;
                        break;
                    case 6:
                        GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.CalsaTroCricket200;
                        break;
                    default:
                        break;
                }
            }
            else if (Game.Type == GameType.CalsaTroOther6to17)//PK<匹配pk/ >                                                                 
            {
                if (GamePK.MatchType == GameType.CalsaTroPKSuperV)
                {
                    // The SuperV schedule covers rounds 1 to 4; round 5 is the last of its 5 legs
                    // and gets count-up below.
                    switch (cynoNixPKGameNowRound)
                    {
                        case 1:
                            GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.CalsaTro01101;
                            break;
                        case 2:
                            GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.CalsaTroCricket200;
                            break;
                        case 3:
                            GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.CalsaTroCricket200;
                            break;
                        case 4:
                            GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.CalsaTro01101;
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // Other match types follow getOpenMatchGame's table for this round.
                    GamePK.CalsaTroCode = getOpenMatchGame(cynoNixPKGameNowRound);
                }
            }
        }
        else if (cynoNixPKGameNowRound == cynoNixPKGameMaxRound)
        {
            GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.CalsaTroCountUp;
        }
        else if (cynoNixPKGameNowRound > cynoNixPKGameMaxRound)
        {
            GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.CalsaTroPKGameOver;
        }

        // Only the three playable games are charged; game over and unchanged codes pass without a
        // check.
        if (GamePK.CalsaTroCode == GamePK.CalsaTroPKenum.CalsaTro01101 || GamePK.CalsaTroCode == GamePK.CalsaTroPKenum.CalsaTroCountUp || GamePK.CalsaTroCode == GamePK.CalsaTroPKenum.CalsaTroCricket200)
        {
            int money = CheckMoney(GamePK.CalsaTroCode);
            if (money > 0)
            {
                PopupSystem.DisplayHintMessage("Please insert " + money.ToString() + " coin(s) to continue");
                GamePK.CalsaTroCode = gamePK_CalsaTroCode;
                return;
            }
        }
    }

    #region PK 遊戲方式
    /// <summary>
    /// 換攻守功能區
    /// </summary>
    public void changePlayerPKattack()
    {
        // Swaps the sides, then refreshes names and winner marks so the score view matches the new
        // order.
        GamePK.changeTeam();
        _pelroNexPKScore.setPlayerName(0, 1);
        _pelroNexPKScore.playerWinner();
    }

    public void ChangePlayerIconAndText()
    {
        // Flips the flag and then swaps the sides, so each call toggles both.
        isClickChangeTeamAttack = !isClickChangeTeamAttack;
        changePlayerPKattack();
    }

    public void ChangeTeam()
    {
        // Swaps without touching the score view; Awake calls this before _pelroNexPKScore is
        // found, where changePlayerPKattack would hit a null field.
        GamePK.changeTeam();
    }

    /// <summary>
    /// 偵測選到哪個遊戲
    /// </summary>
    public GamePK.CalsaTroPKenum getOpenMatchGame(int round)
    {
        // Returns 01 unless a cricket rule matches: 707v7 is cricket on every round; 704v4 to
        // 706v6 are cricket on rounds 3, 4 and 6 when there are 7 legs, and on rounds 2 and 3
        // otherwise, e.g. 705v5 with 5 legs gives cricket on round 2 and 01 on round 4.
        Debug.Log("[open game] round:" + round.ToString() + ",match type:" + GamePK.MatchType.ToString() + "MaxRound " + GamePK.CynoNixPKGameMaxRound);
        GamePK.CalsaTroPKenum code = GamePK.CalsaTroPKenum.CalsaTro01101;
        if (GamePK.CynoNixPKGameMaxRound == 7)
        {
            if (GamePK.MatchType == GameType.CalsaTroPK707v7 ||
               ((GamePK.MatchType == GameType.CalsaTroPK704v4 || GamePK.MatchType == GameType.CalsaTroPK705v5 || GamePK.MatchType == GameType.CalsaTroPK706v6)
                && (round == 3 || round == 4 || round == 6)))
            {
                code = GamePK.CalsaTroPKenum.CalsaTroCricket200;
                return code;
            }
        }
        if (GamePK.CynoNixPKGameMaxRound != 7)
        {
            if (GamePK.MatchType == GameType.CalsaTroPK707v7 ||
                ((GamePK.MatchType == GameType.CalsaTroPK704v4 || GamePK.MatchType == GameType.CalsaTroPK705v5 || GamePK.MatchType == GameType.CalsaTroPK706v6)
                && (round > 1 && round < 4)))
            {
                code = GamePK.CalsaTroPKenum.CalsaTroCricket200;
                return code;
            }
        }
        return code;

    }
    #endregion

    /// <summary>
    /// Removes the handler so a destroyed instance no longer receives OK presses; a failure is
    /// logged instead of thrown.
    /// </summary>
    void OnDestroy()
    {
        try
        {
            Message.Enter -= KeyOK;
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
    }

    /// <summary>
    /// 在玩一次
    /// </summary>
    public static void OnRematch()
    {
        // Static, so it can be called without a scene instance; it resets the match statics and
        // reloads the PK scene, whose Awake then raises the round counter to 1.
        if(Game.Type == GameType.CalsaTroOther4toX)
        {
            #region get play number
            // Winner flags are re-created at the current leg count, with every entry 0.
            if (GamePK.CynoNixPKGameNowRound != 0)
                GamePK.CynoNixPKGameNowRound = 0;
                GamePK.CalsaTroWinnerFlag1 = new int[GamePK.CynoNixPKGameMaxRound];
                GamePK.CalsaTroWinnerFlag2 = new int[GamePK.CynoNixPKGameMaxRound];
            // The 01 type is restored from the stored variant, since inGameOver and inMenu reset
            // GamePK.Type.
            if (GamePK.Game01MaxScore == GamePK.Game01MaxScoreEnum.Game01Num1)
                GamePK.Type = GameType.CalsaTroJungle01;
            else if (GamePK.Game01MaxScore == GamePK.Game01MaxScoreEnum.Game01Num2)
                GamePK.Type = GameType.CalsaTroJungle01_301v1;
            else if (GamePK.Game01MaxScore == GamePK.Game01MaxScoreEnum.Game01Num3)
                GamePK.Type = GameType.CalsaTroJungle01_501v1;
            Game.Player = new PlayerObject[Game.MaxPlayer];
            GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.CynoNixPKPlayerSelect;
            #endregion
            // A slot uses the pool's member only when the pool has players and that slot has a
            // member id; otherwise it gets a default name and the photo "p" + (5 - i), so slot 0
            // loads "p5" and slot 1 "p4".
            for (int i = 0; i < Game.MaxPlayer; i ++)
            {
                if (PlayerInfoPool.playerAmount != 0 && PlayerInfoPool.GetInfo(i, "member_id") != string.Empty)
                {
                    Game.Player[i] = new PlayerObject(Game.MaxRound, PlayerType.Jungle, PlayerInfoPool.GetInfo(i, "nickname"));
                    Game.Player[i].id = PlayerInfoPool.GetInfo(i, "member_id");
                    PhotoObject.Init(PlayerInfoPool.GetInfo(i, "logo"), Game.Player[i].photoMaterial);
                }
                else
                {
                    Game.Player[i] = new PlayerObject(Game.MaxRound, PlayerType.Jungle, "Player " + (i + 1));
                    Game.Player[i].photoMaterial.mainTexture = (Texture)Resources.Load("p"+(5-i));
                }
            }
            Game.LoadLevel(SceneMenu.CalsaTroPK);
        }
        else if (Game.Type == GameType.CalsaTroOther6to17)
        {
            // SuperV rematch: 5 legs, first to 3 wins, 701 variant, 15 rounds, 2 players; each
            // player is built twice, once for Game and once for GamePK, so GamePK.Player must
            // already exist with at least 2 slots.
            if (GamePK.MatchType == GameType.CalsaTroPKSuperV)
            {
                Game.Type = GameType.CalsaTroOther6to17;
                GamePK.MatchType = GameType.CalsaTroPKSuperV;
                if (GamePK.CynoNixPKGameNowRound != 0)
                    GamePK.CynoNixPKGameNowRound = 0;
                GamePK.CynoNixPKGameMaxRound = 5;
                GamePK.winMax = 3;
                GamePK.CalsaTroWinnerFlag1 = new int[5];
                GamePK.CalsaTroWinnerFlag2 = new int[5];
                Game.MaxRound = 15;
                Game.MaxScore = 701;
                GamePK.Type = GameType.CalsaTroJungle01_501v1;
                GamePK.Game01MaxScore = GamePK.Game01MaxScoreEnum.Game01Num3;

                Game.MaxPlayer = 2;
                Game.MaxRound = 15;
                Game.Player = new PlayerObject[Game.MaxPlayer];
                GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.CynoNixPKPlayerSelect;
                for (int i = 0; i < Game.MaxPlayer; i++)
                {
                    if (PlayerInfoPool.playerAmount != 0 && PlayerInfoPool.GetInfo(i, "member_id") != string.Empty)
                    {
                        Game.Player[i] = new PlayerObject(Game.MaxRound, PlayerType.Jungle, PlayerInfoPool.GetInfo(i, "nickname"));
                        Game.Player[i].id = PlayerInfoPool.GetInfo(i, "member_id");
                        GamePK.Player[i] = new PlayerObject(Game.MaxRound, PlayerType.Jungle, PlayerInfoPool.GetInfo(i, "nickname"));
                        GamePK.Player[i].id = PlayerInfoPool.GetInfo(i, "member_id");
                        PhotoObject.Init(PlayerInfoPool.GetInfo(i, "logo"), Game.Player[i].photoMaterial);
                    }
                    else
                    {
                        Game.Player[i] = new PlayerObject(Game.MaxRound, PlayerType.Jungle, "Player " + (i + 1));
                        GamePK.Player[i] = new PlayerObject(Game.MaxRound, PlayerType.Jungle, "Player " + (i + 1));
                        Game.Player[i].photoMaterial.mainTexture = (Texture2D)Resources.Load("p" + (5 - i));
                        GamePK.Player[i].photoMaterial.mainTexture = (Texture2D)Resources.Load("p" + (5 - i));
                    }
                }
                // -1 marks legs with no result yet.
                for (int i = 0; i < GamePK.CynoNixPKGameMaxRound; i++)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        GamePK.CalsaTroWinnerFlag1[i] = -1;
                        GamePK.CalsaTroWinnerFlag2[i] = -1;
                    }
                }
                Game.LoadLevel(SceneMenu.CalsaTroPK);
            }
            else
            {
                // Open matches restart with the same team mode, leg count and match type.
                startOpenMatch(Game.IsTeam, GamePK.CynoNixPKGameMaxRound, (int)GamePK.MatchType);
            }
        }
    }

    /// <summary>
    /// Starts a fresh SuperV match with the same settings as the SuperV rematch: 5 legs, winMax 3,
    /// 701, 15 rounds, 2 players, then loads the PK scene.
    /// </summary>
    public void startSuperVgames()
    {
        #region get play number
        Game.Type = GameType.CalsaTroOther6to17;
        GamePK.MatchType = GameType.CalsaTroPKSuperV;
        if (GamePK.CynoNixPKGameNowRound != 0)
            GamePK.CynoNixPKGameNowRound = 0;
        GamePK.CynoNixPKGameMaxRound = 5;
        GamePK.winMax = 3;
        GamePK.CalsaTroWinnerFlag1 = new int[5];
        GamePK.CalsaTroWinnerFlag2 = new int[5];
        Game.MaxRound = 15;
        Game.MaxScore = 701;
        GamePK.Type = GameType.CalsaTroJungle01_501v1;
        GamePK.Game01MaxScore = GamePK.Game01MaxScoreEnum.Game01Num3;
        
        Game.MaxPlayer = 2;
        Game.MaxRound = 15;
        Game.Player = new PlayerObject[Game.MaxPlayer];
        GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.CynoNixPKPlayerSelect;
        // GamePK.Player is written by index, so it must already exist with at least two slots.
        for (int i = 0; i < Game.MaxPlayer; i++)
        {
            if (PlayerInfoPool.playerAmount != 0 && PlayerInfoPool.GetInfo(i, "member_id") != string.Empty)
            {
                Game.Player[i] = new PlayerObject(Game.MaxRound, PlayerType.Jungle, PlayerInfoPool.GetInfo(i, "nickname"));
                Game.Player[i].id = PlayerInfoPool.GetInfo(i, "member_id");
                GamePK.Player[i] = new PlayerObject(Game.MaxRound, PlayerType.Jungle, PlayerInfoPool.GetInfo(i, "nickname"));
                GamePK.Player[i].id = PlayerInfoPool.GetInfo(i, "member_id");
                PhotoObject.Init(PlayerInfoPool.GetInfo(i, "logo"), Game.Player[i].photoMaterial);
            }
            else
            {
                Game.Player[i] = new PlayerObject(Game.MaxRound, PlayerType.Jungle, "Player " + (i + 1));
                GamePK.Player[i] = new PlayerObject(Game.MaxRound, PlayerType.Jungle, "Player " + (i + 1));
                Game.Player[i].photoMaterial.mainTexture = (Texture2D)Resources.Load("p" + (5 - i));
                GamePK.Player[i].photoMaterial.mainTexture = (Texture2D)Resources.Load("p" + (5 - i));
            }
        }
        // Every leg starts as -1, no result.
        for (int i = 0; i < GamePK.CynoNixPKGameMaxRound; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                GamePK.CalsaTroWinnerFlag1[i] = -1;
                GamePK.CalsaTroWinnerFlag2[i] = -1;
            }
        }
        #endregion

        Game.LoadLevel(SceneMenu.CalsaTroPK);
    }

    /// <summary>
    /// Starts an open match: round is the leg count and game the match type as an int; winMax is 2
    /// for 3 legs and 3 for 5 legs, other leg counts keep the previous winMax.
    /// </summary>
    public static void startOpenMatch(bool isteam, int round, int game)
    {
        #region get play number
        Game.Type = GameType.CalsaTroOther6to17;
        if (GamePK.CynoNixPKGameNowRound != 0)
            GamePK.CynoNixPKGameNowRound = 0;
        GamePK.CynoNixPKGameMaxRound = round;
        if (round == 3)
            GamePK.winMax = 2;
        else if (round == 5)
            GamePK.winMax = 3;
        Debug.Log("[1winmax:]"+ GamePK.winMax.ToString());
        GamePK.CalsaTroWinnerFlag1 = new int[round];
        GamePK.CalsaTroWinnerFlag2 = new int[round];
        // The match type picks the 01 variant: 702 or 704 is 301, 703 or 705 is 501, 706 or 707 is
        // 701; any other value leaves the stored variant.
        if (game == 702 || game == 704)
        {
            Game.MaxRound = 10;
            Game.MaxScore = 301;
            GamePK.Game01MaxScore = GamePK.Game01MaxScoreEnum.Game01Num1;
        }
        else if (game == 703 || game == 705)
        {
            Game.MaxRound = 15;
            Game.MaxScore = 501;
            GamePK.Game01MaxScore = GamePK.Game01MaxScoreEnum.Game01Num2;
        }
        else if (game == 706 || game == 707)
        {
            Game.MaxRound = 15;
            Game.MaxScore = 701;
            GamePK.Game01MaxScore = GamePK.Game01MaxScoreEnum.Game01Num3;
        }
        // Sets 15 for every variant, overriding the limit chosen above, e.g. 702 ends with
        // MaxRound 15 and MaxScore 301.
        Game.MaxRound = 15;
        GamePK.MatchType = (GameType)game;
        // Team play uses 4 players, singles 2.
        if (isteam)
        { Game.MaxPlayer = 4; }
        else
        { Game.MaxPlayer = 2; }
        Game.Player = new PlayerObject[Game.MaxPlayer];
        GamePK.CalsaTroCode = GamePK.CalsaTroPKenum.CynoNixPKPlayerSelect;
        // Same rule as the rematch: pool members where a member id exists, default names and
        // photos otherwise, written into both player arrays.
        for (int i = 0; i < Game.MaxPlayer; i ++)
        {
            if (PlayerInfoPool.playerAmount != 0 && PlayerInfoPool.GetInfo(i, "member_id") != string.Empty)
            {
                Game.Player[i] = new PlayerObject(Game.MaxRound, PlayerType.Jungle, PlayerInfoPool.GetInfo(i, "nickname"));
                Game.Player[i].id = PlayerInfoPool.GetInfo(i, "member_id");
                GamePK.Player[i] = new PlayerObject(Game.MaxRound, PlayerType.Jungle, PlayerInfoPool.GetInfo(i, "nickname"));
                GamePK.Player[i].id = PlayerInfoPool.GetInfo(i, "member_id");
                PhotoObject.Init(PlayerInfoPool.GetInfo(i, "logo"), Game.Player[i].photoMaterial);
            }
            else
            {
                Game.Player[i] = new PlayerObject(Game.MaxRound, PlayerType.Jungle, "Player " + (i + 1));
                GamePK.Player[i] = new PlayerObject(Game.MaxRound, PlayerType.Jungle, "Player " + (i + 1));
                Game.Player[i].photoMaterial.mainTexture = (Texture2D)Resources.Load("p" + (5 - i));
                GamePK.Player[i].photoMaterial.mainTexture = (Texture2D)Resources.Load("p" + (5 - i));
            }
        }
        for (int i = 0; i < GamePK.CynoNixPKGameMaxRound; i++)
        {
            for (int j = 0; j < 2; j++)
            {
                GamePK.CalsaTroWinnerFlag1[i] = -1;
                GamePK.CalsaTroWinnerFlag2[i] = -1;
            }
        }
        #endregion  

        Game.LoadLevel(SceneMenu.CalsaTroPK);
    }

    public void onBtnBackLast()
    {
        _PelroNexPKView.onBtnBackLast();
    }

	#region 離開功能
    /// <summary>
    /// Counts exit presses: the first shows a prompt, a second before it is reset calls exit;
    /// Start, exitCancel, ExitWait and the cancel keys in Update lower or clear it.
    /// </summary>
    int m_exitcounter = 0;
    public void onBtnExit()
    {
        // From the yes/no popup, Yes calls this method again, which raises the count to 2 and
        // exits.
        m_exitcounter++;
        if (m_exitcounter > 1)
        {
            exit();
        }
        else
        {
            Game.PlayAudio(AudioName.System_Cancel);
            PopupSystem.DisplayYesNoMessage(I2.Loc.ScriptLocalization.Get("ExitGame_TxtExit"), onBtnExit, exitCancel);
        }
    }

    public void onKeyLeft()
    {
        // First press shows a hint and starts the 3 second window; a second press inside it exits,
        // e.g. presses at 0 s and 2 s exit, while a press at 4 s starts over.
        m_exitcounter++;
        if (m_exitcounter > 1)
        {
            exit();
        }
        else
        {
            Game.PlayAudio(AudioName.System_Cancel);
            PopupSystem.DisplayHintMessage(I2.Loc.ScriptLocalization.Get("ExitGame_TxtTips", false), null);
            StartCoroutine(ExitWait());
        }
    }

    /// <summary>
    /// Called by the popup's No; clears the count so the next press prompts again.
    /// </summary>
    private void exitCancel()
    {
        m_exitcounter = 0;
        PopupSystem.ClearPopup();
    }

    /// <summary>
    /// After 3 seconds one pending press is dropped, and the hint is cleared when none remain.
    /// </summary>
    private System.Collections.IEnumerator ExitWait()
    {
        yield return new WaitForSeconds(3);
        if (m_exitcounter > 0)
            m_exitcounter--;
        if (m_exitcounter < 1)
            PopupSystem.ClearPopup();
    }

    /// <summary>
    /// Online games are ended and return to the online scene; offline ones go to the menu.
    /// </summary>
    public void exit()
    {
        if (Online.IsOnlineGame)
        {
            Online.State = OnlineState.ZeroPlayer;
            Online.GameOver();		//手動離開game
            Game.LoadLevel(SceneMenu.Online);
        }
        else
        {
            Game.LoadLevel(SceneMenu.Menu);
        }
    }
    #endregion

    /// <summary>
    /// Writes the leg that has just finished to the SuperV match record. Leg results are indexed by
    /// cynoNixPKGameNowRound - 2, so this relies on the round counter already having moved one past
    /// the finished leg; the win-count guard skips it before any leg has a winner.
    /// </summary>
    private void SaveSuperVRes()
    {
        bool over = false;
        // Nothing is written until at least one leg has a winner.
        if (GamePK.getTeamWinCount2() + GamePK.getTeamWinCount1() > 0)
        {
            // The record is marked over once either side reaches winMax.
            if (GamePK.getTeamWinCount1() == GamePK.winMax || GamePK.getTeamWinCount2() == GamePK.winMax)
            {
                over = true;
            }

            int t1, t2;
            //逞示判斷
            int hf = 0;
            // When sides are exchanged, the win counts are swapped back and hf is flipped, so both
            // follow the record's sides: hf is the side that won the leg, 1 or 2. For example,
            // exchanged with team 1 winning gives hf 2.
            if (GamePK.IsChanged)
            {
                t1 = GamePK.getTeamWinCount2();
                t2 = GamePK.getTeamWinCount1();
                if (GamePK.CalsaTroWinnerFlag1[cynoNixPKGameNowRound - 2] == 1)
                {
                    hf = 2;
                }
                else
                {
                    hf = 1;
                }
            }
            else
            {
                t1 = GamePK.getTeamWinCount1();
                t2 = GamePK.getTeamWinCount2();
                if (GamePK.CalsaTroWinnerFlag1[cynoNixPKGameNowRound - 2] == 1)
                {
                    hf = 1;
                }
                else
                {
                    hf = 2;
                }
            }

            string[] roundResArray;
            // Team mode writes four scores, one side's pair first: indices 0 and 2 then 1 and 3,
            // or 1 and 3 first when exchanged; singles write two.
            if (SuperVManager.GetInstance().GetMatch().IsTeam)
            {
                if (GamePK.IsChanged)
                {
                    roundResArray = new string[] { Game.Player[1].playerRoundScore[cynoNixPKGameNowRound - 2],
                    Game.Player[3].playerRoundScore[cynoNixPKGameNowRound - 2],
                    Game.Player[0].playerRoundScore[cynoNixPKGameNowRound - 2],
                    Game.Player[2].playerRoundScore[cynoNixPKGameNowRound - 2]};
                }
                else
                {
                    roundResArray = new string[] { Game.Player[0].playerRoundScore[cynoNixPKGameNowRound - 2],
                    Game.Player[2].playerRoundScore[cynoNixPKGameNowRound - 2],
                    Game.Player[1].playerRoundScore[cynoNixPKGameNowRound - 2],
                    Game.Player[3].playerRoundScore[cynoNixPKGameNowRound - 2]};
                }
            }
            else
            {
                if (GamePK.IsChanged)
                {
                    roundResArray = new string[] { Game.Player[1].playerRoundScore[cynoNixPKGameNowRound - 2],
                    Game.Player[0].playerRoundScore[cynoNixPKGameNowRound - 2]};
                }
                else
                {
                    roundResArray = new string[] { Game.Player[0].playerRoundScore[cynoNixPKGameNowRound - 2],
                    Game.Player[1].playerRoundScore[cynoNixPKGameNowRound - 2]};
                }
            }
            
            // The leg number written is cynoNixPKGameNowRound - 1, one-based. For example, after
            // leg 2 finishes the counter reads 3, scores come from index 1, and leg 2 is recorded.
            SuperVManager.GetInstance().WriteMatchRes(t1,t2,
                cynoNixPKGameNowRound - 1, hf, GamePK.IsChanged, roundResArray, over);
        }
    }

    /// <summary>
    /// Returns how many more coins are needed before the leg can start, or 0 when play is free, the
    /// machine is not in business mode, or the code has no game id.
    /// </summary>
    private int CheckMoney(GamePK.CalsaTroPKenum code)
    {
        if (AllYouCanPlayManger.AllYouCanPlay_Mod)
        {
            return 0;
        }

        if (!Game.isBusiness)
        {
            return 0;
        }
        int shakey = 0;
        int money = Money.Get();
        int price = 0;
        int sparKey = 0;
        int gameId = -1;
        // Maps the leg to a price-table id: 01 uses 201 to 203 by variant, count-up 101 and
        // cricket 301; an unmatched code keeps -1 and costs nothing.
        if (code == GamePK.CalsaTroPKenum.CalsaTro01101)
        {
            switch (GamePK.Game01MaxScore)
            {
                case GamePK.Game01MaxScoreEnum.Game01Num1:
                    gameId = 201;
                    break;
                case GamePK.Game01MaxScoreEnum.Game01Num2:
                    gameId = 202;
                    break;
                case GamePK.Game01MaxScoreEnum.Game01Num3:
                    gameId = 203;
                    break;
                default:
                    break;
            }
        }
        else if (code == GamePK.CalsaTroPKenum.CalsaTroCountUp)
        {
            gameId = 101;
        }
        else if (code == GamePK.CalsaTroPKenum.CalsaTroCricket200)
        {
            gameId = 301;
        }

        if (gameId != -1)
        {
            // From the price table, entry 1 is the price compared with player balances and entry 2
            // the amount charged per paying player.
            price = PriceForm.getMonry_int(gameId)[1];
            sparKey = PriceForm.getMonry_int(gameId)[2];
            int playNumCost = 0;
            int playNum = Game.MaxPlayer;
            //team
            if (Game.IsTeam)
            {
                // In team mode only the first two players are charged.
                playNum = 2;
            }

            for (int i = 0; i < playNum; i++)
            {
                // A player with a sparring card and remaining sparring uses does not add to the
                // cost.
                if (Game.Player[i].card.isSparringCard && Game.Player[i].card.sparringTimes > 0)
                {
                    continue;
                }
                // A player with a token longer than 9 characters does not add to the cost when gft
                // is at least the price or vch exceeds it, provided the price is not -1.
                if (Game.Player[i].token.Length > 9 && ((Game.Player[i].gft >= price || Game.Player[i].vch > price) && price != -1))
                {
                    continue;
                }
                playNumCost += sparKey;
            }
            //give player not enough money hitn
            if (playNumCost > money)
            {
                shakey = playNumCost - money;
            }
            else
            {
                shakey = 0;
            }
        }

        return shakey;
    }
}
