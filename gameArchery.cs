/*
 * Archery mode built on gameSystem. Each player has a 24-slot score grid indexed by round*3 +
 * dart, which covers rounds 0 to 7, plus a bull counter. processData records each hit into the
 * player data and the grid, returnDartProcess rebuilds the counts and clears slots from the
 * current dart on, and frameUpdate pushes a five-round window to ViewerArchery. gameOver ranks
 * players by total score and sets the winner.
 */
using UnityEngine;

public class gameArchery : gameSystem {
    /// <summary>
    /// A value of -1 marks an arrow not yet thrown; 0 is written once a round or turn ends without
    /// that arrow.
    /// </summary>
    int[,] playerScore;
    int[] bullCount;
    enum Area { thirtyScoreArea, fifteenScoreArea, tenScoreArea, fiveScoreArea, fiftyScoreArea = 81, oneHundredScoreArea = 82 }
    protected override void gameInit()
    {
        Players = Game.Player;
        playerScore = new int[Players.Length, 24];
        PlayerScoreInit();
        bullCount = new int[Players.Length];
    }

    protected override void gameOver()
    {
        Game.Player = Players;

        // Both arrays are sized 4, and the loops run to Game.MaxPlayer, so MaxPlayer must be 4 or
        // less and Players must hold that many entries.
        int[] playersPoint = new int[4];

        int[] id = {0, 1, 2, 3};
        for (int i = 0; i < Game.MaxPlayer; i++)
        {
            playersPoint[i] = Players[i].getTotalScore(0, Game.MaxRound - 1);
        }
        {
            int tmp, idTmp;
            // An exchange sort orders totals from highest to lowest and moves the ids with them.
            // Equal totals put the higher getTimes first. For example, totals [120, 150] swap,
            // giving ids [1, 0].
            for (int i = 0; i < Game.MaxPlayer; i++)
                for (int j = i + 1; j < Game.MaxPlayer; j++)
                    if ((playersPoint[i] < playersPoint[j]) || (playersPoint[i] == playersPoint[j] && getTimes(id[j]) > getTimes(id[i])))
                    {
                        tmp = playersPoint[j];
                        playersPoint[j] = playersPoint[i];
                        playersPoint[i] = tmp;
                        idTmp = id[j];
                        id[j] = id[i];
                        id[i] = idTmp;
                    }
        }
        for (int i = 0; i < Game.MaxPlayer; i++)
        {
            // Summary lines are added by player index, but rank comes from the sorted ids, so
            // Game.Player[id[0]] gets rank 0.
            Game.Player[i].gameOverString.Add(Game.Player[i].getTotalScore(0, Game.MaxRound - 1).ToString());
            Game.Player[i].gameOverString.Add(string.Empty);
            Game.Player[i].gameOverString.Add("Bull x " + bullCount[i]);
	        Game.Player[id[i]].rank = i;
        }

		Game.PlayerWinnerId = id[0];
		Game.LoadLevel(SceneMenu.GameOver);
    }

    protected override void frameUpdate()
    {
        ((ViewerArchery)viewerScript).SetNowRound(currentRound + 1);
        SetBullTxtCount();
        SetScoreBoard();
    }

    protected override void nextPlayer()
    {
        // Unthrown slots of the current round are turned from -1 into 0 before moving on, so they
        // read as thrown without score.
        SetMissArrowToForkSprite();
        viewerScript.ClearHitArrowAnim();
        base.nextPlayer();
    }

    protected override void nextRound()
    {
        SetMissArrowToForkSprite();
        viewerScript.ClearHitArrowAnim();
        base.nextRound();
    }

    void SetMissArrowToForkSprite()
    {
        for (int ii = 0; ii < 3; ++ii)
        {
            // For round 2, this covers slots 6, 7 and 8.
            if (playerScore[currentPlayer, currentRound * 3 + ii] == -1)
            {
                playerScore[currentPlayer, currentRound * 3 + ii] = 0;
            }
        }
    }

    protected override void processData(int data, int[] message)
    {
        base.processData(data, message);
        // Only scan codes from boardVecterX2 through oneHundredScoreArea count as hits; all other
        // codes are handled by the base class alone.
        if (data >= (int)SCAN_CODE.boardVecterX2 && data <= (int)SCAN_CODE.oneHundredScoreArea)
        {
            int score = CalculateArrowZone(data);
            Players[currentPlayer].setData( currentRound, currentDart, data, score, 1 , message[0], message[1]);
            playerScore[currentPlayer, currentDart + currentRound * 3] = score;
            viewerScript.SetScoreBoxScores(currentPlayer, Players[currentPlayer].getTotalScore(0, currentRound));

            // Only scoring arrows get a hit animation.
            if(score != 0)
            {
                viewerScript.HitArrowAnim(currentDart, data);
            }

            EffectObject.Play(currentPlayer, Players[currentPlayer].getData(currentRound));
        }


        if (data >= (int)SCAN_CODE.boardVecterX2 && data <= (int)SCAN_CODE.oneHundredScoreArea)
        {
            // Both the 100 area and the 50 area add one to the bull count.
            if (data == (int)SCAN_CODE.oneHundredScoreArea)
            {
                bullCount[currentPlayer]+=1;
            }
            else if (data == (int)SCAN_CODE.fiftyScoreArea)
            {
                bullCount[currentPlayer]+=1 ;
            }
            else if(((data - 1) / 20) == 2)
			{
				Game.PlayAudio (AudioName.socre_2);
			}
        }
    }

