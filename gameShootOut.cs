/*
 * Runs a countdown darts mode: each player gets a target per round, drawn from configured HP
 * groups; every dart subtracts its score, and reaching exactly zero clears the round for the
 * target times that round's magnification. gameInit builds the target and level tables from
 * PD.DATA. processData applies each throw and decides whether the turn ends, and returnDartProcess
 * rebuilds the remaining target from the recorded darts. ShowEndTips writes the checkout hint into
 * EndDartTipsText, which also acts as shared state: an empty text ends the turn, and the robot
 * reads its next aim from it.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.UI;

public class gameShootOut : gameSystem 
{	
    /// <summary>
    /// Full target per player and round; used to restore the remaining value after an undo and as
    /// the base of the clear score.
    /// </summary>
    private int[,] targetScore;
	/// <summary>
	/// Remaining target per player and round; each dart subtracts from it, and exactly zero means
	/// the round is cleared.
	/// </summary>
	private int[,] tempTargetScore;
    /// <summary>
    /// Candidate targets per round or level, parsed from the "HPGroup" entry of each ShootOutData
    /// record.
    /// </summary>
    private List<int>[] targetScoreList ;

    private EndDartObject m_enddarttips;
    [SerializeField]
    private Text EndDartTipsText;
    /// <summary>
    /// When true, a player's level equals the round index; when false, levels start at 0 and rise
    /// by one after each clear.
    /// </summary>
    private bool autoNextLevel;
    /// <summary>
    /// Level per player and round; ResetTargetScore_II uses it as the index into targetScoreList,
    /// and the viewer uses it for enemy icons and stars.
    /// </summary>
    private int[,] playersLevel;

    protected override void gameInit()
    {
        m_enddarttips = new EndDartObject();
        targetScore = new int[Game.MaxPlayer, Game.MaxRound];
        tempTargetScore = new int[Game.MaxPlayer, Game.MaxRound];
        targetScoreList = new List<int>[Game.MaxRound];        
        playersLevel = new int[Game.MaxPlayer, Game.MaxRound];
        
        // Read only from record "1", so this one setting governs all rounds.
        autoNextLevel = Convert.ToBoolean(PD.DATA["ShootOutData"]["1"]["AutoNextLevel"]);
        // Order matters: levels must exist before any level-based redraw, and the target lists
        // must be parsed before any target is drawn.
        InitPlayersLevel();
        InitTargetList();
        ResetTargetScore();
        ((ViewerShootOut)viewerScript).SetTargetScore(tempTargetScore[currentPlayer , currentRound]);
        for (int i = 0; i < 4; i++)
        {
            ((ViewerShootOut)viewerScript).SetRoundZone(new int[] { 0, 1, 2, 3 }, new string[] { "0", "0", "0", "0" });
        }
        ShowEndDartLight();
        ReSetDartsTip();
        // 2 - currentDart is the number of darts left after the current one; this call also fills
        // EndDartTipsText, which later decides whether the turn may continue.
        ShowEndTips(tempTargetScore[currentPlayer , currentRound] , 2 - currentDart);
        // Config records are keyed from "1", hence currentRound + 1; round 0 reads record "1".
        int magnification = int.Parse(PD.DATA["ShootOutData"][(currentRound+1).ToString()]["Magnification"].ToString());
        ((ViewerShootOut)viewerScript).SetMagnificationText(magnification);
        ((ViewerShootOut)viewerScript).ChangePlayerName(Players[currentPlayer].name);
        ((ViewerShootOut)viewerScript).SetNowRound(currentRound);

        ((ViewerShootOut)viewerScript).ChangeGunPosition(currentPlayer);
        ((ViewerShootOut)viewerScript).ChangePlayerNumber(currentPlayer);
        ((ViewerShootOut)viewerScript).ChangeEnemyIcon(playersLevel[currentPlayer, currentRound]);
        ((ViewerShootOut)viewerScript).ShowHitEnemyEffect(currentDart);

        HidSettingPanel();
    }

    private void HidSettingPanel()
    {
        // Assumes UIManager and all four header children exist; Find returns null otherwise, and
        // the GetComponent call then throws.
        GameObject uiManager = GameObject.Find("UIManager");

        // Alpha 0 makes the header images invisible without disabling their objects.
        uiManager.transform.Find("SettingPanelGroup/Header/HeaderBG").GetComponent<Image>().color = new Color(0, 0, 0, 0);
        uiManager.transform.Find("SettingPanelGroup/Header/BtnSetting").GetComponent<Image>().color = new Color(0, 0, 0, 0);
        uiManager.transform.Find("SettingPanelGroup/Header/Btn_prev").GetComponent<Image>().color = new Color(0, 0, 0, 0);
        uiManager.transform.Find("SettingPanelGroup/Header/Btn_skip").GetComponent<Image>().color = new Color(0, 0, 0, 0);
    }

    private void InitPlayersLevel()
    {
        for (int player = 0; player < Game.MaxPlayer; player++)
		{			
			for (int round = 0; round < Game.MaxRound; round++)
			{
                if (autoNextLevel)
                {
                    // Example: round 3 always plays level 3, so every player faces the same
                    // progression.
                    playersLevel[player, round] = round;
                }
                else
                {
                    playersLevel[player, round] = 0;
                }
			}
		}
    }

    private void InitTargetList()
    {
        // Records are read by the keys "1", "2" and so on, with the loop count taken from the
        // record count; each entry is a comma-separated list, e.g. "60,80,100" gives three
        // candidates.
        for(int p_round = 0; p_round < PD.DATA["ShootOutData"].Count; p_round++)
        {
            targetScoreList[p_round] = new List<int>();
            string str = PD.DATA["ShootOutData"][(p_round + 1).ToString()]["HPGroup"].ToString();
            string[] strs = Regex.Split(str, ",");
            for(int i = 0; i < strs.Length; i++)
            {
                // int.Parse throws on any non-numeric item, including an empty item left by a
                // trailing comma.
                targetScoreList[p_round].Add(int.Parse(strs[i]));
            }
        }
    }

    private void ResetTargetScore()
    {
        for(int player = 0; player < Game.MaxPlayer; player++)
        {
            for (int round = 0; round < Game.MaxRound; round++)
            {
                // Random.Range with int bounds excludes the maximum, so every candidate can be
                // picked; an empty list would give index 0 and make the indexer throw.
                int index = UnityEngine.Random.Range(0, targetScoreList[round].Count);
                // Both tables get the same value, so the remaining target starts full.
                tempTargetScore[player,round] = targetScoreList[round][index];
                targetScore[player, round] = targetScoreList[round][index];
            }
        }
    }

    private void ResetTargetScore_II()
    {
        // Only the current player's rounds from now on are redrawn, using the level rather than
        // the round as the list index, so a player who has not cleared keeps drawing from the same
        // level's list.
        for (int round = currentRound; round < Game.MaxRound; round++)
        {
            int index = UnityEngine.Random.Range(0, targetScoreList[playersLevel[currentPlayer, round]].Count);
            tempTargetScore[currentPlayer, round] = targetScoreList[playersLevel[currentPlayer, round]][index];
            targetScore[currentPlayer, round] = targetScoreList[playersLevel[currentPlayer, round]][index];
        }

    }
    
    protected override void gameOver()
    {
        Game.Player = this.Players;
        // Sized for four players, so MaxPlayer must not exceed 4.
        int[] totalScore = new int[4];
        int[] playerSort = new int[] { 0, 1, 2, 3 };
        for (int player = 0; player < Game.MaxPlayer; player++)
        {
            // Sums every round, 0 through MaxRound - 1.
            totalScore[player] = this.Players[player].getTotalScore(0, Game.MaxRound - 1);
        }

        {
            // Exchange sort on totalScore that swaps playerSort in step, leaving player ids
            // ordered by descending total; e.g. totals {30,90,60,0} end as playerSort {1,2,0,3}.
            for (int j3 = 0; j3 < Game.MaxPlayer; j3++)
            {
                for (int j4 = j3 + 1; j4 < Game.MaxPlayer; j4++)
                {
                    if (totalScore[j3] < totalScore[j4])
                    {
                        int num3 = totalScore[j4];
                        totalScore[j4] = totalScore[j3];
                        totalScore[j3] = num3;
                        int num4 = playerSort[j4];
                        playerSort[j4] = playerSort[j3];
                        playerSort[j3] = num4;
                    }
                }
            }
        }

        for (int num5 = 0; num5 < Game.MaxPlayer; num5++)
        {
            // Each player's result row gets the total followed by two empty columns.
            Game.Player[num5].gameOverString.Add(Game.Player[num5].getTotalScore(0, Game.MaxRound - 1).ToString());
            Game.Player[num5].gameOverString.Add(string.Empty);
            Game.Player[num5].gameOverString.Add(string.Empty);

            // Rank 0 is the highest total; indexing through playerSort maps each sorted position
            // back to its player.
            Game.Player[playerSort[num5]].rank = num5;
        }
        Game.PlayerWinnerId = playerSort[0];

        Game.LoadLevel(SceneMenu.GameOver);
    }
    
    protected override void frameUpdate()
    {
    }
	
	private void SetRoundZone(bool p_isRoundEnd)
	{
		int[] roundType = new int[4];
		string[] roundContent = new string[4];
		
		// Shows a four-round window that ends at the current round once the round number passes 3;
		// e.g. currentRound 5 shows rounds 2 to 5, and currentRound 1 shows rounds 0 to 3.
		int val = currentRound - 3;
		val = val < 0 ? 0 : val;
		
		for(int i=0; i<4; i++)
		{
			roundType[i] = val + i;
			// At round end the current round already has its result, so it is marked too;
			// otherwise only earlier rounds are marked.
			if(p_isRoundEnd)
            {
                if (roundType[i] <= currentRound)
                {
                    if (Players[currentPlayer].getTotalScore(val + i) <= 0)
                    {
                        roundContent[i] = "Failed";
                    }
                    else
                    {
                        roundContent[i] = "Cleared";
                    }
                }
                else
                {
                    roundContent[i] = string.Empty;
                }
            }
            else
            {
                if (roundType[i] < currentRound)
                {
                    if (Players[currentPlayer].getTotalScore(val + i) <= 0)
                    {
                        roundContent[i] = "Failed";
                    }
                    else
                    {
                        roundContent[i] = "Cleared";
                    }
                }
                else
                {
                    roundContent[i] = string.Empty;
                }
            }
		}
		
		((ViewerShootOut)viewerScript).SetRoundZone(roundType, roundContent);
	}
	
	protected override void processData(int data, int[] message)
    {
        base.processData(data, message);
        // 假如存在殺死魔王的行為將相反效果所造成的排程問題給予修正
        if(message[1] == 4)
        {
            message[1] = 1;
        }

        // After the base call, a multiplier of -1 skips recording, scoring and all turn handling.
        if(message[1] == -1)
        {
            
            return;
        }

        // Only data codes 0 to 82 are recorded on the player; any other code plays the error
        // sound, but its score is still subtracted below.
        if (data >= 0 && data <= 82)
		{
            if (data == 81)
            {
                // Code 81 is stored with multiplier 1, whatever message[1] says.
                Players[currentPlayer].setData(currentRound, currentDart, data, 0, 1, message[0], 1);
            }
            else
            {
                Players[currentPlayer].setData(currentRound, currentDart, data, 0, 1, message[0], message[1]);
            }

            if (message[1] == 1)
            {
                Game.PlayAudio(AudioName.Click1x);
            }
            else if (message[1] == 2)
            {
                Game.PlayAudio(AudioName.Click2x);
            }
            else if (message[1] == 3)
            {
                Game.PlayAudio(AudioName.Click3x);
            }
        }
        else
        {
            Game.PlayAudio(AudioName.ClickError);
        }

        // Example: single 20 scores 20x1 = 20 and treble 19 scores 57; zone 25 is fixed at 50
        // whatever the multiplier.
        int rawHitscore = message[0] * message[1];
        //bull eye score is 50.
        if (message[0] == 25)
        {
            rawHitscore = 50;
        }
            
        // The remaining target can go negative; that case is handled as a bust below.
        tempTargetScore[currentPlayer, currentRound] -= rawHitscore;

        ((ViewerShootOut)viewerScript).SetTargetScore(tempTargetScore[currentPlayer, currentRound]);
        if (message[0] == 0)
        {
            ((ViewerShootOut)viewerScript).SetScoreStatus(currentDart, "Miss" ,false);
        }
        else
        {
            string ms = message[1].ToString();

            if(message[1] == 4)
            {
                ms = "1";
            }

            // Code 81 is displayed as x1, matching how it was recorded.
            if(data == 81)
            {
                ms = "1";
            }

            ((ViewerShootOut)viewerScript).SetScoreStatus(currentDart, message[0] + "x" + ms ,true);
        }

        // Runs before the checks below, so IsCanNotEndDarts sees the tip for the new remaining
        // value.
        ShowEndTips(tempTargetScore[currentPlayer , currentRound], 2 - currentDart);
        if (IsEndDart())
        {
            // The clear score is the full target times the round's magnification; e.g. a target of
            // 120 with magnification 3 stores 360.
            int totalScore = targetScore[currentPlayer, currentRound] * int.Parse(PD.DATA["ShootOutData"][(currentRound + 1).ToString()]["Magnification"].ToString()); 
            Players[currentPlayer].setData(currentRound, currentDart,data, 0, 1, message[0], 1, totalScore);
            
            // currentDart + 1 is the number of darts actually thrown; currentDart is then set to 2
            // so the turn counts as finished.
            passPlayer(currentDart + 1);
            currentDart = 2;
            if (!autoNextLevel)
            {
                // Each later round of this player moves one level above the cleared round's level;
                // ResetTargetScore_II then redraws targets from that level.
                for (int round = currentRound + 1; round < Game.MaxRound; round++)
                {
                    playersLevel[currentPlayer, round] = playersLevel[currentPlayer, currentRound] + 1;
                }
            }
            ((ViewerShootOut)viewerScript).ShowHitEnemyEffect(0);
            ledctrl.turn_all_led_off();
        }
        else if(tempTargetScore[currentPlayer, currentRound] < 0 || IsCanNotEndDarts())
        {
            passPlayer(currentDart + 1);
            currentDart = 2;
            ((ViewerShootOut)viewerScript).ShowHitEnemyEffect(0);
            ledctrl.turn_all_led_off();
        }
        else
        {
            ((ViewerShootOut)viewerScript).ShowHitEnemyEffect(currentDart +1);
            ShowEndDartLight();            
        }
        viewerScript.SetScoreBoxScores(currentPlayer, Players[currentPlayer].getTotalScore(0, currentRound));
    }

    private bool IsCanNotEndDarts()
    {
        // Empty tip text signals that no finish fits the remaining darts.
        return string.IsNullOrEmpty(EndDartTipsText.text);
    }

    private bool IsEndDart()
    {
        return tempTargetScore[currentPlayer, currentRound] == 0;
    }

    protected override void returnDartProcess()
    {
        viewerScript.SetScoreBoxScores(currentPlayer, Players[currentPlayer].getTotalScore(0, currentRound));
        
        SetPlayerUI();
        SetRoundZone(false);
        int[][] data = Players[currentPlayer].getData(currentRound);
        // Rebuilds the remaining target as the full target minus each kept dart, rather than
        // adding back the undone dart; e.g. a target of 100 with kept darts worth 20 and 45 gives
        // 35.
        tempTargetScore[currentPlayer, currentRound] = targetScore[currentPlayer, currentRound];

        int[][] allData = Players[currentPlayer].getData();
        for (int i = 0; i < currentDart; i++)
        {
            tempTargetScore[currentPlayer, currentRound] -= GetHitScore(allData[currentRound][i]);
        }

        // Darts from currentDart onward are set to -1, which GetHitScore scores as 0.
        for (int i = currentDart ; i < 3; i++)
		{
            Players[currentPlayer].setData(currentRound, i, -1);
		}

        for (int i = 0; i < currentDart; i++)
        {
            // A zero in slot 3 of a dart record is shown as a miss; otherwise slots 3 and 4 are
            // shown as zone x multiplier.
            if (data[i][3] == 0)
            {
                ((ViewerShootOut)viewerScript).SetScoreStatus(i, "Miss", false);
            }
            else
            {
                ((ViewerShootOut)viewerScript).SetScoreStatus(i, data[i][3] + "x" + data[i][4], true);
            }
        }
        ((ViewerShootOut)viewerScript).SetScoreStatus(currentDart, "Reset", true);

        ((ViewerShootOut)viewerScript).SetTargetScore(tempTargetScore[currentPlayer, currentRound]);

        int magnification = int.Parse(PD.DATA["ShootOutData"][(currentRound + 1).ToString()]["Magnification"].ToString());
        ((ViewerShootOut)viewerScript).SetMagnificationText(magnification);
        ShowEndTips(tempTargetScore[currentPlayer , currentRound] , 2 - currentDart);
        ShowEndDartLight();
        ((ViewerShootOut)viewerScript).ShowHitEnemyEffect(currentDart);

        // Undoing a dart resets later rounds to the current level, reversing any advance made by a
        // clear in this round.
        if (!autoNextLevel)
        {
            for (int round = currentRound + 1; round < Game.MaxRound; round++)
            {
                playersLevel[currentPlayer, round] = playersLevel[currentPlayer, currentRound];
            }
        }
    }

    private int GetHitScore(int p_data)
    {
        int score = 0;
        int magnitube = 1;

        // Codes 81 and 82 score a flat 50.
        if (p_data == 81 || p_data == 82)
	    {
            score = 50;
	    }
        else
        {
            // Codes 21 to 40 are trebles and 61 to 80 doubles; all other codes score single. The
            // segment is (code - 1) % 20 + 1, e.g. 35 gives 3x15 = 45, 70 gives 2x10 = 20, and 47
            // gives 7.
            if (p_data > 20 && p_data <= 40)
            {
                magnitube = 3;
            }
            else if (p_data > 60 && p_data <= 80)
            {
                magnitube = 2;
            }
            score = magnitube * ((p_data - 1) % 20 + 1);
        }

        // Code 0 gives 0 and code -1 gives -1 from the formula, since the C# remainder keeps the
        // sign; the clamp keeps cleared darts at 0.
        if (score < 0)
        {
            score = 0;
        }

        return score; 
    }

    protected override void passPlayerProcess()
    {
        viewerScript.SetScoreBoxScores(currentPlayer, Players[currentPlayer].getTotalScore(0, currentRound));
    }

    private void ShowEndDartLight()
    {
        ledctrl.turn_all_led_off();
        // Passes the points scored so far and the full target, e.g. 40 of 100.
        ShowNearLed(targetScore[currentPlayer, currentRound] - tempTargetScore[currentPlayer, currentRound] , targetScore[currentPlayer, currentRound]);
    }

    protected override void nextPlayer()
    {
        base.nextPlayer();
        // With fixed levels, every target was already drawn in gameInit; otherwise the new
        // player's targets are redrawn from their current levels.
        if (!autoNextLevel)
        {
            ResetTargetScore_II();
        }
        SetPlayerUI();
        
        SetRoundZone(false);
        ReSetDartsTip();
        ((ViewerShootOut)viewerScript).SetTargetScore(tempTargetScore[currentPlayer, currentRound]);
        ShowEndDartLight();
        ShowEndTips(tempTargetScore[currentPlayer , currentRound] , 2 - currentDart);
        int magnification = int.Parse(PD.DATA["ShootOutData"][(currentRound + 1).ToString()]["Magnification"].ToString());
        ((ViewerShootOut)viewerScript).SetMagnificationText(magnification);
    }

    protected override void nextRound()
    {
        base.nextRound();
        // Same redraw as in nextPlayer, so a level raised by a clear takes effect when the next
        // round starts.
        if (!autoNextLevel)
        {
            ResetTargetScore_II();
        }
        SetPlayerUI();
        
        SetRoundZone(false);
        ReSetDartsTip();
        ((ViewerShootOut)viewerScript).SetTargetScore(tempTargetScore[currentPlayer, currentRound]);
        ShowEndDartLight();
        ShowEndTips(tempTargetScore[currentPlayer , currentRound] , 2 - currentDart);
        int magnification = int.Parse(PD.DATA["ShootOutData"][(currentRound + 1).ToString()]["Magnification"].ToString());
        ((ViewerShootOut)viewerScript).SetMagnificationText(magnification);
    }

    private void SetPlayerUI()
    {
        ((ViewerShootOut)viewerScript).SetNowRound(currentRound);
        ((ViewerShootOut)viewerScript).ChangeNowLevel(playersLevel[currentPlayer, currentRound]);
        ((ViewerShootOut)viewerScript).ChangeLevelStar(playersLevel[currentPlayer, currentRound]);
        ((ViewerShootOut)viewerScript).ChangeEnemyList(playersLevel[currentPlayer, currentRound]);
        ((ViewerShootOut)viewerScript).ChangePlayerName(Players[currentPlayer].name);
        ((ViewerShootOut)viewerScript).ChangeGunPosition(currentPlayer);
        ((ViewerShootOut)viewerScript).ChangePlayerNumber(currentPlayer);
        ((ViewerShootOut)viewerScript).ChangeEnemyIcon(playersLevel[currentPlayer, currentRound]);
        ((ViewerShootOut)viewerScript).ShowHitEnemyEffect(currentDart);

        print(playersLevel[currentPlayer, currentRound]);
    }

    private void ReSetDartsTip()
    {
        for (int i = 0; i < 3; i++)
        {
            ((ViewerShootOut)viewerScript).SetScoreStatus(i, "Reset", true);
        }
    }

    protected override IEnumerator RoundEndEffect()
    {
        SetRoundZone(true);
        // Exactly zero plays the hit effect for the current level and waits 2 seconds; any other
        // value plays the miss effect and waits 1.5 seconds.
        if (tempTargetScore[currentPlayer, currentRound] == 0)
        {
            ((ViewerShootOut)viewerScript).GunFireEffect();
            ((ViewerShootOut)viewerScript).StartHitEffect(playersLevel[currentPlayer, currentRound]);
            Game.PlayAudio(AudioName.Effect4);
            yield return new WaitForSeconds(2f);;
        }
        else
        {
            ((ViewerShootOut)viewerScript).GunFireEffect();
            ((ViewerShootOut)viewerScript).StartMiisEffect();
            Game.PlayAudio(AudioName.Effect5);
            yield return new WaitForSeconds(1.5f);;
        }
        
    }

    protected override void StopRoundEndEffect()
    {
        // Puts the window back to earlier rounds only before the base and viewer effects stop.
        SetRoundZone(false);
        base.StopRoundEndEffect();
        ((ViewerShootOut)viewerScript).StopRoundEndEffect();
    }

    protected override int[] GetRobotHitTarget()
    {
        // The result is {multiplier, zone}; it defaults to double 25 when no usable tip token is
        // found.
        int[] result = new int[2];
        result[0] = 2;
        result[1] = 25;
        // Tokens are split on whitespace, and the first token longer than one character is used;
        // e.g. "20x3  D" yields multiplier 3 and zone 20.
        string[] endShootZone = Regex.Split(EndDartTipsText.text, "\\s");
        for (int i = 0; i < endShootZone.Length; i++)
        {

            if (endShootZone[i].Length > 1)
            {
                if (endShootZone[i] == "B" || endShootZone[i] == "D")
                {
                    result[0] = 2;
                    result[1] = 25;
                }
                else
                {
                    string[] target = Regex.Split(endShootZone[i], "x");
                    result[0] = int.Parse(target[1]);
                    result[1] = int.Parse(target[0]);
                }

                break;
            }
        }
        return result;
    }
    /////////////////this does show endshoot or not./////////////////
    public void ShowEndTips(int p_playerscore, int p_remaindarts)
    {
        // A hint is given only when less than 181 remains and at least one dart is left; the text
        // is cleared first, so a failed lookup leaves it empty.
        int TNUM = 181;
        int darts = 0;
        EndDartTipsText.gameObject.SetActive(false);
        EndDartTipsText.text = string.Empty;
        if (p_playerscore < TNUM && p_remaindarts > 0)
        {

            string s = string.Empty;
            // The string holds "zone*multiple" entries separated by "/"; a result of two
            // characters or fewer is treated as no finish.
            s = m_enddarttips.getCloseDartStr(p_playerscore, GameParams.NOI_OPEN, true);

            if (s.Length > 2)
            {
                string[] sarray = s.Split('/');//array sarray is the score which can be finish.
                string[] sarray2;
                int num = 0;//number corresph to the light
                int aa = 0;//doubles+triples answers;aa+1=number of darts+double... so you should neck aa+1<=dartnubers
                int[] a = new int[10] { -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };
                int zone, multiple;
                darts = sarray.Length;
                string sss = string.Empty;
                for (int i = 0; i < sarray.Length; i++)
                {
                    // One-character entries are dropped, and the rest are joined with two spaces
                    // each.
                    if (sarray[i].Length > 1)
                    {
                        sss += sarray[i];
                        sss += "  ";
                    }
                }
                // Order matters: the bull forms are replaced before "*" becomes "x", e.g.
                // "20*3/25*2" becomes "20x3  D  ".
                sss = sss.Replace("25*2", "D");
                sss = sss.Replace("50*1", "B");
                sss = sss.Replace("25*1", "B");
                sss = sss.Replace("*", "x");
                for (int i = 0; i < sarray.Length && i < 10; i++)
                {
                    if (sarray[i].Length > 2)
                    {
                        sarray2 = sarray[i].Split('*');
                        if (sarray2.Length > 1)
                        {
                            zone = ledctrl.zoneconvert(int.Parse(sarray2[0]));
                            multiple = int.Parse(sarray2[1]);
                            // aa counts the parsed entries, that is, the darts the finish needs.
                            aa++;
                            if (zone == 80)
                            {
                                a[num++] = zone;
                            }
                            else if (zone < 20 && zone > -1)
                            {
                                if (multiple == 1)
                                {
                                    a[num++] = zone * 4 + 1;
                                    a[num++] = zone * 4 + 3;
                                }
                                else if (multiple == 2)
                                {
                                    a[num++] = zone * 4;
                                }
                                else if (multiple == 3)
                                {
                                    a[num++] = zone * 4 + 2;
                                }
                            }
                        }
                    }
                }
                // The tip is shown only when the finish needs no more darts than remain; a
                // two-dart finish with one dart left stays hidden, which ends the turn in
                // processData.
                if (aa < p_remaindarts + 1)
                {
                    EndDartTipsText.text = sss;
                    EndDartTipsText.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            EndDartTipsText.text = string.Empty;
        }
    }
}
