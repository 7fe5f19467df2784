/*
 * Runs a double, triple or bull practice: each player works down the target zones from 20 toward 1
 * and then bull, and a zone is cleared after target_amount qualifying hits. RuleProcess scores
 * each dart, moves the target along, and keeps streaks, hit totals and the hit rate in per-player
 * arrays. DoUpdateView copies that state to the viewer. DoSaveOldScore and DoSetPrevScore snapshot
 * and restore the same state through a dictionary when a dart is undone. SetTargetLED lights the
 * current target and relies on preTargetScore to skip unchanged targets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class gameDoublePractice : gameSystem
{
	/// <summary>
	/// Set once three target hits land in one turn; it plays the effect and makes RoundEndEffect
	/// wait.
	/// </summary>
	bool isThreeHit = false;
	/// <summary>
	/// 1 only on the dart that clears a zone; DoGetHitScore reports it.
	/// </summary>
	int current_gain_score = 0;
	/// <summary>
	/// Hits on the current zone toward target_amount. It is shared by all players and cleared by
	/// DoResetHitTurn.
	/// </summary>
	int target_hits = 0;
	int roundOfHits = 0;
	bool isHitTargetZone = false;
	/// <summary>
	/// [player, round, dart] hit flags that drive the arrow display; allocated in gameInit because
	/// the size depends on Game.MaxRound.
	/// </summary>
	bool[,,] player_Is_Hit;
	
	/// <summary>
	/// Current target zone per player. GoToNextZone takes it 20, 19 … 1, then 25 (bull), then 24,
	/// and forceGameOver ends the game at 24.
	/// </summary>
	int[] player_target_score = new int[4] {20, 20, 20, 20} ;
	int[] player_score = new int[4] {0, 0, 0, 0}; //Total score
	/// <summary>
	/// Current run of consecutive target hits; target_hit_max keeps the best run.
	/// </summary>
	int[] target_hit_count = new int[4] {0, 0, 0, 0};
	int []target_hit_max = new int[4] {0, 0, 0, 0};
	int[] player_targetHits = new int[4]{0,0,0,0};
	float[] player_hit_rate = new float[4]{0,0,0,0}; //percentage
	/// <summary>
	/// Starts at 1 and grows after every dart. When CalCulateHitRate runs, it equals the number of
	/// darts thrown including the current one.
	/// </summary>
	float[] dartcounts = new float[4]{1,1,1,1};
	public bool isFirstRound = true;
	/// <summary>
	/// Per-player, per-zone flags: 1 is open and -1 is cleared. Bull is stored at index 1.
	/// </summary>
	int [,]dartBoardStatus = new int[,] { {1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1},
														{1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1},
														{1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1},
														{1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1,1} }; //Check whether hit the target.
	
	public int target_amount = 1;
	string [,]player_hit_turn = new string[4, 3] {{string.Empty, string.Empty, string.Empty},
		{string.Empty,string.Empty,string.Empty},
		{string.Empty,string.Empty,string.Empty},
		{string.Empty,string.Empty,string.Empty} }; 
	
	/// <summary>
	/// Double and Triple equal the ring multiplier that RuleProcess requires.
	/// </summary>
	public enum PracticeType
	{
		Double = 2,
		Triple = 3,
		Bull = 4
	}
	PracticeType practiceType = PracticeType.Triple;
	

	protected override void gameInit () {
	
		// Must run first, since the viewer layout and the LED choice depend on practiceType.
		SetPracticeType();
		
		ViewerDoublePractice viewer = (ViewerDoublePractice)viewerScript;
		viewer.ChangeGameTipPostion(practiceType);
		viewer.SetTotalRound();

		// Allocated before DoUpdateView, which reads it.
		player_Is_Hit =new bool[4,Game.MaxRound,3]; 
		DoUpdateView();
		SetTargetLED(currentPlayer, player_target_score[currentPlayer]);
		// preTargetScore starts at 0, so the SetTargetLED call above is not skipped.
		preTargetScore = player_target_score[currentPlayer];
	}
	
	private void SetPracticeType()
	{
		// Any other game type keeps the Triple default.
		if((int)Game.Type == 801)
			practiceType = PracticeType.Double;
		else if((int)Game.Type == 803)
			practiceType = PracticeType.Triple;
		else if((int)Game.Type == 802)
			practiceType = PracticeType.Bull;
	}
		
		
	protected override void frameUpdate () {
	}
	
	protected override bool UsingNewFlow ()
	{
		return true;
	}
	
	protected override string DoGetGameCustomScore(int playerId)
	{
		string value = string.Empty;
		
		if(player_targetHits[playerId] >=0){
			
			value = value + "hit" + player_targetHits[playerId];
			value += "\n";
			
			// Float division, because dartcounts is float. The initial 1 is taken off the count.
			// Example: 3 hits over 6 darts is 0.5, shown as "hit Rate50%".
			float hitRate  = player_targetHits[playerId] / Mathf.Max(1f, dartcounts[playerId] - 1);
			value = value + "hit Rate" + (float)(System.Math.Round(hitRate,2 ))*100 + "%";
			value += "\n";
		}
		
		return value;
	}
	
	protected override int[] DoGetHitScore(int playerId){
		return new int[]{0,1,0,0,current_gain_score};   
	}
	
	/// <summary>
	/// Key names and boxed types must match the casts in DoSetPrevScore: int, float, string[] and
	/// int[22]. A different boxed type makes the unboxing cast throw.
	/// </summary>
	protected override void DoSaveOldScore(Dictionary<string, object> dcmd){
		dcmd["hit_count_old"] = target_hit_count[currentPlayer];
		dcmd["score_old"] = player_target_score[currentPlayer];
		dcmd["hitcount_percentage"] = player_hit_rate[currentPlayer];
		dcmd["target_hits"] = target_hits;
		dcmd["player_targetHits"] = player_targetHits[currentPlayer];
		dcmd["hit_turn_old"] = new string[]{player_hit_turn[currentPlayer,0], player_hit_turn[currentPlayer,1], player_hit_turn[currentPlayer,2]};
		dcmd["hit_count_max"] = target_hit_max[currentPlayer];
		dcmd["round_of_hits"] = roundOfHits;
		dcmd["hit_dart_status"] = new int[]{dartBoardStatus[currentPlayer, 0],
			dartBoardStatus[currentPlayer, 1],
			dartBoardStatus[currentPlayer, 2],
			dartBoardStatus[currentPlayer, 3],
			dartBoardStatus[currentPlayer, 4],
			dartBoardStatus[currentPlayer, 5],
			dartBoardStatus[currentPlayer, 6],
			dartBoardStatus[currentPlayer, 7],
			dartBoardStatus[currentPlayer, 8],
			dartBoardStatus[currentPlayer, 9],
			dartBoardStatus[currentPlayer, 10],
			dartBoardStatus[currentPlayer, 11],
			dartBoardStatus[currentPlayer, 12],
			dartBoardStatus[currentPlayer, 13],
			dartBoardStatus[currentPlayer, 14],
			dartBoardStatus[currentPlayer, 15],
			dartBoardStatus[currentPlayer, 16],
			dartBoardStatus[currentPlayer, 17],
			dartBoardStatus[currentPlayer, 18],
			dartBoardStatus[currentPlayer, 19],
			dartBoardStatus[currentPlayer, 20],
			dartBoardStatus[currentPlayer, 21]
		};
		
		dcmd["total_hit_count"] = dartcounts[currentPlayer];
		
	}
	
	protected override void DoSetPrevScore(Dictionary<string,object> dcmd){
		// Needs a "playerId" entry, which DoSaveOldScore does not write.
		int playerId = (int)dcmd["playerId"];
		player_target_score[playerId] = (int)dcmd["score_old"];
		target_hit_count[playerId] = (int)dcmd["hit_count_old"];
		target_hit_max[playerId] = (int)dcmd["hit_count_max"]; 
		player_hit_rate[playerId] = (float)dcmd["hitcount_percentage"];
		// target_hits and roundOfHits are not per player, so they are restored as shared values.
		target_hits = (int)dcmd["target_hits"];
		
		string [] str = (string[]) dcmd["hit_turn_old"];
		player_hit_turn[playerId,0] = str[0];
		
		player_hit_turn[playerId,1] = str[1];
		player_hit_turn[playerId,2] = str[2];
		// The hit total is restored into playerId, like the other fields.
		player_targetHits[playerId] = (int)dcmd["player_targetHits"];
		roundOfHits = (int)dcmd["round_of_hits"];
		
		int [] temp = (int[])dcmd["hit_dart_status"];
		dartBoardStatus[playerId,0] = temp[0];
		dartBoardStatus[playerId,1] = temp[1];
		dartBoardStatus[playerId,2] = temp[2];
		dartBoardStatus[playerId,3] = temp[3];
		dartBoardStatus[playerId,4] = temp[4];
		dartBoardStatus[playerId,5] = temp[5];
		dartBoardStatus[playerId,6] = temp[6];
		dartBoardStatus[playerId,7] = temp[7];
		dartBoardStatus[playerId,8] = temp[8];
		dartBoardStatus[playerId,9] = temp[9];
		dartBoardStatus[playerId,10] = temp[10];
		dartBoardStatus[playerId,11] = temp[11];
		dartBoardStatus[playerId,12] = temp[12];
		dartBoardStatus[playerId,13] = temp[13];
		dartBoardStatus[playerId,14] = temp[14];
		dartBoardStatus[playerId,15] = temp[15];
		dartBoardStatus[playerId,16] = temp[16];
		dartBoardStatus[playerId,17] = temp[17];
		dartBoardStatus[playerId,18] = temp[18];
		dartBoardStatus[playerId,19] = temp[19];
		dartBoardStatus[playerId,20] = temp[20];
		dartBoardStatus[playerId,21] = temp[21];
		
		dartcounts[playerId]= (float)dcmd["total_hit_count"];
	}
	
	protected override void DoResetHitTurn(){
		target_hits = 0;
		roundOfHits = 0;
		
		player_hit_turn[currentPlayer , 0] = string.Empty;
		player_hit_turn[currentPlayer , 1] = string.Empty;
		player_hit_turn[currentPlayer , 2] = string.Empty;
	}
	
	protected override bool forceGameOver ()
	{
		// Only reached after bull (25) is cleared and GoToNextZone steps to 24.
		if (player_target_score [currentPlayer] == 24) {
			return true;
		}
		return false;
	}
	
	protected override Dictionary<string, object> RuleProcess (int hit_score, int hit_zone, int times, int data)
	{
		Dictionary<string, object> result = new Dictionary<string, object >();
		result ["isHit"] = false;
		result ["isGetScore"] = false;
		
		if (hit_score > 0) {
			result ["isHit"] = true;
		}
		
		current_gain_score = 0;
		
		//hit zone
		if( player_target_score[currentPlayer] == 25 && hit_zone == player_target_score[currentPlayer] || //BULL
		   hit_zone == player_target_score[currentPlayer] && times == (int)practiceType) //多層ring
		{
			target_hits ++;
			roundOfHits++;
			
			player_targetHits[currentPlayer] ++;
			target_hit_count[currentPlayer]++;
			int checkZone = player_target_score[currentPlayer];
			
			
			if( checkZone == 25 )
				checkZone = 1;
			
			// Data 82 adds two points to player_score; every other qualifying dart adds one.
			if( data == 82 ) //bull 算兩層
				player_score[currentPlayer] +=2;
			else
				player_score[currentPlayer] ++;
			
			// Once enough hits land, the zone is marked cleared and the player moves to the next
			// target, which resets the zone counter.
			if (target_hits >= target_amount) {
				dartBoardStatus[currentPlayer,checkZone] = -1;
				current_gain_score = 1;
				result ["isGetScore"] = true;
				GoToNextZone(currentPlayer);
				target_hits = 0; 
			}
			
			// The best streak follows the current one while the current one is at or above it.
			if(target_hit_count[currentPlayer] >= target_hit_max[currentPlayer])
				target_hit_max[currentPlayer] = target_hit_count[currentPlayer];
			
			isHitTargetZone = true; 
			// currentDart is already one past this dart here, so currentDart-1 is its slot.
			player_Is_Hit[currentPlayer,currentRound,currentDart-1] = true;
		} else { 
			// A miss stores the run into the max only while no max exists yet, then resets the
			// run.
			if(target_hit_max[currentPlayer] == 0)
				target_hit_max[currentPlayer] = target_hit_count[currentPlayer];
			
			target_hit_count[currentPlayer] = 0;
			isHitTargetZone = false; 
			player_Is_Hit[currentPlayer,currentRound,currentDart-1] = false;
		}
		
		if(currentDart != 0) { 
			player_hit_turn [currentPlayer, currentDart - 1] = hit_zone.ToString() + " x " + times.ToString();
		}
		
		if(roundOfHits == 3) {
			isThreeHit = true;
			roundOfHits = 0;
		}
		
		// Runs before dartcounts is raised, so the current dart is in the divisor: a hit on dart 1
		// gives 1/1 = 100%, and a miss on dart 2 gives 1/2 = 50%.
		CalCulateHitRate(currentPlayer);
		
		dartcounts[currentPlayer]++;
		return result;
	}
	
	protected override void DoUpdateView (Dictionary<string, object> result = null)
	{
		EnableUI (true);
		
		ViewerDoublePractice viewer = (ViewerDoublePractice)viewerScript; 
		
		viewer.SetScoreBoxScores (currentPlayer, player_targetHits[currentPlayer]);
		
		viewer.SetTargetScore(player_target_score[currentPlayer]);
		
		bool []arrow = new bool[]{
			player_Is_Hit[currentPlayer,currentRound,0], 
			player_Is_Hit[currentPlayer,currentRound,1],
			player_Is_Hit[currentPlayer,currentRound,2]}; 
		
		viewer.SetArrowScores (currentPlayer,arrow, 
		                       new string[3] {player_hit_turn[currentPlayer, 0], 
			player_hit_turn[currentPlayer, 1],
			player_hit_turn[currentPlayer, 2]});
		
		viewer.SetDartBoard(dartBoardStatus,currentPlayer);
		viewer.SetPlayerDartFrame (currentPlayer);
		viewer.SetPlayerInFoFrame (currentPlayer);
		viewer.SetPlayerTextUI (Players [currentPlayer].name);
		viewer.SetRoundUI (currentRound);
		viewer.SetPercentageTextUI (player_hit_rate[currentPlayer]);
		viewer.SetTargetTipsOnDart (player_target_score[currentPlayer]);
		
		if (isThreeHit) {
			viewer.PlayThreeHitsEffect ();
		} else {
			viewer.StopThreeHitsEffect();
		}
		
		// Shows the larger of the best and current streaks.
		if(target_hit_max[currentPlayer] > target_hit_count[currentPlayer])
			viewer.SetTargetHitCount(currentPlayer, target_hit_max[currentPlayer], false);
		else
			viewer.SetTargetHitCount(currentPlayer, target_hit_count[currentPlayer], false);
		
		viewer.SetHitCountBar(currentPlayer, target_hit_count[currentPlayer], target_amount);
		
	}
	
	[SerializeField]
	int preTargetScore;
	/// <summary>
	/// Returns early when preTargetScore equals the target. Callers set preTargetScore to -1 to
	/// force a refresh, then store the new target. In Bull practice, zones other than 25 light
	/// nothing.
	/// </summary>
	void SetTargetLED(int p_current_player, int num)
	{
		if (preTargetScore == player_target_score [currentPlayer])
			return;
		
		ledctrl.turn_all_led_off ();
		ledctrl.ChangeToPlayerColor (currentPlayer);
		if (num == 25) {
			ledctrl.turne_bull ();
		} else if(num == 24) {
			//no light
		} else {
			if(practiceType == PracticeType.Double)
			{
				ledctrl.Turn_Led_By_Zone(num, 2,true);
			}
			else if(practiceType == PracticeType.Triple)
			{
				ledctrl.Turn_Led_By_Zone(num, 3,true);
			}
		}
	}
	
	void GoToNextZone (int current_player)
	{
		player_target_score [current_player]--;
		// After zone 1 the target wraps to bull (25).
		if (player_target_score [currentPlayer] == 0)
			player_target_score [current_player] = 25;
	}
	
	protected override IEnumerator RoundEndEffect ()
	{
		if (isThreeHit) {
			yield return new WaitForSeconds (2.5f);
			isThreeHit = false;
		}
	}
	protected override void StopRoundEndEffect ()
	{
		base.StopRoundEndEffect ();
		ViewerDoublePractice viewer = (ViewerDoublePractice)viewerScript; 
		viewer.StopThreeHitsEffect ();
		isThreeHit = false;
	}
	
	void CalCulateHitRate (int current_player)
	{
		// Float division, because dartcounts is float. For example, 2/3 rounds to 0.67 and is
		// stored as 67.
		float hitRate = (player_targetHits [currentPlayer] / dartcounts [currentPlayer]);
		player_hit_rate [current_player] = (float)(System.Math.Round (hitRate, 2)) * 100;
	}
	
	protected override void nextPlayer ()
	{
		base.nextPlayer ();
		preTargetScore = -1;
		SetTargetLED (currentPlayer, player_target_score[currentPlayer]);
		preTargetScore = player_target_score[currentPlayer];
	}
	
	protected override void nextRound ()
	{
		base.nextRound ();
		preTargetScore = -1;
		SetTargetLED (currentPlayer, player_target_score[currentPlayer]);
		preTargetScore = player_target_score[currentPlayer];
	}
	
	protected override void returnDartProcess ()
	{
		// returnDart has already stepped currentDart back, so it is the index RuleProcess wrote at.
		player_Is_Hit [currentPlayer, currentRound, currentDart] = false;
		base.returnDartProcess ();
		SetTargetLED (currentPlayer, player_target_score[currentPlayer]);
		preTargetScore = player_target_score[currentPlayer];
	}
	
	protected override void processData (int data, int[] msg)
	{
		base.processData (data, msg);
		// Data 0 leaves the LEDs as they are.
		if (data != 0) {
			SetTargetLED (currentPlayer, player_target_score[currentPlayer]);
			preTargetScore = player_target_score[currentPlayer];
		}
		
	}
	
	protected override void UsingNewFlow_PlayAudio (int p_hit_score, int p_data, int p_times)
	{
		// Checked in order: miss, data 81, data 82, then the ring. On a triple third dart in
		// Triple practice, the effect replaces the triple sound when field 5 is 1 for both earlier
		// darts of the round.
		if (!isHitTargetZone) {	//miss
			Game.PlayAudio( AudioName.SE_MISS);
		} else if (p_data == 81) { // bo
			Game.PlayAudio (AudioName.SE_BYE);
		} else if (p_data == 82) { // bi
			Game.PlayAudio (AudioName.SE_BULLseye);
		} else if (p_times == 1) {
			Game.PlayAudio( AudioName.SE_Hit);
		}else if(p_times == 2) {
			Game.PlayAudio( AudioName.SE_Double);
		}else if(p_times == 3) {
			if(practiceType==PracticeType.Triple && currentDart == 3 )
			{
				int[][] data = Players[currentPlayer].getData(currentRound);
				if(data[0][5] == 1 && data[1][5] == 1)
				{
					EffectObject.Stop ();
					EffectObject.PlayEffect(currentPlayer, EffectObject.effectCode.WhiteHorse, true, 0, 0, 0, PlayObjectType.Serialized, string.Empty, null);
				}
				else
				{
					Game.PlayAudio( AudioName.SE_Triple);
				}
			}
			else
			{
				Game.PlayAudio( AudioName.SE_Triple);
			}
		} 
	} 
	
	public void OpenSettingMenu()
	{	//若目前進度非從頭開始，則不可進入設定
		// Settings open only before the first dart of the first player in round 0.
		if(currentPlayer !=0 || currentDart !=0 || currentRound != 0)
		{
			return;
		}
		DoublePracticeSetting dps = GameObject.Find("UIManager").transform.Find("DoublePracticeSetting").
		GetComponent<DoublePracticeSetting>();
		dps.OpenSettingMenu();
	}
	
	/// <summary>
	/// Returns {multiplier, zone} for the robot at the player's current target. Bull practice and a
	/// bull target both use multiplier 2.
	/// </summary>
	protected override int[] GetRobotHitTarget ()
	{
		int[] outParam = new int[2];
		if( practiceType == PracticeType.Double )
		{
			outParam[0] = 2;
		}else if( practiceType == PracticeType.Triple )
		{
			outParam[0] = 3;
		}else
			outParam[0] = 2;
		
		outParam[1] = player_target_score[currentPlayer];
		if( outParam[1] == 25 )
			outParam[0] = 2;
		
		return outParam;
	}
}