    protected override void returnDartProcess()
    {
        // RemoveReturnDartBullCount must run before RemoveReturnDartScoreSprite, because it reads
        // the very scores that the second call resets to -1.
        BaseReturnDart();
        RemoveReturnDartBullCount();
        RemoveReturnDartScoreSprite();
        SetArrowAnim();
    }

    void SetArrowAnim()
    {
        int[][] roundData = Players[currentPlayer].getData(currentRound);
        for (int ii = 0; ii < currentDart + 1; ++ii)
        {
            ((ViewerArchery)viewerScript).HitArrowAnim(ii, roundData[ii][0]);
        }
    }

    void BaseReturnDart()
    {
        // Slots 0 to 21 are cleared and then rebuilt from every round so far. For second entries
        // 5, 0 and 25, slot 0 goes to 2, then 0, then 2, while slots 5 and 21 each gain 1, because
        // 25 maps to 21.
        for (int ii = 0; ii < 22; ++ii)
        {
            Players[currentPlayer].setAdditional(ii, 0);
        }
        for (int ii = 0; ii <= currentRound; ++ii)
        {
            int[][] roundData = Players[currentPlayer].getData(ii);
            for (int jj = 0; jj < 3; ++jj)
            {
                if (roundData[jj][1] != 0)
                {
                    Players[currentPlayer].setAdditional(0 , Players[currentPlayer].getAdditional(0) + 1);
                    if (roundData[jj][1] != -1)
                    {
			            int area = roundData[jj][1];
			            if(area == 25) area=21;
			            Players[currentPlayer].setAdditional(0 , Players[currentPlayer].getAdditional(0) + 1);
			            Players[currentPlayer].setAdditional(area , Players[currentPlayer].getAdditional(area) + 1);
                    }
                }
                else
                {
                    Players[currentPlayer].setAdditional(0, 0);
                }
            }
        }
                    
        viewerScript.SetScoreBoxScores(currentPlayer, Players[currentPlayer].getTotalScore(0, currentRound));
    }

    void RemoveReturnDartBullCount()
    {
        // Every 100 or 50 score from the current slot to the end of the grid takes one off the
        // bull count.
        for (int i = currentRound * 3 + currentDart; i < 24; ++i)
        {
            if (playerScore[currentPlayer, i] == 100 || playerScore[currentPlayer, i] == 50)
            {
                bullCount[currentPlayer]--;
			}
		}
	}

    void RemoveReturnDartScoreSprite()
    {
        for (int i = currentRound * 3 + currentDart; i < 24; ++i)
        {
            playerScore[currentPlayer, i] = -1;
        }
    }

    void PlayerScoreInit()
    {
        for(int ii=0;ii<Players.Length;++ii)
        {
            for(int jj=0;jj<24;++jj)
            {
                playerScore[ii,jj] = -1;
            }
        }
    }

    void SetBullTxtCount()
    {
        ((ViewerArchery)viewerScript).bullCount = bullCount[currentPlayer];
    }

    void SetScoreBoard()
    {
        int[] roundAble = GetRoundName();       //回合數清單
        int[] playerRoundScore = GetNowPlayerScore();
        ((ViewerArchery)viewerScript).SetScoreStatus(roundAble, playerRoundScore);
    }

    int[] GetRoundName()
    {
        int[] roundName = new int[5];
        // Rounds 1 to 5 are shown until currentRound reaches 5; after that the window ends at the
        // current round. For example, currentRound 6 gives [3, 4, 5, 6, 7].
        int nowRound = currentRound>=5 ? (currentRound+1):5;
        for(int ii=4;ii>=0;--ii)
        {
            roundName[ii]=nowRound--;
        }
        return roundName;
    }
    
    int[] GetNowPlayerScore()
    {
        int[] score = new int[15];
        for(int ii=0;ii<15;++ii)
        {
            // The grid is shifted by the same amount as the round labels. For currentRound 6,
            // growStep is 2, so slots 6 to 20 are read, which covers rounds 3 to 7.
            int growStep = currentRound > 4 ? currentRound - 4 : 0;

            score[ii] = playerScore[currentPlayer, ii + growStep * 3];
        }
        return score;
    }

    protected override int[] GetRobotHitTarget()
    {
        int[] temp = new int[2];
        // The robot always aims at the pair {2, 25}.
        temp[0] = 2;
        temp[1] = 25;
        return temp;
    }
}
