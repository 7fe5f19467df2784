/*
 * Runs a per-round target dart game: each round has one target (20 down to 15, then Bull, then All
 * of 15–20 plus bull), and only darts landing in that round's target score. processData records
 * every throw in the player data and in playerHitDartsCount, which GetMPR later turns into marks
 * per round. returnDartProcess and passPlayerProcess keep that array in step when a dart is taken
 * back or a turn is skipped. gameOver ranks players by total score, and pushLoginPlayerDate
 * uploads scores and MPR. ShowCurrentLight drives the board LEDs for the active target.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class gameCricketCountUp : gameSystem {
	[SerializeField]
	int[][] playerHitDartsCount;
	/// <summary>
	/// Indexed by currentRound, so round 0 aims at 20 and round 7 at everything; round indexes past
	/// the end of this array are not handled.
	/// </summary>
	string[] target = new string[]{"20","19","18","17","16","15","Bull","All"};
	private const string targetBull = "Bull";
	private const string targetAll = "All";

	/// <summary>
	/// Round and player last shown on the LEDs; -1 ensures the first ShowCurrentLight call always
	/// sends its commands.
	/// </summary>
	int m_clightflag = -1;
	int m_lastplayer = -1;

	protected override void gameInit ()
	{
		((ViewerCricketCountUp)viewerScript).SetNowPlayerScore (Players [currentPlayer].getTotalScore(0,currentRound), currentPlayer);
		ShowCurrentLight (0,0);
		ReSetDartsTip ();
		for (int i = 0; i < Game.MaxPlayer; i++) {
			((ViewerCricketCountUp)viewerScript).SetPlayerHead (i, Players [i].photoMaterial.mainTexture as Texture2D);

		}
		((ViewerCricketCountUp)viewerScript).SetNowPlayerHead (Players [0].photoMaterial.mainTexture as Texture2D);
		((ViewerCricketCountUp)viewerScript).SetNowRound (currentRound);
		((ViewerCricketCountUp)viewerScript).SetNowPlayerName (Players [currentPlayer].name);
		SetRoundScore ();
		((ViewerCricketCountUp)viewerScript).SetGameName ();
		((ViewerCricketCountUp)viewerScript).SetDartsTip (currentPlayer);
		((ViewerCricketCountUp)viewerScript).SetHitZone (currentRound, currentPlayer);
		playerHitDartsCountInit ();

	}

	private void playerHitDartsCountInit ()
	{
		playerHitDartsCount = new int[Game.MaxPlayer][];
		for (int i = 0; i < playerHitDartsCount.Length; i++) {
			// Fill with -1 so GetMPR can tell unthrown slots from misses.
			playerHitDartsCount [i] = new int[Game.MaxRound * 3];
			for (int j = 0; j < playerHitDartsCount[i].Length; j++) {
				playerHitDartsCount [i][j] = -1;
			}
		}
	}


	/// <summary>
	/// Sorts a copy of the totals in descending order while swapping player ids in parallel.
	/// Position i of playerIdArray then gets rank i, and slot 0 is the winner. The arrays are sized
	/// for four players.
	/// </summary>
	protected override void gameOver ()
	{
		Game.Player = Players;
		int[] totalScoreArray = new int[4];
		int[] playerIdArray = new int[]{ 0, 1, 2, 3 };

		for (int i = 0; i < Game.MaxPlayer; i++)
			totalScoreArray [i] = Players [i].getTotalScore (0, Game.MaxRound - 1); 

		for (int i = 0; i < Game.MaxPlayer; i ++) {
			for (int j = i+1; j < Game.MaxPlayer; j ++) {
				int tmp, idTmp;
				if (totalScoreArray [i] < totalScoreArray [j]) {
					tmp = totalScoreArray [j];
					totalScoreArray [j] = totalScoreArray [i];
					totalScoreArray [i] = tmp;

					idTmp = playerIdArray [j];
					playerIdArray [j] = playerIdArray [i];
					playerIdArray [i] = idTmp;
				}
			}
		}

		for (int i = 0; i < Game.MaxPlayer; i++) {
			Game.Player [i].gameOverString.Add (Game.Player [i].getTotalScore (0, Game.MaxRound - 1).ToString ());
			// MPR is taken over the whole array, so it covers every recorded dart.
			Game.Player [i].gameOverString.Add ("MPR : " + GetMPR(playerHitDartsCount[i], Game.MaxRound - 1, 2));
			Game.Player [i].gameOverString.Add (string.Empty);

			Game.Player [playerIdArray [i]].rank = i;

		}
		Game.PlayerWinnerId = playerIdArray [0];
		Game.LoadLevel (SceneMenu.GameOver);
	}

	protected override void frameUpdate ()
	{
		((ViewerCricketCountUp)viewerScript).SetNowPlayerScore (Players [currentPlayer].getTotalScore(0,currentRound), currentPlayer);
		ShowCurrentLight (currentRound,currentPlayer);
	}



	/// <summary>
	/// For example, a triple 20 in round 0 arrives as zone 20 and multiplier 3; it is a hit, so
	/// slot 0 holds 3 and the status reads "20x3". The same dart in round 1 is off target, so it
	/// stores 0 and plays the miss sound.
	/// </summary>
	protected override void processData (int data, int[] message)
	{
		base.processData (data, message);

		// Multiplier code 4 is folded to 1 so that bull darts count a single mark.
		if (message [1] == 4) {
			//bull
			message [1] = 1;
		}

		if (message [1] == -1) {
			//manual
			return;
		}

		if (data >= 0 && data <= 82) {
			// Data 81 is always stored with a multiplier of 1, whatever message[1] says.
			if (data == 81) {
				Players [currentPlayer].setData (currentRound, currentDart, data, 0, 1, message[0], 1);
			} else {
				Players [currentPlayer].setData (currentRound, currentDart, data, 0, 1, message[0], message[1]);

			}
		}

		bool ishitzone = false;
		// Same target rule as IsHitZone; a change to one needs the same change in the other.
		switch (target [currentRound]) {
		case targetBull:
			if (message [0] == 25)
				ishitzone = true;
			break;
		case targetAll:
			for (int i = 15; i < 21; i++) {
				if (message [0] == i)
					ishitzone = true;
			}
			if (message [0] == 25)
				ishitzone = true;
			break;
		default:
			int ttt = 0;
			// A label that is not a number, or is "0", leaves ttt at 0, so nothing counts as a
			// hit.
			int.TryParse (target [currentRound], out ttt);
			if (ttt != 0) {
				if (message [0] == ttt)
					ishitzone = true;
			}
			break;
		}


		if (ishitzone) {
			Players [currentPlayer].setData (currentRound, currentDart, data);
		} else {
			playerHitDartsCount [currentPlayer] [currentRound * 3 + currentDart] = 0;
			Game.PlayAudio (AudioName.SE_MISS);
		}
		// Zone 0 is never a target, so a dart with no zone always records 0 and shows "Miss".
		if (message [0] == 0) {
			((ViewerCricketCountUp)viewerScript).SetScoreStatus (currentDart, "Miss", false);
			playerHitDartsCount [currentPlayer] [currentRound * 3 + currentDart] = 0;
		} else {
			string dataName = message [1].ToString();
			if (message [1] == 4) {
				dataName = "1";
			}
			if (data == 81) {
				dataName = "1";
			}
			if (ishitzone) {
				playerHitDartsCount [currentPlayer] [currentRound * 3 + currentDart] = int.Parse (dataName);
			} else {
				playerHitDartsCount [currentPlayer] [currentRound * 3 + currentDart] = 0;
			}
			((ViewerCricketCountUp)viewerScript).SetScoreStatus (currentDart, message[0]+ "x"+dataName, ishitzone);
		}

		// Only on-target darts pass through the three-argument setData, so the running total
		// counts only those.
		viewerScript.SetScoreBoxScores (currentPlayer, Players [currentPlayer].getTotalScore (0, currentRound));

		if (ishitzone) {
			EffectObject.Play (currentPlayer, Players [currentPlayer].getData (currentRound));
		}
		SetRoundScore ();
		((ViewerCricketCountUp)viewerScript).SetNowMPR (playerHitDartsCount [currentPlayer], currentRound, currentDart);
	}

	/// <summary>
	/// Averages the recorded marks per thrown dart and multiplies by three to get marks per round,
	/// skipping -1 slots. The result is computed from the array entries alone. For example, slots
	/// 3, 0 and 1 give 4/3*3 = 4, shown as "4". With no darts thrown, count is raised to 1, so the
	/// result is 0.
	/// </summary>
	private float GetMPR(int[] p_playerHitDartsCount, int p_currentRound, int p_currentDarts)
	{
		float avgDarts = 0;
		float total = 0;
		float count = 0;
		for( int i = 0; i < p_playerHitDartsCount.Length; i++ ) {
			if (p_playerHitDartsCount [i] != -1) {
				total += p_playerHitDartsCount [i];
				count++;
			}
		}
		if (count == 0) {
			count = 1;
		}
		avgDarts = total / count;

		avgDarts = avgDarts * 3;

		//暫時四捨五入
		string s = avgDarts.ToString ("0.00");
		string[] aryData = System.Text.RegularExpressions.Regex.Split(s, @"\.");
		if (aryData.Length > 1 && aryData [1] == "00") {
			return float.Parse (aryData [0]);
		} else {
			return float.Parse (s);
		}
	}

	/// <summary>
	/// Shows a five-row window that ends at the current round once the game is past round 4.
	/// currentRound 6 shows rounds 2–6, while currentRound 1 shows rounds 0–4.
	/// </summary>
	void SetRoundScore ()
	{
		for (int i = 0; i < 5; i++) {
			int round = currentRound - 4;
			round = round < 0 ? 0 : round;
			((ViewerCricketCountUp)viewerScript).SetRoundScore (i, currentRound, round + i, Players [currentPlayer].getTotalScore (round + i));
		}
	}


	protected override void returnDartProcess ()
	{
		// currentDart is the slot of the dart being taken back; it returns to -1 so GetMPR stops
		// counting it.
		playerHitDartsCount [currentPlayer] [currentRound * 3 + currentDart] = -1;
		viewerScript.SetScoreBoxScores (currentPlayer, Players [currentPlayer].getTotalScore (0, currentRound));
		SetPlayerUI ();
		SetRoundScore ();

		// Reads the round's data before the slots from currentDart on are cleared. The earlier
		// darts are then redrawn from fields 3 (zone) and 4 (multiplier).
		int[][] data = Players [currentPlayer].getData (currentRound);
		for (int i = currentDart; i < 3; i++) {
			Players [currentPlayer].setData (currentRound, i, -1);
		}
		for (int i = 0; i < currentDart; i++) {
			if (data [i] [3] == 0) {
				((ViewerCricketCountUp)viewerScript).SetScoreStatus (i, "Miss", false);

			} else {
				((ViewerCricketCountUp)viewerScript).SetScoreStatus (i, data [i] [3] + "x" + data [i] [4], IsHitZone(data[i][3],data[i][4]));
			}
		}
		((ViewerCricketCountUp)viewerScript).SetScoreStatus (currentDart, "Reset", true);

	}

	private bool IsHitZone(int p_zone, int p_ratio)
	{
		bool ishitzone = false;
		switch (target [currentRound]) {
		case targetAll:
			if (p_zone == 15 || p_zone == 16 || p_zone == 17 || p_zone == 18 || p_zone == 19 || p_zone == 20 || p_zone == 25) {
				ishitzone = true;
			}
			break;
		case targetBull:
			if (p_zone == 25) {
				ishitzone = true;
			}
			break;
		default:
			int ttt = 0;
			int.TryParse (target [currentRound], out ttt);
			if (ttt != 0) {
				if (p_zone == ttt) {
					ishitzone = true;
				}
			}
			break;
		}
		return ishitzone;
	}

	/// <summary>
	/// A skipped turn turns every -1 slot from the start up to index currentRound*3+1 into 0, so
	/// those darts count as misses in the MPR.
	/// </summary>
	protected override void passPlayerProcess ()
	{
		for (int i = 0; i < currentRound * 3 + 2; i++) {
			if (playerHitDartsCount [currentPlayer] [i] == -1) {
				playerHitDartsCount [currentPlayer] [i] = 0;
			}
		}
		viewerScript.SetScoreBoxScores (currentPlayer, Players [currentPlayer].getTotalScore (0, currentRound));
	}
	void ShowCurrentLight (int round, int player)
	{
		// Commands are sent again only when the round or the player changes.
		if (m_clightflag == round && m_lastplayer == player) {
			return;
		}
		ledctrl.sendcmd (0x24, 0x16, 0x05, 0x79);
		if (round > -1 && round < target.Length) {
			switch (target [round]) {
			case targetAll:
				for (int i = 15; i < 21; i++) {
					int led = ledctrl.zoneconvert (i);
					ledctrl.sendcmd (0x24, 0x17, 0x05, 0x64 + led);
				}
				ledctrl.turne_bull ();
				break;
			case targetBull:
				ledctrl.sendcmd (0x24, 0x15, 0x05, 0x50);
				break;
			default:
				int ttt = 0;
				// This branch parses the label of currentRound, not of the round argument;
				// zoneconvert returning -1 sends nothing.
				int.TryParse (target [currentRound], out ttt);
				int tt = ledctrl.zoneconvert (ttt);
				if (tt > -1) {
					ledctrl.sendcmd (0x24, 0x17, 0x05, 0x64 + tt);
				}
				break;

			}
		}
		m_clightflag = round;
		m_lastplayer = player;
	}

	protected override void nextPlayer ()
	{
		base.nextPlayer ();
		SetPlayerUI ();
		ReSetDartsTip ();
		SetRoundScore ();
	}


	protected override void nextRound ()
	{
		base.nextRound ();
		SetPlayerUI ();
		ReSetDartsTip ();
		SetRoundScore ();
	}

	private void SetPlayerUI()
	{
		((ViewerCricketCountUp)viewerScript).SetHitZone (currentRound, currentPlayer);
		((ViewerCricketCountUp)viewerScript).SetDartsTip (currentPlayer);
		((ViewerCricketCountUp)viewerScript).SetNowRound (currentRound);
		((ViewerCricketCountUp)viewerScript).SetNowMPR (playerHitDartsCount [currentPlayer], currentRound, currentDart);
		((ViewerCricketCountUp)viewerScript).ChangePhotoFrame (currentPlayer);
		((ViewerCricketCountUp)viewerScript).SetNowPlayerName (Players [currentPlayer].name);
		((ViewerCricketCountUp)viewerScript).ChangeDartsImage (currentPlayer);
		((ViewerCricketCountUp)viewerScript).ChangeDartsFrame (currentPlayer);
		((ViewerCricketCountUp)viewerScript).SetNowPlayerHead (Players [currentPlayer].photoMaterial.mainTexture as Texture2D);
	}

	private void ReSetDartsTip ()
	{
		for (int i = 0; i < 3; i++) {
			((ViewerCricketCountUp)viewerScript).SetScoreStatus (i, "Reset", true);
		}

	}

	protected override IEnumerator RoundEndEffect ()
	{
		yield return null;
	}

	/// <summary>
	/// Returns {multiplier, zone} for the robot: triples on 20 down to 15, then double 25 for the
	/// Bull and All rounds. Any other round returns {0, 0}.
	/// </summary>
	protected override int[] GetRobotHitTarget ()
	{
		int[] outParam = new int[2];
		switch (currentRound) {
		case 0:
			outParam [0] = 3;
			outParam [1] = 20;
			break;
		case 1:
			outParam [0] = 3;
			outParam [1] = 19;
			break;
		case 2:
			outParam [0] = 3;
			outParam [1] = 18;
			break;
		case 3:
			outParam [0] = 3;
			outParam [1] = 17;
			break;
		case 4:
			outParam [0] = 3;
			outParam [1] = 16;
			break;
		case 5:
			outParam [0] = 3;
			outParam [1] = 15;
			break;
		case 6:
			outParam [0] = 2;
			outParam [1] = 25;
			break;
		case 7:
			outParam [0] = 2;
			outParam [1] = 25;
			break;
		}
		return outParam;
	}
	/// <summary>
	/// Players with a real card and a token or id are sent with their id and raw total. Everyone
	/// else is sent under id "9", with getAdditional(6) added to the score and also passed on its
	/// own. The data is pushed only if at least one identified player exists and the game is not an
	/// online robot match.
	/// </summary>
	protected override void pushLoginPlayerDate ()
	{
		bool isOK = false;
		int gameType = (int)Game.Type; 
		gameType = GetNowGameType ();
		int winnerPlayerId = GetShowWinnerPlayer (); 

		for (int i = 0; i < Game.MaxPlayer; i++) {
			if(!Game.Player [i].card.isSparringCard){
				if (!string.IsNullOrEmpty (Game.Player [i].token) || !string.IsNullOrEmpty (Game.Player [i].id)) {
					_DataPush.setPlayerDate (i, Game.MaxPlayer, 
						gameType, Game.Player [i].id, 
						string.Empty, GetMPR(playerHitDartsCount [i], Game.MaxRound - 1, 2),
						Game.Player [i].getTotalScore (0, Game.MaxRound - 1), Game.Player [i].getData (),
						Game.Player [i].getEffCount (),0);
					isOK = true;
				} else {
					_DataPush.setPlayerDate (i, Game.MaxPlayer, 
						gameType, 9.ToString (), 
						string.Empty, GetMPR(playerHitDartsCount [i], Game.MaxRound - 1, 2),
						Game.Player [i].getTotalScore (0, Game.MaxRound - 1) + Game.Player [i].getAdditional (6), Game.Player [i].getData (),
						Game.Player [i].getEffCount (),Game.Player [i].getAdditional (6)); 
				}
			}else{
				_DataPush.setPlayerDate (i, Game.MaxPlayer, 
					gameType, 9.ToString (), 
					string.Empty, GetMPR(playerHitDartsCount [i], Game.MaxRound - 1, 2),
					Game.Player [i].getTotalScore (0, Game.MaxRound - 1) + Game.Player [i].getAdditional (6), Game.Player [i].getData (),
					Game.Player [i].getEffCount (),Game.Player [i].getAdditional (6)); 
			}
		}

		if (isOK && !Game.Online_Robot) {
			// The winner id is sent 1-based.
			int winPlayer = Game.PlayerWinnerId + 1;
			if (Game.IsLeague) {
				_DataPush.pushDate (LeagueSystem.DATA.id,
					LeagueSystem.DATA.nowGameCount, LeagueSystem.DATA.nowGameLeg, winPlayer);
			} else {
				_DataPush.pushDate (string.Empty, 0,0,winPlayer);

			}

		} else {
			DataPush.isSendPushData = false;
		}
	}
}
