using UnityEngine;

/// <summary>
/// Count Up: every dart adds its points (the bull by the red-score setting) over Game.MaxRound
/// rounds; the highest total wins. The screen is ViewerCountUp.
/// </summary>
public class countUpSystem : gameSystem
{
	public int GetCurrentPlayer()
	{
		return currentPlayer;
	}

	protected override void gameInit()
	{
		for (int i = 0; i < Game.MaxPlayer; i++)
		{
			((ViewerCountUp)viewerScript).SetPlayerFrameIcon(Players[i].photoMaterial.mainTexture as Texture2D, i, Players[i]);
		}
		SetPlayerUI();
	}

	protected override void frameUpdate()
	{
	}

	protected override void processData(int data, int[] message)
	{
		base.processData(data, message);
		// The outer single (4) scores as a single.
		int times = (message[1] == 4) ? 1 : message[1];
		Players[currentPlayer].setData(currentRound, currentDart, data, message[0], times);
		EffectObject.Play(currentPlayer, Players[currentPlayer].getData(currentRound));
		SetPlayerUI();
	}

	string GetDartText(int zone, int times)
	{
		if (zone == 0)
		{
			return "Miss";
		}
		if (zone == 25)
		{
			return (times == 2) ? "DBull" : "Bull";
		}
		return zone + "x" + times;
	}

	void ShowDartsText()
	{
		int[][] data = Players[currentPlayer].getData(currentRound);
		for (int i = 0; i < 3; i++)
		{
			((ViewerCountUp)viewerScript).SetCurrentDartsText(i, (data[i][0] == -1) ? string.Empty : GetDartText(data[i][1], data[i][2]));
		}
	}

	/// <summary>
	/// Total, PPD, the total predicted at this PPD for the whole game, and the last five rounds of
	/// the current player (rounds 1-5 until round 6, then the window moves on).
	/// </summary>
	void SetPlayerUI()
	{
		ViewerCountUp viewer = (ViewerCountUp)viewerScript;
		PlayerObject player = Players[currentPlayer];
		int total = player.getTotalScore(0, currentRound);
		double ppd = player.getPPD(currentRound, currentDart);

		viewer.ChangeScore(total);
		viewer.SetScoreBoxScores(currentPlayer, total);
		viewer.SetNowRound(currentRound + 1);
		viewer.SetPPDText(ppd);
		viewer.SetPredictText((int)(ppd * Game.MaxRound * 3));

		int firstRound = (currentRound > 4) ? currentRound - 4 : 0;
		int[] roundName = new int[5];
		int[] score = new int[15];
		for (int i = 0; i < 5; i++)
		{
			roundName[i] = firstRound + i + 1;
			int[] roundScore = player.getScore(firstRound + i);
			for (int j = 0; j < 3; j++)
			{
				score[i * 3 + j] = roundScore[j];
			}
		}
		viewer.SetScoreStatus(currentRound, roundName, score);
		ShowDartsText();
	}

	protected override void returnDartProcess()
	{
		SetPlayerUI();
	}

	protected override void nextPlayer()
	{
		base.nextPlayer();
		SetPlayerUI();
	}

	protected override void nextRound()
	{
		base.nextRound();
		SetPlayerUI();
	}

	protected override string DoGetGameCustomScore(int playerId)
	{
		return "PPD : " + Players[playerId].getPPD(Game.MaxRound - 1, 3).ToString("0.00");
	}
}
