/*
 * Runs a drinking dart game in which each of the 20 board numbers holds a state in m_zonestu: 0
 * open, 1 beer, −1 an open number hit this turn, and above 1 a beer hit this turn. Index 20 counts
 * this turn's misses. processData adds a drink for a hit on a state-1 beer or a miss and marks the
 * zone. playerroundchange then settles the marks, so hit open numbers become beers and hit beers
 * become open. After each change, the zone states and drink counts are pushed onto a stack that
 * DataLoad uses to undo darts, and gameOver ranks players by fewest drinks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


public class gameRussian : gameSystem
{

    /// <summary>
    /// Holds int[] snapshots in the layout DataSave builds, newest on top; DataLoad restores from
    /// the entry below the top.
    /// </summary>
    private System.Collections.Stack m_zonestuhistory;

    private int[] m_zonestu;

    /// <summary>
    /// The standard dartboard sequence going round from 20. refreshLed and GetRobotHitTarget walk
    /// its first 20 entries, so neighbouring numbers on the board are neighbours here.
    /// </summary>
    private int[] m_zoneOrder = { 20, 1, 18, 4, 13, 6, 10, 15, 2, 17, 3, 19, 7, 16, 8, 11, 14, 9, 12, 5, 21 };


    protected override void gameInit()
    {

        ((ViewerRussian)viewerScript).GameMaxRound = Game.MaxRound;

        m_zonestuhistory = new System.Collections.Stack();

        // Index n − 1 holds number n for 1 to 20, and index 20 counts misses in the current turn.
        m_zonestu = new int[21];

        int i = 0;
        int tempint = 0;
        for (i = 0; i < 5; i++)
        {

            do
            {
                // Range(0, 19) yields indexes 0 to 18, so number 20 never starts as a beer. An
                // index that already holds a beer is redrawn until a free one turns up, giving
                // five distinct beers.
                tempint = UnityEngine.Random.Range(0, 19);
                if (m_zonestu[tempint] == 0)
                {
                    m_zonestu[tempint] = 1;
                    break;
                }
            } while (m_zonestu[tempint] != 0);
        }

        for (i = 0; i < Game.MaxPlayer; i++)
        {
            // Slot 0 of each player holds the drink count.
            this.Players[i].setAdditional(0, 0);
        }



        // This first snapshot is the floor that DataLoad never pops.
        DataSave();

        refreshLed();

        showBeerZones();
        viewerScript.dartsCount = 0;
        viewerScript.SetScoreBoxAmount(Game.MaxPlayer);
        ((ViewerRussian)viewerScript).SetRound(1);//Show round 1
        showDartHits();
        ((ViewerRussian)viewerScript).SetCurrentPlayerName(this.Players[currentPlayer].name);

    }

    protected override void frameUpdate()
    {
        // Runs every frame. Drink counts go to the score boxes, and each dart's text is rebuilt
        // from its record, skipping records whose code is −1 and showing zone 0 as MISS.
        for (int i = 0; i < Game.MaxPlayer; i++)
        {
            ((ViewerRussian)viewerScript).SetScoreBoxScores(i, Players[i].getAdditional(0));
        }
        string[] dartscore = { string.Empty, string.Empty, string.Empty };
        int[][] tData = Players[currentPlayer].getData(currentRound);
        for (int i = 0; i <= currentDart; i++)
        {
            if (i >= tData.Length) { continue; }
            if (tData[i][0] != -1)
            {
                if (tData[i][1] == 0)
                {
                    dartscore[i] = "MISS";
                }
                else
                {
                    float temp = (tData[i][4] == 0) ? 1 : tData[i][4];
                    // The text uses field 1 as the number and field 4 as the multiplier.
                    dartscore[i] = tData[i][1].ToString() + " x " + tData[i][4].ToString();
                }
            }
        }
        ((ViewerRussian)viewerScript).SetArrowScores(new string[] { dartscore[0], dartscore[1], dartscore[2] });
    }

    protected override void gameOver()
    {
        Game.Player = this.Players;
        // Sorted ascending, so rank 0 and the winner are the player with the fewest drinks. The
        // arrays are sized for four players.
        int[] drinks = new int[4];
        int[] playid = new int[] { 0, 1, 2, 3 };

        for (int i = 0; i < Game.MaxPlayer; i++)
        {
            drinks[i] = Players[i].getAdditional(0);
        }

        int tempint;
        int tempint1;
        for (int i = 0; i < Game.MaxPlayer; i++)
        {
            for (int j = i + 1; j < Game.MaxPlayer; j++)
            {
                if (drinks[i] > drinks[j])
                {
                    tempint = drinks[j];
                    drinks[j] = drinks[i];
                    drinks[i] = tempint;

                    tempint1 = playid[j];
                    playid[j] = playid[i];
                    playid[i] = tempint1;
                }
            }
        }
        for (int i = 0; i < Game.MaxPlayer; i++)
        {
            // These lines are added by plain player index with that player's own count, apart from
            // the sorted order used for rank.
            Game.Player[i].gameOverString.Add("Drink:" + Players[i].getAdditional(0).ToString());
            Game.Player[i].gameOverString.Add(string.Empty);
            Game.Player[i].gameOverString.Add(string.Empty); ;

            Game.Player[playid[i]].rank = i;
        }
        Game.PlayerWinnerId = playid[0];

        Game.LoadLevel(SceneMenu.GameOver);

        // The history is cleared after the scene load has been requested.
        DataClean();

    }


    protected override void processData(int data, int[] message)
    {
        base.processData(data, message);

        // Multiplier code 4 counts as a single and is written back into the caller's message
        // array.
        if (message[1] == 4)
        {
            message[1] = 1;
        }
        // A multiplier of −1 ends processing with nothing recorded or saved.
        if (message[1] == -1)
        {
            return;
        }

        bool dartdown = false;
        // Bull hits (25 or 50) never cost a drink.
        if (message[0] == 25 || message[0] == 50)  //Bull
        {
            dartdown = true;
        }
        else if (message[0] > 0 && message[0] < 21)
        {
            // Hitting a beer costs one drink and moves it to 2. Further hits on it this turn match
            // none of these branches and cost nothing.
            if (m_zonestu[message[0] - 1] == 1)//beer
            {
                Players[currentPlayer].setAdditional(0, Players[currentPlayer].getAdditional(0) + 1);
                m_zonestu[message[0] - 1]++;
                dartdown = false;
            }
            else if (m_zonestu[message[0] - 1] == 0)
            {
                // An open number that is hit becomes −1, and playerroundchange turns it into a
                // beer when the turn passes.
                m_zonestu[message[0] - 1] = -1;
                dartdown = true;
            }
            else if (m_zonestu[message[0] - 1] == -1)
            {
                dartdown = true;
            }

        }
        else if (message[0] == 0)//miss
        {
            // A miss costs one drink and is counted in index 20 for ShowDrinkEff.
            Players[currentPlayer].setAdditional(0, Players[currentPlayer].getAdditional(0) + 1);
            m_zonestu[20]++;
            dartdown = false;

        }

        // Recorded for every throw that got past the −1 check, including codes such as 21 to 24,
        // which fall through every branch with no drink and dartdown false.
        Players[currentPlayer].setData(currentRound, currentDart, data);

        if (dartdown)
        {
            EffectObject.Play(currentPlayer, Players[currentPlayer].getData(currentRound));
        }
        else
        {
            // For a drink or no-score throw, field 4 of each dart in the array handed to the
            // effect is set to 0 first.
            int[][] tData = Players[currentPlayer].getData(currentRound);
            for (int i = 0; i < tData.Length; i++)
            {
                tData[i][4] = 0;
            }
            EffectObject.Play(currentPlayer, tData);
        }

        // One snapshot per recorded throw, so each undo steps back one dart.
        DataSave();
        showDartHits();


    }

    protected override void returnDartProcess(bool isplayerroundchange=false)
    {
        // Restores the state before the last saved throw. LEDs and the beer display are redrawn
        // here only when the turn itself changed.
        DataLoad();//return data
        if (isplayerroundchange)
        {
            refreshLed();
            showBeerZones();
        }
        showDartHits();
    }

    protected override void passreturn()
    {
        // Marks the current dart record as −1 before stepping back and undoing one snapshot.
        Players[currentPlayer].setData(currentRound, currentDart, -1);
        currentDart--;
        DataLoad();
    }


    protected override void passdart()
    {
        // A passed dart counts as one drink and gets its own snapshot, so it can be undone like a
        // throw.
        Players[currentPlayer].setAdditional(0, Players[currentPlayer].getAdditional(0) + 1);
        DataSave();
        ShowDrinkEff();
    }

    protected override void nextPlayer()
    {

        playerroundchange();

        viewerScript.OnNextPlayer(currentPlayer);

    }

    protected override void nextRound()
    {
        playerroundchange(true);


        viewerScript.OnNextRound(currentRound, currentPlayer);
    }

    protected override void removedartExtra()
    {
        ShowDrinkEff();
    }

    public void showDartHits()
    {
        // Collects the zone of each dart up to currentDart inclusive into three slots, so
        // currentDart must be at most 2.
        string tempstring = "[showdarthits]: ";
        int[] tempint = new int[3];
        int[][] tempdataint = Players[currentPlayer].getData(currentRound);
        for (int i = 0; i < currentDart + 1; i++)
        {
            tempstring += string.Format("code-{0},zone-{1},times{2};\n", tempdataint[i][0], tempdataint[i][1], tempdataint[i][2]);
            tempint[i] = tempdataint[i][1];
        }

        ((ViewerRussian)viewerScript).showcurrentdart(tempint);

    }

    private void showBeerZones()
    {
        // Flags every number with a positive state, which means beers including ones hit this
        // turn; slot 20 is always flagged.
        bool[] oot = new bool[21];
        string a = "ZonesStu:";
        for (int i = 0; i < 20; i++)
        {
            a += i.ToString();
            a += ":";
            a += m_zonestu[i].ToString();
            a += "_";
            if (m_zonestu[i] > 0)
            {
                oot[i] = true;
                a += "true ";
            }
            else
            {
                oot[i] = false;
                a += "false ";
            }
        }
        oot[20] = true;
        Debug.Log("[zone stu]" + a);

        ((ViewerRussian)viewerScript).itemStatus = oot;
    }

    private void playerroundchange(bool isroundchange = false)
    {
        currentDart = 0;

        if (isroundchange)
        {
            currentPlayer = 0;
            currentRound++;

            ((ViewerRussian)viewerScript).SetRound(currentRound + 1);
        }
        else
        {
            currentPlayer++;
        }

        viewerScript.dartsCount = currentDart;
        // A failure to change the icon is logged and does not stop the turn change.
        try
        {
            viewerScript.ChangePlayerIcon(Players[currentPlayer].photoMaterial.mainTexture as Texture2D, currentPlayer, this.Players[currentPlayer]);
        }
        catch (Exception e)
        {
            Log.Show(e.Message);
        }


        viewerScript.SelectScoreBox(currentPlayer);
        m_startdelaystarttime = Time.time;

        // Settles the turn: −1 (open, hit) becomes a beer and anything above 1 (beer, hit) becomes
        // open. For example, hitting open 7 leaves 7 as a beer for the next player. The miss
        // counter is cleared after this loop.
        for (int i = 0; i < 20; i++)
        {
            if (m_zonestu[i] < 0)
            {
                m_zonestu[i] = 1;
            }
            else if (m_zonestu[i] > 1)
            {
                m_zonestu[i] = 0;
            }
        }
        m_zonestu[20] = 0;

        // Replaces the newest snapshot with the settled state, so undoing the next player's first
        // dart returns to these zones rather than to the previous turn's marks. With only the
        // initial snapshot, nothing is replaced.
        DataRefresh();

        refreshLed();
        showBeerZones();
        showDartHits();

        ((ViewerRussian)viewerScript).SetCurrentPlayerName(this.Players[currentPlayer].name);
        Debug.Log("Current player:" + currentPlayer);
    }

    /// <summary>
    /// True only when the state at index hitzone is 1, an untouched beer; any index above 20 gives
    /// false.
    /// </summary>
    private bool ZoneHit(int hitzone)
    {
        bool solution = false;
        if (hitzone > 20)
        {
            return false;
        }

        if (m_zonestu[hitzone] == 1)
        {
            solution = true;
        }
        return solution;
    }

    private void DataSave()
    {
        // Layout is the 21 zone states followed by one drink count per player, so two players give
        // 23 ints.
        int[] tempint = new int[m_zonestu.Length + Game.MaxPlayer];
        int i = 0;
        for (; i < m_zonestu.Length; i++)
        {
            tempint[i] = m_zonestu[i];
        }
        i = 0;
        for (; i < Game.MaxPlayer; i++)
        {
            tempint[m_zonestu.Length + i] = Players[i].getAdditional(0);
        }

        m_zonestuhistory.Push(tempint);
        Debug.Log(string.Format("data save. surrent count:{0}", m_zonestuhistory.Count));
    }

    private void DataLoad()
    {
        // With one entry nothing is restored, so the bottom snapshot stays. Otherwise the newest
        // entry is discarded, and the one below is copied back but left on the stack as the
        // current state.
        if (m_zonestuhistory.Count > 1)
        {
            m_zonestuhistory.Pop();
            int[] tempint = (int[])m_zonestuhistory.Peek();

            int i = 0;
            for (; i < m_zonestu.Length; i++)
            {
                m_zonestu[i] = tempint[i];
            }
            i = 0;
            for (; i < Game.MaxPlayer; i++)
            {
                Players[i].setAdditional(0, tempint[m_zonestu.Length + i]);
            }
        }
        Debug.Log(string.Format("data loaded. surrent count:{0}", m_zonestuhistory.Count));
    }

    private void DataRefresh()
    {
        if (m_zonestuhistory.Count > 1)
        {
            m_zonestuhistory.Pop();
            DataSave();
        }
    }

    private void DataClean()
    {
        m_zonestuhistory.Clear();
    }

    private void refreshLed()
    {
        ledctrl.setPlayer(currentPlayer + 1, true);
        ledctrl.sendcmd(0x24, 0x16, 0x05, 0x79);
        int i = 0;
        int output = 0;
        // Walks the 20 numbers in board order. Each number at state 0 or below gets a command
        // carrying 100 plus its position from ZoneToTz, while beers send nothing here.
        for (i = 0; i < m_zonestu.Length - 1; i++)
        {
            if (m_zonestu[m_zoneOrder[i] - 1] > 0)
            {

                output = ZoneToTz(m_zoneOrder[i]);
                if (output > -1)
                {
                }
            }
            else
            {
                output = ZoneToTz(m_zoneOrder[i]);
                if (output > -1)
                {
                    ledctrl.sendcmd(0x24, 0x17, 0x05, 100 + output);
                }
            }
        }
        ledctrl.sendcmd(0x24, 0x17, 0x05, 80);
    }

    //--------對應到機台上的值--------

    private int ZoneToTz(int p_zone)
    {
        // Going round the board from 20, the result counts down 10, 9, …, 0 at 3, then wraps to 19
        // at 19 and down to 11 at 5. Numbers not listed give 0.
        int solution = 0;
        switch (p_zone)
        {
            case 20: solution = 10; break;
            case 1: solution = 9; break;
            case 18: solution = 8; break;
            case 4: solution = 7; break;
            case 13: solution = 6; break;
            case 6: solution = 5; break;
            case 10: solution = 4; break;
            case 15: solution = 3; break;
            case 2: solution = 2; break;
            case 17: solution = 1; break;

            case 3: solution = 0; break;
            case 19: solution = 19; break;
            case 7: solution = 18; break;
            case 16: solution = 17; break;
            case 8: solution = 16; break;
            case 11: solution = 15; break;
            case 14: solution = 14; break;
            case 9: solution = 13; break;
            case 12: solution = 12; break;
            case 5: solution = 11; break;
        }
        return solution;
    }

    //--------------玩家變小但飛鏢數減少時呼叫-------------/
    private void ShowDrinkEff()
    {
        // Counts beers hit this turn, misses this turn and darts not yet thrown. For example, one
        // beer, one miss and currentDart 2 give 1 + 1 + 1 = 3, which plays effect 2. The effect
        // object is looked up by name on each call.
        int number = 0;
        for (int i = 0; i < 20; i++)
        {
            if (m_zonestu[i] > 1)
            {
                number++;
            }
        }
        if (m_zonestu[20] > 0)
        {
            number += m_zonestu[20];
        }
        number += 3 - currentDart;
        if (number > 0)
        {
            GameObject.Find("RussianEffec").GetComponent<russianEFT>().showRussianEff(number - 1);
        }
    }

    //----------------------Get多人連線時勝利者(最少飲酒;外部調用)----------------------/
    protected override int GetShowWinnerPlayer()
    {
        // Strict less-than keeps the lowest index on a tie.
        int tDrink = 9999, tOutputWinner = 0;
        for (int i = 0; i < Game.MaxPlayer; i++)
        {
            if (this.Players[i].getAdditional(0) < tDrink)
            {
                tOutputWinner = i;
                tDrink = this.Players[i].getAdditional(0);
            }
        }
        return tOutputWinner;
    }

    //---------------設計AI時可取得機器人應打的目標(該異區的正中心;可滿足最多的異區)-------------/
    protected override int[] GetRobotHitTarget()
    {
        // Element 0 is a code and element 1 the number to aim at: 1 with a board number, or 2 with
        // 25.
        int[] tOutput = new int[2];
        int tDistiection = -1, tMaxDistiection = -1;
        int tCount = 0; int tDistiectionIndex = 0;
        // Finds the longest run of consecutive non-beer numbers in board order, without wrapping
        // from 5 back to 20, and ties keep the earlier run. tDistiectionIndex marks where the
        // current run started.
        for (int i = 0; i < 20; i++)
        {
            if (m_zonestu[m_zoneOrder[i] - 1] < 1)
            {
                if (tCount == 0) { tDistiectionIndex = i; }
                tCount++;
            }
            else
            {
                if (tCount > tMaxDistiection)
                {
                    tMaxDistiection = tCount;
                    tDistiection = tDistiectionIndex;
                }
                tDistiectionIndex = 0; tCount = 0;
            }
        }
        // Closes a run that reaches the last board position.
        if (tCount > tMaxDistiection)
        {
            tMaxDistiection = tCount;
            tDistiection = tDistiectionIndex;

        }
        // If every number is a beer, the loop leaves tDistiection at 0 and tCount at 0, giving
        // target 25 with code 2.
        if (tDistiection == 0 && tCount == 0)
        {
            tOutput[1] = 25;
            tOutput[0] = 2;
        }
        else
        {
            tOutput[0] = 1;
            // Aims at the middle of the run: a run starting at position 3 with length 5 gives
            // position 3 + 2 = 5, which is number 6.
            tOutput[1] = m_zoneOrder[tDistiection + (int)Math.Floor((double)(tMaxDistiection / 2f))];
        }
        return tOutput;
    }
}
