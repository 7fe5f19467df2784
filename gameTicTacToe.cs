/*
 * Runs a two-player darts game of tic-tac-toe. Each of nine board positions is bound to a dart
 * segment. Hits add marks per player up to four, and a player who closes three positions in a row
 * wins; otherwise the higher score wins. gameInit picks the segments and sets up the viewer.
 * processData applies each dart to the mark array and the scores, then pushes a snapshot onto a
 * history stack that returnDartProcess and passreturn pop to undo. ShowDartLed turns the marks
 * into per-position ownership, drives the board lights through ledctrl and caches ownership in
 * m_ledzonestu, which the robot's target choice reads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class gameTicTacToe : gameSystem
{
    /// <summary>
    /// Board size; m_zonestatus holds two blocks of this size, player 0 at indices 0-8 and player 1
    /// at 9-17.
    /// </summary>
    private const int ZONENUM   = 9;

    /// <summary>
    /// Segment number bound to each board position, laid out row by row as in winLine; values are
    /// distinct, drawn from 1-20 plus 25.
    /// </summary>
    private int[] m_availablezone; // Public

    /// <summary>
    /// Marks per position per player, capped at 4; a value of 4 means that player has closed the
    /// position.
    /// </summary>
    [SerializeField]
    private int[] m_zonestatus;     // Save
    /// <summary>
    /// Owner of each position as of the last ShowDartLed pass: 0 none, 1 player 0, 2 player 1.
    /// </summary>
    [SerializeField]
    private int[] m_ledzonestu;     // Save
    private int[] m_playerscore;      // Save

    /// <summary>
    /// Fixed segment order used online, replacing the local random draw.
    /// </summary>
    private int[] onlineavailablezone = new int[9] {20,6,15,7,18,4,19,1,12};

    /// <summary>
    /// Handle of the LED coroutine; ShowDartLed sets it back to null when it finishes.
    /// </summary>
    IEnumerator showLedCortinue;    // Save
    /// <summary>
    /// Snapshots pushed by DataSave: an int array of the 18 mark counts followed by the two scores.
    /// </summary>
    Stack m_historystack;

    /// <summary>
    /// The eight lines as board indices, in the same order as the checks in GameOverJudge,
    /// getGameOverLine and GetWinLine, so a line index from GetWinLine selects the matching entry
    /// here.
    /// </summary>
    private string[] winLine = new string[8] {"0,1,2","3,4,5","6,7,8","0,3,6",
                                               "1,4,7","2,5,8","0,4,8","2,4,6"};


    /// <summary>
    /// Allocates fresh state, picks the nine segments, pushes them to the viewer, clears the
    /// history and starts the LED and player-icon coroutines.
    /// </summary>
    protected override void gameInit()
    {
        m_availablezone = new int[ZONENUM];
        m_zonestatus    = new int[ZONENUM*2];
        m_ledzonestu    = new int[ZONENUM];
        m_playerscore   = new int[2];

        for (int i=0; i<ZONENUM; ++i)
        {
            if (Online.IsOnlineGame)
            {
                 m_availablezone[i] = onlineavailablezone[i];
            }
            else
            {
                // Rejection sampling: a drawn value already used at an earlier index is drawn
                // again, so the nine entries end up distinct.
                int j, repeated;
                do
                {
                    repeated = 0;
                    // The integer overload of Random.Range excludes its upper bound, so this
                    // yields 1 to 21.
                    int temp = Random.Range(1, 22);
                    for (j = 0; j < i; j++)
                        if (m_availablezone[j] == temp)
                        {
                            repeated = 1;
                            break;
                        }

                    if (repeated == 0) m_availablezone[i] = temp;

                } while (repeated == 1);
            }

        }

        // The value 21 is rewritten to 25, the value ShowDartLed (above 20) and GetRobotHitTarget
        // treat as the bull.
        for (int i=0; i<ZONENUM; ++i)
        {
            if (m_availablezone[i] == 21)
                m_availablezone[i] = 25;
        }

        string roundzones = "[random zones]: ";
        for (int i=0; i<ZONENUM; ++i){
            roundzones += m_availablezone[i].ToString();
            roundzones += " ";
        }
        Debug.Log (roundzones);

        for (int i = 0; i < ZONENUM; ++i) {
            ((ViewerTictac)viewerScript).setRoundNumber (i, m_availablezone [i].ToString ());
        }
        RefreshPlayerScore();

        ReFreshZoneStu ();
        
        ((ViewerTictac)viewerScript).setPlayerName(Players[0].name, Players[1].name);

        HistoryDataInit();
        this.showLedCortinue = ShowDartLed (true);

        if(this.showLedCortinue != null)
            StopCoroutine (this.showLedCortinue);
        StartCoroutine (this.showLedCortinue);     // Show dart led info.

        StartCoroutine(setPlayerIcons());
    }

    /// <summary>
    /// Builds each player's icon sprite from the photo material's texture; if any step throws, it
    /// waits one second and starts a new copy of itself, repeating until both icons are set.
    /// </summary>
    IEnumerator setPlayerIcons()
    {
        // C# forbids yield return inside a try block that has a catch, so the exception is kept
        // and the wait happens after the block.
        System.Exception error = null;

        try
        {
            ((ViewerTictac)viewerScript).setPlayerIcon(0, Sprite.Create(Players[0].photoMaterial.mainTexture as Texture2D, new Rect(0.0f, 0.0f, Players[0].photoMaterial.mainTexture.width, Players[0].photoMaterial.mainTexture.height), new Vector2(0.5f, 0.5f)));
            ((ViewerTictac)viewerScript).setPlayerIcon(1, Sprite.Create(Players[1].photoMaterial.mainTexture as Texture2D, new Rect(0.0f, 0.0f, Players[1].photoMaterial.mainTexture.width, Players[1].photoMaterial.mainTexture.height), new Vector2(0.5f, 0.5f)));
        }
        catch (System.Exception e)
        {
            error = e;
        }

        if(error != null)
        {
            yield return new WaitForSeconds(1);
            StartCoroutine(setPlayerIcons());
        }
    }

    protected override void frameUpdate()
    {

    }

    /// <summary>
    /// The winner is the player with a closed line, player 0 checked first; otherwise the higher
    /// score, with a tie going to player 0.
    /// </summary>
    protected override void gameOver()
    {
        Game.Player = Players;
        // rank[k] is the index of the player placed at position k.
        int[] rank = new int[2] {0, 1};
        int winner = 0;
        if (GameOverJudge(0))
        {
            winner = 1;      //winner is P1
        }
        else if (GameOverJudge(1))
        {
            winner = 2;      //winner is P2
        }
        if (winner == 0)
        {
            winner = 1;
            if (m_playerscore[0] < m_playerscore[1]) winner = 2;
        }
        if (winner == 1)
        {
            rank[0] = 0;
            rank[1] = 1;
        }
        else if (winner == 2)
        {
            rank[0] = 1;
            rank[1] = 0;
        }

        for (int i=0; i<Game.MaxPlayer; ++i)
        {
            Game.Player[i].gameOverString.Add("Score:"+m_playerscore[i]);
            Game.Player[i].gameOverString.Add(string.Empty);
            Game.Player[i].gameOverString.Add(string.Empty);
            // Turns rank into each player's placing, e.g. winner 2 gives rank {1,0}, so player 1
            // gets rank 0 and player 0 gets rank 1.
            Game.Player[rank[i]].rank = i;      //winner id = 0, order by score.
        }

        Game.PlayerWinnerId = rank[0];
        Game.LoadLevel(SceneMenu.GameOver);
        // The history is emptied after the game-over scene is requested.
        HistoryDataClean();
    }

    
    /// <summary>
    /// message[0] is the segment hit, compared with m_availablezone, and message[1] is the number
    /// of marks it adds.
    /// </summary>
    protected override void processData(int data, int[] message)
    {
        base.processData(data, message);
        bool isSingleDefault = false;
        // A miss still pushes a snapshot, so processData pushes exactly one per dart and a later
        // DataLoad pops back in step.
        if (message[1] == -1) { DataSave(); return; }   //Not on zone or on the black zone
        // A double bull adds one mark and scores once the segment value.
        if (message[1] == 4) message[1] = 1;    //Double Bull's eye

        int availableZoneNum = -1;
        for (int i = 0; i < ZONENUM; i++)
            if (message[0] == m_availablezone[i]) { availableZoneNum = i; break; }

        if (availableZoneNum > -1)
        {
            // Marks and points only count while the opponent has not closed this position;
            // otherwise the dart is recorded with zeros.
            if ((currentPlayer == 0 && m_zonestatus[availableZoneNum + 9] < 4) ||
                (currentPlayer == 1 && m_zonestatus[availableZoneNum] < 4))
            {
                int addScore = 0;
                int thisPlayer = currentPlayer;
                if (m_zonestatus[availableZoneNum + thisPlayer * 9] < 4)
                {
                    // Add status to target zone.
                    m_zonestatus[availableZoneNum + thisPlayer * 9] += message[1];
                    // Marks beyond 4 score as overflow: 3 marks plus a triple 20 gives 6, so 2
                    // times 20 = 40 points and the count is clamped to 4.
                    if (m_zonestatus[availableZoneNum + thisPlayer * 9] >= 4)
                    {
                        int scoreRatio = m_zonestatus[availableZoneNum + thisPlayer * 9] - 4;
                        m_zonestatus[availableZoneNum + thisPlayer * 9] = 4;
                        if (EffectObject.IsPlaying) EffectObject.Stop(); //stop effect.
                        BustMovie.instance.effPlay(null);
                        isSingleDefault = true;
                        addScore = message[0] * scoreRatio;
                    }
                    // Refreshing here also reruns ShowDartLed, which updates m_ledzonestu for the
                    // robot and the lights.
                    ReFreshZoneStu();

                    if (GameOverJudge(currentPlayer))
                    {
                        gameOverFlag = true;
                        gameOverCoroutine = StartCoroutine(gameOverStarter());
                    }
                }
                else
                {
                    // The player has already closed this position and the opponent has not, so the
                    // full hit scores, e.g. double 18 gives 36.
                    addScore = message[0] * message[1];
                }


                m_playerscore[thisPlayer] += addScore;
                Players[currentPlayer].setData (currentRound, currentDart, data);
                RefreshPlayerScore();
            }
            else
            {
                // The zone is not open, will not get score.
                Players[currentPlayer].setData (currentRound, currentDart, data, 0, 0, 0, 0);
            }
        }
        else
        {
            // The zone is not open, will not get score.
            Players[currentPlayer].setData (currentRound, currentDart, data, 0, 0, 0, 0);
        }

        //Temporary.(Player effect and led info.)
        if (!isSingleDefault)
        {

            // When the closing effect did not play, a stored value of 25 plays the Fever sound if
            // the bull is a board position and the Bull sound if not; any other hit plays the
            // player effect for the round.
            if (Players[currentPlayer].getData(currentRound)[currentDart][3] == 25)
            {
                if (availableZoneNum > -1)
                    Game.PlayAudio(AudioName.Fever);
                else
                    Game.PlayAudio(AudioName.Bull);
            }
            else
            {
                EffectObject.Play (currentPlayer, Players[currentPlayer].getData (currentRound));
            }

        }

        DataSave();

        CheckToSetTipFrame();
    }


    public int getCurrentPlayer(){

        return (int)currentPlayer;

    }

    /// <summary>
    /// Mark counts never exceed 4, so a line sum above 11 means all three positions are 4; 4+4+3 =
    /// 11 does not end the game.
    /// </summary>
    bool GameOverJudge(int cplayer)
    {
        bool gameover = false;
        
        if (cplayer == 0)
        {
            if (m_zonestatus[0] + m_zonestatus[1] + m_zonestatus[2] > 11 ||
                m_zonestatus[3] + m_zonestatus[4] + m_zonestatus[5] > 11 ||
                m_zonestatus[6] + m_zonestatus[7] + m_zonestatus[8] > 11 ||
                m_zonestatus[0] + m_zonestatus[3] + m_zonestatus[6] > 11 ||
                m_zonestatus[1] + m_zonestatus[4] + m_zonestatus[7] > 11 ||
                m_zonestatus[2] + m_zonestatus[5] + m_zonestatus[8] > 11 ||
                m_zonestatus[0] + m_zonestatus[4] + m_zonestatus[8] > 11 ||
                m_zonestatus[2] + m_zonestatus[4] + m_zonestatus[6] > 11)
            {
                gameover = true;
            }
        }
        else
        {
            if (m_zonestatus[ 9] + m_zonestatus[10] + m_zonestatus[11] > 11 ||
                m_zonestatus[12] + m_zonestatus[13] + m_zonestatus[14] > 11 ||
                m_zonestatus[15] + m_zonestatus[16] + m_zonestatus[17] > 11 ||
                m_zonestatus[ 9] + m_zonestatus[12] + m_zonestatus[15] > 11 ||
                m_zonestatus[10] + m_zonestatus[13] + m_zonestatus[16] > 11 ||
                m_zonestatus[11] + m_zonestatus[14] + m_zonestatus[17] > 11 ||
                m_zonestatus[ 9] + m_zonestatus[13] + m_zonestatus[17] > 11 ||
                m_zonestatus[11] + m_zonestatus[13] + m_zonestatus[15] > 11)
            {
                gameover = true;
            }
        }

        return gameover;
    }

    /// <summary>
    /// Returns the 1-based index in winLine order of the first closed line of either player, or 0
    /// when none; GameOverWinnerEffect subtracts one.
    /// </summary>
    int getGameOverLine()
    {
        int pwinnerIndex = 0;
        if (m_zonestatus[0] + m_zonestatus[1] + m_zonestatus[2] > 11 ||
            m_zonestatus[9] + m_zonestatus[10] + m_zonestatus[11] > 11)
        {
            pwinnerIndex = 1;
        }
        else if (m_zonestatus[3] + m_zonestatus[4] + m_zonestatus[5] > 11 ||
            m_zonestatus[12] + m_zonestatus[13] + m_zonestatus[14] > 11)
        {
            pwinnerIndex = 2;
        }
        else if (m_zonestatus[6] + m_zonestatus[7] + m_zonestatus[8] > 11 ||
            m_zonestatus[15] + m_zonestatus[16] + m_zonestatus[17] > 11)
        {
            pwinnerIndex = 3;

        }
        else if (m_zonestatus[0] + m_zonestatus[3] + m_zonestatus[6] > 11 ||
            m_zonestatus[9] + m_zonestatus[12] + m_zonestatus[15] > 11)
        {
            pwinnerIndex = 4;
        }
        else if (m_zonestatus[1] + m_zonestatus[4] + m_zonestatus[7] > 11 ||
            m_zonestatus[10] + m_zonestatus[13] + m_zonestatus[16] > 11)
        {
            pwinnerIndex = 5;

        }
        else if (m_zonestatus[2] + m_zonestatus[5] + m_zonestatus[8] > 11 ||
            m_zonestatus[11] + m_zonestatus[14] + m_zonestatus[17] > 11)
        {
            pwinnerIndex = 6;
        }
        else if (m_zonestatus[0] + m_zonestatus[4] + m_zonestatus[8] > 11 ||
            m_zonestatus[9] + m_zonestatus[13] + m_zonestatus[17] > 11)
        {
            pwinnerIndex = 7;

        }
        else if (m_zonestatus[2] + m_zonestatus[4] + m_zonestatus[6] > 11 ||
            m_zonestatus[11] + m_zonestatus[13] + m_zonestatus[15] > 11)
        {
            pwinnerIndex = 8;
        }
        return pwinnerIndex;
    }

    void RefreshPlayerScore()
    {
        ((ViewerTictac)viewerScript).setPlayerScore(0, m_playerscore[0].ToString());
        ((ViewerTictac)viewerScript).setPlayerScore(1, m_playerscore[1].ToString());
    }
    
    /// <summary>
    /// Pushes both players' mark counts for each position to the viewer, then reruns the LED pass.
    /// </summary>
    void ReFreshZoneStu()
    {
        for (int i = 0; i < ZONENUM; ++i) {
            ((ViewerTictac)viewerScript).setZoneStu (i, m_zonestatus [i], m_zonestatus [i + 9]);
        }

        this.showLedCortinue = ShowDartLed ();
        
        if(this.showLedCortinue != null)
            StopCoroutine (this.showLedCortinue);
        
        StartCoroutine (this.showLedCortinue);     // Show dart led info.
    }

    /// <summary>
    /// Undo path: DataLoad restores the previous snapshot, then the viewer is redrawn and any win
    /// line or end effect is closed, since the restored state may have no winner.
    /// </summary>
    protected override void returnDartProcess(bool isplayerroundchange)
    {
        DataLoad();
        ReFreshZoneStu();
        if (isplayerroundchange) ((ViewerTictac)viewerScript).setplayer((int)currentPlayer);
        RefreshPlayerScore();
        CheckToSetTipFrame();
        ((ViewerTictac)viewerScript).closeLine ();
        ((ViewerTictac)viewerScript).StopEndEffect ();
    }


    /// <summary>
    /// Derives each position's owner from the marks, sends light commands per position, and stores
    /// the result in m_ledzonestu.
    /// </summary>
    IEnumerator ShowDartLed(bool refresh = false)
    {
        Debug.LogError ("Call");
        // The argument is overwritten, so every call sends the full refresh command and a command
        // for every position, whatever m_ledzonestu held.
        refresh = true;
        int[] currentstus = new int[ZONENUM];


        // If both players closed a position, player 1's value wins, because indices 9-17 are
        // visited later.
        for (int i = 0; i < ZONENUM * 2; ++i) {
            if(m_zonestatus[i] > 3)
            {
                if(i < 9)
                {
                    currentstus[i] = 1;
                }
                else
                {
                    currentstus[i - 9] = 2;
                }
            }  
        }

        // Waits one frame before sending any light command.
        yield return null;

        if (refresh) {
            ledctrl.sendcmd (0x24, 0x16, 0x5, 121);
        }

        // A colour command is sent only when the colour differs from the previous position's, so
        // consecutive positions with the same owner share one.
        int lastcolor = -1;
        for (int i = 0; i < ZONENUM; ++i){
            if (refresh || currentstus [i] != m_ledzonestu [i]){

                if(lastcolor != currentstus [i])
                {
                    switch (currentstus [i])
                    {
                        case 1:
                            ledctrl.sendcmd (37, 69, 4, 4);
                            break;
                        case 2:
                            ledctrl.sendcmd (37, 69, 5, 5);
                            break;
                        default:
                            ledctrl.sendcmd (37, 69, 6, 6);
                            break;
                    }
                    lastcolor =currentstus [i];
                }

                // Values above 20 (the bull, 25) use their own argument; numbered segments are
                // mapped through ledctrl.zoneconvert.
                if (m_availablezone [i] > 20) {
                    ledctrl.sendcmd (0x24, 21, 0x5, 80);
                } else {
                    ledctrl.sendcmd (0x24, 21, 0x5, 100 + ledctrl.zoneconvert (m_availablezone [i]));
                }
                 
            }
            // The cache is updated for every position, including any not sent.
            m_ledzonestu [i] = currentstus [i];
        }

        // After the loop the colour is switched to the current player's if the last colour sent
        // differs.
        if(lastcolor != (int)currentPlayer + 1 && lastcolor > -1)
        {       
            switch ((int)currentPlayer)
            {
                case 0:
                    ledctrl.sendcmd (37, 69, 4, 4);
                    break;
                case 1:
                    ledctrl.sendcmd (37, 69, 5, 5);
                    break;
                default:
                    break;
            }

        }

        showLedCortinue = null;
    }

    /// <summary>
    /// Steps the dart counter back and restores the previous snapshot.
    /// </summary>
    protected override void passreturn()
    {
        currentDart--;
        DataLoad ();
    }

    /// <summary>
    /// The counter stops at 3; a snapshot is pushed even then, so the next undo has one to pop.
    /// </summary>
    protected override void passdart()
    {
        if (currentDart < 3) viewerScript.dartsCount = ++currentDart;
        DataSave ();
    }

    /// <summary>
    /// A new array is built per call, so later changes to the live arrays never alter stored
    /// snapshots.
    /// </summary>
    void DataSave()
    {
        int[] savedata = new int[ZONENUM*2 + 2];
        int i = 0;
        for (i = 0; i < ZONENUM*2; i++) {

            savedata [i] = m_zonestatus[i];
        }
        savedata [ZONENUM*2 + 0] = m_playerscore [0];
        savedata [ZONENUM*2 + 1] = m_playerscore [1];

        HistoryDataSave(savedata);
    }

    /// <summary>
    /// Values are copied out of the peeked snapshot, leaving it intact on the stack for a further
    /// undo; with no snapshot, marks and scores reset to zero.
    /// </summary>
    void DataLoad()
    {
        int[] savedata = (int[])HistoryDataLoad ();
        int i = 0;
        if (savedata != null) {
            for (i = 0; i < ZONENUM*2; i++) {

                m_zonestatus[i] = savedata[i];
            }
            m_playerscore [0] = savedata [ZONENUM*2 + 0];
            m_playerscore [1] = savedata [ZONENUM*2 + 1];

        } else {
            for (i = 0; i < ZONENUM*2; i++) {
                
                m_zonestatus[i] = 0;
            }
            m_playerscore [0] = 0;
            m_playerscore [1] = 0;
        }
    }

    void HistoryDataSave(object pushdata)
    {
        m_historystack.Push (pushdata);
    }

    /// <summary>
    /// The top snapshot is the state after the latest dart, so it is discarded and the one below is
    /// returned and kept. With snapshots A, B, C it pops C and returns B; with one or none it
    /// empties the stack and returns null.
    /// </summary>
    object HistoryDataLoad()
    {
        if (m_historystack.Count > 1) {
            m_historystack.Pop();
            return m_historystack.Peek();
        } else {
            if (m_historystack.Count > 0)
                m_historystack.Pop();
            return null;
        }
    }

    /// <summary>
    /// Replaces the top snapshot; does nothing on an empty stack.
    /// </summary>
    void HistoryDataRefresh(object refreshdata)
    {
        if (m_historystack.Count > 0) {
            m_historystack.Pop();
            HistoryDataSave (refreshdata);
        }
    }

    void HistoryDataInit()
    {
        if (m_historystack == null) {
            m_historystack = new Stack();
        } else {
            m_historystack.Clear ();
        }
    }

    void HistoryDataClean()
    {
        if (m_historystack != null) {
            if (m_historystack.Count > 0)
                m_historystack.Clear ();
        }
    }

    /// <summary>
    /// Tip frames are redrawn for the new current player after the base class switches turns.
    /// </summary>
    protected override void nextPlayer()
    {
        base.nextPlayer ();
        CheckToSetTipFrame ();
    }

    protected override void nextRound()
    {
        base.nextRound ();
        CheckToSetTipFrame ();
    }

    /// <summary>
    /// Shows the winning line, converting getGameOverLine's 1-based value to 0-based, then waits
    /// 3.2 seconds.
    /// </summary>
    protected override System.Collections.IEnumerator GameOverWinnerEffect()
    {
        // Show win line.
        ((ViewerTictac)viewerScript).StartEndEffect (currentPlayer, getGameOverLine () - 1);
        yield return new WaitForSeconds (3.2f);
    }

    /// <summary>
    /// For every position the opponent has not closed, tells the viewer the current player's mark
    /// count; positions the opponent closed get no tip.
    /// </summary>
    void CheckToSetTipFrame()
    {
        int opponen = (currentPlayer == 0) ? 1 : 0;

        for (int j = 0; j < ZONENUM; j++) {
            if (m_zonestatus [j + 9 * opponen] < 4) {
                ((ViewerTictac)viewerScript).SetTipFrame (j, currentPlayer, m_zonestatus [j + 9 * currentPlayer]); // currentPlayer
            }
        }
    }

    /// <summary>
    /// Same decision as gameOver, returning a 0-based player index.
    /// </summary>
    protected override int GetShowWinnerPlayer()
    {
        int showWinnerId = -1;
        if (GameOverJudge(0))
        {
            showWinnerId = 0;      // winner is P1
        }
        else if (GameOverJudge(1))
        {
            showWinnerId = 1;      // winner is P2
        }

        if (showWinnerId == -1)
        {
            showWinnerId = 0;
            if (m_playerscore[0] < m_playerscore[1]) showWinnerId = 1;
        }
        return showWinnerId;
    }

    /// <summary>
    /// Picks the robot's target: complete its own line, else block the opponent's, else take the
    /// centre, else a free corner, else the highest segment the opponent does not own. datas[1] is
    /// the segment number; datas[0] is 2 for the value 25 and 3 otherwise.
    /// </summary>
    protected override int[] GetRobotHitTarget()
    {
        int[] datas = new int[2];
        int opponent = (currentPlayer == 0) ? 1 : 0;

        if (HasOneZoneToWin(currentPlayer))
        {
            int p_winLine = this.GetWinLine(currentPlayer);
            datas[1] = this.GetWinZone(p_winLine, currentPlayer);
            print("瞄準 : " + "自己最後一個");
        }
        else if (HasOneZoneToWin(opponent))
        {
            int p_winLine = this.GetWinLine(opponent);
            datas[1] = this.GetWinZone(p_winLine, opponent);
            print("瞄準 : " + "對方最後一個");
        }
        else if (IsMeddleZoneNotOccupied())
        {
            datas[1] = m_availablezone[4];
            print("瞄準 : " + "中間");
        }
        else if (IsHas_ConnerZone_NotOccupied())
        {
            datas[1] = m_availablezone[Get_Conner_NotOccupied_Zone()];
            print("瞄準 : " + "四角落");
        }
        else
        {
            datas[1] = GetHighScoreZone(opponent);
            print("瞄準 : " + "最高分");
        }
        
        if (datas[1] != 25)
            datas[0] = 3;
        else
            datas[0] = 2;
        return datas;
    }

    bool HasOneZoneToWin(int p_player)
    {
        if (this.GetWinLine(p_player) != -1)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Every line is tested and later matches overwrite earlier ones, so the highest-index
    /// qualifying line is returned, or -1.
    /// </summary>
    int GetWinLine(int p_player)
    {
        int p_winLine = -1;

        if (this.IsWinLine(new int[] { 0, 1, 2 }, p_player))
            p_winLine = 0;
        if (this.IsWinLine(new int[] { 3, 4, 5 }, p_player))
            p_winLine = 1;
        if (this.IsWinLine(new int[] { 6, 7, 8 }, p_player))
            p_winLine = 2;
        if (this.IsWinLine(new int[] { 0, 3, 6 }, p_player))
            p_winLine = 3;
        if (this.IsWinLine(new int[] { 1, 4, 7 }, p_player))
            p_winLine = 4;
        if (this.IsWinLine(new int[] { 2, 5, 8 }, p_player))
            p_winLine = 5;
        if (this.IsWinLine(new int[] { 0, 4, 8 }, p_player))
            p_winLine = 6;
        if (this.IsWinLine(new int[] { 2, 4, 6 }, p_player))
            p_winLine = 7;

        return p_winLine;
    }

    /// <summary>
    /// Counts +1 per position the player owns and -1 per position the opponent owns; above 1 means
    /// two owned and none held by the opponent, e.g. own, own, empty gives 2, but own, own,
    /// opponent gives 1.
    /// </summary>
    bool IsWinLine(int[] p_zone, int p_player)
    {
        int score = 0;
        int opponent = (p_player == 0) ? 1 : 0;
        for (int i = 0; i < p_zone.Length; i++)
        {
            if (m_ledzonestu[p_zone[i]] == p_player + 1)
                score++;
            else if(m_ledzonestu[p_zone[i]] == opponent + 1)
                score--;
        }

        if (score > 1) return true;

        return false;
    }

    /// <summary>
    /// Returns the segment of the last position in the line where p_player has fewer than 4 marks,
    /// or -1 if all are closed; when blocking, this is the position the opponent still needs.
    /// </summary>
    int GetWinZone(int p_winLine, int p_player)
    {
        int p_winZone = -1;
        string[] subWinLine = Regex.Split(winLine[p_winLine], ",");
        for (int i = 0; i < subWinLine.Length; i++)
        {
            if (m_zonestatus[int.Parse(subWinLine[i]) + 9 * p_player] < 4)
            {
                p_winZone = m_availablezone[int.Parse(subWinLine[i])];
            }
        }
        return p_winZone;
    }

    bool IsOpponentLastZone(int p_opponent)
    {
        return false;
    }

    /// <summary>
    /// Index 4 is the centre of the row-by-row layout; it counts as free only when nobody owns it.
    /// </summary>
    bool IsMeddleZoneNotOccupied()
    {
        return m_ledzonestu[4] == 0;
    }

    bool IsHas_ConnerZone_NotOccupied()
    {
        if (Get_Conner_NotOccupied_Zone() != -1)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Checks corners in the order 0, 2, 6, 8 and returns the first unowned one, or -1.
    /// </summary>
    int Get_Conner_NotOccupied_Zone()
    {
        int p_zoneNum = -1;
        if      (m_ledzonestu[0] == 0) { p_zoneNum = 0; }
        else if (m_ledzonestu[2] == 0) { p_zoneNum = 2; }
        else if (m_ledzonestu[6] == 0) { p_zoneNum = 6; }
        else if (m_ledzonestu[8] == 0) { p_zoneNum = 8; }
        return p_zoneNum;
    }

    /// <summary>
    /// Returns the largest segment number among positions the opponent does not own, so 25 beats
    /// any numbered segment; returns 0 when every position is owned by the opponent.
    /// </summary>
    int GetHighScoreZone(int p_otherPlayer)
    {
        int highScore = 0;
        for (int i = 0; i < m_availablezone.Length; i++)
        {
            if (m_availablezone[i] > highScore && m_ledzonestu[i] != p_otherPlayer + 1)
            {
                highScore = m_availablezone[i];
            }
        }
        return highScore;
    }
}
