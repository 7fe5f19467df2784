/*
 * Runs a darts game in which each dart's points push a shared running total toward exactly 777,
 * and totals containing 7 digits pay the player. RuleProcess applies each hit to the shared total,
 * pool, jackpot and the current player's score, and returns a result dictionary that DoUpdateView
 * plays back through ViewerFightingSeven slot animations. DoSaveOldScore snapshots that state
 * before a dart, and DoSetPrevScore restores it when a dart is returned. After each change,
 * ShowLed restarts a coroutine that lights the board zones that would put a 7 into the total, with
 * sendLedCount throttling the commands. Audio and coin-text coroutines are restarted on each hit
 * and stopped at round changes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 777
/// </summary>
public class gameFightingSeven : gameSystem
{
	
	/// <summary>
	/// jackpot 分數
	/// </summary>
	private int jackpot_score;
	
	/// <summary>
	/// pool 分數
	/// </summary>
	private int pool_score;
	
	/// <summary>
	/// 目前分數
	/// </summary>
	private int current_score;
	
	/// <summary>
	/// 玩家分數
	/// </summary>
	private int[] player_score = new int[4];
	
	/// <summary>
	/// 玩家擊中次數
	/// </summary>
	private int[] player_hit_count = new int[4];

	/// <summary>
	/// 玩家超過次數Over
	/// </summary>
	private int[,] player_over_string = new int[4, 4];

	/// <summary>
	/// 玩家手臂的射標靶
	/// </summary>
	private string[,] player_hit_turn =
	{
		{string.Empty, string.Empty, string.Empty},
		{string.Empty, string.Empty, string.Empty},
		{string.Empty, string.Empty, string.Empty},
		{string.Empty, string.Empty, string.Empty}
	};

    /// <summary>
    /// 目前加分分數
    /// </summary>
    private int current_gain_score = 0;

    /// <summary>
    /// Total right after the latest hit, captured before a 777 or over reset, so the delayed slot
    /// sound reflects the value the dart produced.
    /// </summary>
    private int audio_Current_Score = 0;
    /// <summary>
    /// Pending IE_WaitToPlayAudio run, kept so a new hit or a round change can stop it first.
    /// </summary>
    private IEnumerator WaitToPlayAudiocortine;

    /// <summary>
    /// Set when the latest total contains a 7; RoundEndEffect consumes it once to hold the round
    /// end.
    /// </summary>
    private bool isPlayGetCoindEffect = false;

    private int _getPoolScore = 0;
    /// <summary>
    /// Pending WaitToShowGetCoins run; stopped before a new one starts and on a new round.
    /// </summary>
    private IEnumerator getCoinsCortine;

    /// <summary>
    /// Running LED coroutine; ShowLed stops it before starting another, so two runs never
    /// interleave commands.
    /// </summary>
    private IEnumerator showLedCortine;

    /// <summary>
    /// LED commands sent since the last pause; IE_CheckOverSendLedCommit waits one second and
    /// resets it once it passes 18.
    /// </summary>
    private int sendLedCount = 0;

	/// <summary>
	/// 遊戲初始
	/// </summary>
	protected override void gameInit()
	{
		// Shared totals start fresh: jackpot 233, an empty pool, and a running total from 100 to
		// 479, which is then drawn and lit.
		jackpot_score = 233;
		pool_score = 0;
		current_score = GenerateCurrentScore(380, 100);
		DoUpdateView();

		ShowLed(current_score);
	}
	
	protected override void frameUpdate()
	{
	}
	
	/// <summary>
	/// 注入分數顯示
	/// </summary>
	/// <returns>分數顯示</returns>
	/// <param name="playerId">玩家ID</param>
	protected override string DoGetGameCustomScore(int playerId)
	{
		// Builds one line per nonzero counter in the order Pool (one 7), D-Pool (two 7s), Jackpot
		// (exactly 777), Over; only the last has no trailing newline, and a player with no counts
		// gets an empty string.
		string score_string = string.Empty;
		if (player_over_string[playerId, 0] > 0)
		{
			score_string += "Pool x " + player_over_string[playerId, 0];
			score_string += "\n";
		}
		if (player_over_string[playerId, 1] > 0)
		{
			score_string += "D-Pool x " + player_over_string[playerId, 1];
			score_string += "\n";
		}
		if (player_over_string[playerId, 2] > 0)
		{
			score_string += "Jackpot x " + player_over_string[playerId, 2];
			score_string += "\n";
		}
		if (player_over_string[playerId, 3] > 0)
		{
			score_string += "Over x " + player_over_string[playerId, 3];
		}
		return score_string;
	}

	/// <summary>
	/// 注入統計分數階段
	/// </summary>
	/// <returns>注入統計戰績</returns>
	/// <param name="playerId">玩家ID</param>
	protected override int[] DoGetHitScore(int playerId)
	{
		// Only the last slot varies; it is the gain of the latest dart as set by RuleProcess,
		// negative after a miss penalty.
		return new int[] {0, 1, 0, 0, current_gain_score};
	}

	protected override bool UsingNewFlow()
	{
		return true;
	}

	/// <summary>
	/// 記錄原來的射標資訊
	/// </summary>
	/// <param name="dcmd">射標相關資訊</param>
	protected override void DoSaveOldScore(Dictionary<string, object> dcmd)
	{
		// Shared totals and the current player's values go under fixed keys that DoSetPrevScore
		// reads back; labels and counters are copied into new arrays so later hits do not change
		// the snapshot.
		dcmd["current_old"] = current_score;
		dcmd["jackpot_old"] = jackpot_score;
		dcmd["pool_old"] = pool_score;
		dcmd["score_old"] = player_score[currentPlayer];
		dcmd["hit_count_old"] = player_hit_count[currentPlayer];
		dcmd["hit_turn_old"] = new string[] {player_hit_turn[currentPlayer, 0], player_hit_turn[currentPlayer, 1], player_hit_turn[currentPlayer, 2]};
		dcmd["over_string_old"] = new int[] {player_over_string[currentPlayer, 0], player_over_string[currentPlayer, 1], player_over_string[currentPlayer, 2], player_over_string[currentPlayer, 3]};
	}

	/// <summary>
	/// 設定之前的分數
	/// </summary>
	/// <param name="dcmd">射標相關資訊</param>
	protected override void DoSetPrevScore(Dictionary<string, object> dcmd)
	{
		// Stopping the score box first lets the restored score show at once instead of finishing a
		// running animation.
		var viewer = viewerScript as ViewerFightingSeven;
		viewer.StopScoreBox(); //Force set score right now	
		// The player comes from the dictionary, not currentPlayer, so dcmd must also carry an int
		// under playerId; each cast throws if a key is missing or holds another type.
		int playerId = (int)dcmd["playerId"];
		player_score[playerId] = (int)dcmd["score_old"];
		// Running total, jackpot and pool are shared by all players, so returning a dart rolls
		// them back for everyone.
		current_score = (int)dcmd["current_old"];
		jackpot_score = (int)dcmd["jackpot_old"];
		pool_score = (int)dcmd["pool_old"];
		player_hit_count[playerId] = (int)dcmd["hit_count_old"];

		var hit_turn = (string[])dcmd["hit_turn_old"];
		player_hit_turn[playerId, 0] = hit_turn[0];
		player_hit_turn[playerId, 1] = hit_turn[1];
		player_hit_turn[playerId, 2] = hit_turn[2];

		var over_string = (int[])dcmd["over_string_old"];
		player_over_string[playerId, 0] = over_string[0];
		player_over_string[playerId, 1] = over_string[1];
		player_over_string[playerId, 2] = over_string[2];
		player_over_string[playerId, 3] = over_string[3];
	}
	
	/// <summary>
	/// 回合切換的時候重置擊中的標靶
	/// </summary>
	protected override void DoResetHitTurn()
	{
		player_hit_turn[currentPlayer, 0] = string.Empty;
		player_hit_turn[currentPlayer, 1] = string.Empty;
		player_hit_turn[currentPlayer, 2] = string.Empty;
	}

	/// <summary>
	/// 更新畫面（多型）
	/// </summary>
	/// <param name="result">影響結果。</param>
	protected override void DoUpdateView(Dictionary<string, object> result = null)
	{
		// Goal hints come from the current total, before any result is shown.
		EnableUI(true);
		string[] goal = calculateGoal(current_score);
		var viewerUI = viewerScript as ViewerFightingSeven; 
		viewerUI.OffAnimation();

		// For a returned dart the score box and pool are set without animation, and the LEDs are
		// recomputed for the restored total.
		if (isReturnDartUpdateView)
        {
            viewerUI.ImmediatelySetScoreBoxScores(currentPlayer, player_score[currentPlayer]);
            viewerUI.ImmediatelySetTxtPool(pool_score);

			ShowLed(current_score);
        }
        else
        {
			viewerUI.SetTxtPool(pool_score);
			viewerUI.SetScoreBoxScores(currentPlayer, player_score[currentPlayer]);
        }
		
		viewerUI.SetCurrentState("p: " + currentPlayer + ", d: " + currentDart + ", r: " + currentRound + ", r_d: " + returnDartTimes);

        viewerUI.SetTxtGoalDiff(goal);

		viewerUI.SetTxtJackpot(jackpot_score);

		// With no result, as at init or a returned dart, the slot shows the current total
		// directly.
		if(result != null) {
			if ((bool)result["hasScore"]) {
				// On 777, input is disabled while the slot shows 777 and then the newly drawn
				// total; only then is the player passed, using the dart index RuleProcess raised
				// to 3.
				if ((bool)result["is777"]) {
					EnableUI(false);
					viewerUI.SetSlotScore(pool_score, 777, () => {
						viewerUI.SetSlotScore(pool_score, (int)result["score"], () => {
							EnableUI(true);
							passPlayer(currentDart);
						});
					});
				}
				else if ((bool)result["over777"]) {
					// Past 777 the slot shows the overshooting total, then the over effect, then
					// the new total before input returns; since the 777 case also sets over777,
					// is777 must be tested first.
					EnableUI(false);
					viewerUI.SetSlotScore(pool_score, (int)result["over_score"], null);
					viewerUI.ShowOverEffect(() => {
						viewerUI.SetSlotScore(pool_score, (int)result["score"], () => {
                       		EnableUI(true);
                        	passPlayer(currentDart);
                    	});
                	});
				}
				else {
					// Any other scoring dart just rolls the slot to the new total.
					viewerUI.SetSlotScore(pool_score, (int)result["score"], null);
				}
			}
		} else {
			viewerUI.SetSlotScore(pool_score, current_score, null);
		}

        viewerUI.SetArrowScores(currentPlayer, new string[]{player_hit_turn[currentPlayer, 0] + "", player_hit_turn[currentPlayer, 1] + "", player_hit_turn[currentPlayer, 2] + ""});
	}

	private void PlaySlotudio(int p_cerrent_Score)
	{
		// Counts 7 characters in the decimal text and plays the matching slot sound for 1, 2 or 3
		// sevens, otherwise the zero-seven sound; 707 gives 2.
		char[] _current_Score_Array = p_cerrent_Score.ToString().ToCharArray();
		int _sevenCount = 0;
		for (int i = 0; i < _current_Score_Array.Length; i++) {
			if (_current_Score_Array[i] == '7') {
				_sevenCount++;
			}
		}
		
		if (_sevenCount == 1) {
			Game.PlayAudio(AudioName.p777_1_slot_machine);
		}
		else if (_sevenCount == 2) {
			Game.PlayAudio(AudioName.p777_2_slot_machine);
		}
		else if (_sevenCount == 3) {
			Game.PlayAudio(AudioName.p777_3_slot_machine);
		}
		else {
			Game.PlayAudio(AudioName.p777_0_slot_machine);
		}
	}

	protected override bool forceGameOver()
    {
        return false;
    }

    private void SkipAnimation()
    {
        var viewerUI = viewerScript as ViewerFightingSeven; 
		viewerUI.OffAnimation();
    }

    /// <summary>
    /// Generates the current_score.
    /// </summary>
    /// <returns>The current_score.</returns>
    /// <param name="m">最大值</param>
	private int GenerateCurrentScore(int m, int base_score)
	{
		// Random.value scaled to 32 bits is truncated through long, its low 24 bits are kept so it
		// is non-negative, and it is reduced mod m, giving base_score to base_score + m - 1; m 380
		// and base 100 give 100 to 479. m must be positive.
		int iRVal = (int)(long)(UnityEngine.Random.value * 4294967296);
		iRVal = iRVal & 0xffffff;
		iRVal %= m;
		iRVal = iRVal + base_score;
		return iRVal;
	}

	/// <summary>
	/// calculateGoal
	/// </summary>
	/// <returns>Goal string array.</returns>
	/// <param name="score">目前分數</param>
	private string[] calculateGoal(int score)
	{
		// Gives the distance to 777 as three hints: the whole difference, its last two digits and
		// its last digit, so adding them makes all, the low two, or the units digit 7. Example:
		// 432 gives 345, 45, 5.
		string[] result = new string[3];

		// 相差分數
		int goal_diff = 777 - score;

		int[] singleNumers = GetSingleNumber(goal_diff);

		int single = singleNumers[0];
		int ten = singleNumers[1];
		int hundred = singleNumers[2];

		// 相差分數（SA)
		if (hundred == 0 && ten == 0) {
			result[0] = single + "";
		}
		else if (hundred == 0 && ten != 0) {
			result[0] = ten + "" + single;
		}
		else {
			result[0] = hundred + "" + ten + "" + single;
		}

		// 相差分數（DA)
		if (ten == 0 && single == 0) {
			// When the low digits already match, 100 or 10 is offered so the hint stays nonzero
			// and keeps those digits at 7; 457 gives 320, 20, 10.
			result[1] = "100" + string.Empty;
		}
		else if (ten == 0 && single != 0) {
			result[1] = single + "";
		}
		else {
			result[1] = ten + "" + single;
		}

		// 相差分數（TA)
		if (single == 0) {
			result[2] = "10" + string.Empty;
		}
		else {
			result[2] = single + "";
		}

		return result;
	}

	/// <summary>
	/// Checks the gain pool.
	/// </summary>
	/// <returns>The gain pool.</returns>
	/// <param name="score">Score.</param>
	private int checkGainPool(int score)
	{
		// Counts 7s among units, tens and hundreds only; 717 gives 2.
		int number = 0;
		int[] singleNumers = GetSingleNumber(score);
		foreach(int n in singleNumers) {
			if (n == 7) {
				number++;
			}
		}
		return number;
	}

	/// <summary>
	/// Gets the single number.
	/// </summary>
	/// <returns>single, ten, hundred</returns>
	/// <param name="score">目前分數</param>
	private int[] GetSingleNumber(int score)
	{
		// Order is units, tens, hundreds, the reverse of reading order: 345 gives 5, 4, 3.
		// Negative input yields negative digits.
		int single = score % 10;
		int ten	= (score % 100) / 10;
		int hundred = (score / 100) % 10;
		return new int[] {single, ten, hundred};
	}

	/// <summary>
	/// Gets the starter score.
	/// </summary>
	/// <returns>The starter score.</returns>
	private int GetStarterScore()
	{
		// Jackpot after a 777: 233, plus 0 to 167 from Random.value, plus ten per round by integer
		// division; in round 5 that is 283 to 450.
		return 233 + (int)(UnityEngine.Random.value * 167) + 100 * currentRound / 10;
	}

	/// <summary>
	/// 規則處理RuleProcess
	/// </summary>
	/// <returns>更新畫面需要的Dictionary.</returns>
	/// <param name="hit_score">擊中分數.</param>
	/// <param name="hit_zone">射針位置.</param>
	/// <param name="times">數量.</param>
	protected override Dictionary<string, object> RuleProcess(int hit_score, int hit_zone, int times, int data)
	{
		// Every key is preset, so DoUpdateView can cast any of them without checking.
		var result = new Dictionary<string, object>();
		result["is777"] = false;
		result["over777"] = false;
        result["hasScore"] = false;
        result["over_score"] = 0;
        result["score"] = 0;

		current_score += hit_score;
		audio_Current_Score = current_score;
		
		if (hit_score > 0)
		{
            result["hasScore"] = true;
		}

		// gain_score starts as the raw hit and is replaced by one of the cases below before it
		// reaches the player's score.
		int gain_score = hit_score;
		bool scoreIsZero = false;
		// 未中獎
		if (current_score < 777)
		{
			if (hit_score > 0)
			{
				// Payout below 777 depends on how many digits are 7. Example: total 300 hit for 17
				// gives 317, one 7, so the player gains pool plus 17 and the pool empties; a hit
				// of 12 gives 312, so 12 goes to pool and jackpot and the player gains nothing.
				int gainedPoolNumber = checkGainPool(current_score);
				if (gainedPoolNumber == 0) {
					pool_score += hit_score;
					jackpot_score += hit_score;
					// 這回合沒有拿得到的Pool
					gain_score = 0;
					if(getCoinsCortine != null) {
						StopCoroutine(getCoinsCortine);
					}
				}
                else {
					// 這回合有拿得到的Pool
					gain_score = pool_score + hit_score * gainedPoolNumber;
					if(getCoinsCortine != null) {
						StopCoroutine(getCoinsCortine);
					}
					// Coin text appears after one second with pool plus hit and the 7 count.
					getCoinsCortine = WaitToShowGetCoins(pool_score + hit_score, gainedPoolNumber, 1f);
					StartCoroutine(getCoinsCortine);		

					pool_score = 0;
				}
				
				// Three 7s below 777 cannot occur, so only one or two are counted here.
				switch(gainedPoolNumber) {
					case 1:
						player_over_string[currentPlayer, 0]++;
						break;
					case 2:
						player_over_string[currentPlayer, 1]++;
						break;
					default: break;
				}
			}
			else
			{
				scoreIsZero = true;
			}

			// Pool is capped at 200 and jackpot at 777 only on this branch.
			CheckLimit();
		}
		else
		{
			if (current_score == 777)
			{
				// Exactly 777 pays jackpot plus pool plus three times the hit: jackpot 300, pool
				// 50 and hit 20 give 420.
				gain_score = jackpot_score + pool_score + hit_score * 3;
				if(getCoinsCortine != null) {
					StopCoroutine(getCoinsCortine);
				}
				getCoinsCortine = WaitToShowGetCoins(pool_score + hit_score, 3, 1f);
				StartCoroutine(getCoinsCortine);

				pool_score = 0;

				jackpot_score = GetStarterScore();
				result["is777"] = true;
				player_over_string[currentPlayer, 2]++;
				
				// 中獎則回合馬上結束
				if (currentDart < 3) {
					// Raising currentDart to 3 ends the turn, so this hit's label is written to
					// the third arrow slot.
					currentDart = 3;
				}
			}
			else
			{
				// Overshooting pays nothing, keeps the overshooting total for the viewer and also
				// ends the turn.
				result["over_score"] = current_score;
				gain_score = 0;
				player_over_string[currentPlayer, 3]++;
				
				if (currentDart < 3) {
					currentDart = 3;
				}
			}
			
			// Both 777 and over draw a new total of 150 values from 250 plus a round share of 150;
			// round 5 of 10 gives 325 to 474. Game.MaxRound must be nonzero.
			current_score	= GenerateCurrentScore(150, 250 + 150 * currentRound / Game.MaxRound);
			result["over777"] = true;
		}
		
		// 分數不可減為負值
		if (scoreIsZero)
		{
			// The penalty is the player's score capped at 20, moved from the player into both
			// jackpot and pool: a player at 12 loses 12, one at 90 loses 20.
			int score = player_score[currentPlayer];
			if (score >= 20)
			{
				score = 20;
			}
			jackpot_score += score;
			pool_score += score;
			gain_score = -score;
		}

		player_score[currentPlayer] += gain_score;

        player_hit_count[currentPlayer] ++;
        
		// currentDart is 1-based here; zero would index slot -1. Zone 25 single and double show as
		// Bull and DBull.
		if (currentDart != 0)
		{
			
			if (hit_zone == 25 && times == 1) {
				player_hit_turn[currentPlayer, currentDart - 1] = "Bull";
			}
			else if (hit_zone == 25 && times == 2)
			{
				player_hit_turn[currentPlayer, currentDart - 1] = "DBull";
			}
			else {
				player_hit_turn[currentPlayer, currentDart - 1] = hit_zone + " x " + times;
			}
		}

		current_gain_score = gain_score;
		// The total to display, which after 777 or over is already the newly drawn one.
		result["score"] = current_score;
		return result;
	}
    
    #region 新照明用code

    private void ShowLed(int p_nowScore)
    {
		if(showLedCortine != null) {
			StopCoroutine(showLedCortine);
		}
		// The coroutine reads current_score at call time.
		showLedCortine = IE_ShowLed(current_score);
		StartCoroutine(showLedCortine);
    }

	private IEnumerator IE_ShowLed(int p_nowScore)
	{
		// Nothing is lit once the turn is at its third dart.
		if (currentDart == 3) {
			yield break;
		}
		
		// Each command first bumps sendLedCount and passes IE_CheckOverSendLedCommit, so after 18
		// commands the next waits one second; the extra 15 check below also pauses before the
		// colour command.
		sendLedCount += 1;
		yield return StartCoroutine(IE_CheckOverSendLedCommit());
		ledctrl.Turn_All_Led_Dark();

		if (sendLedCount > 15) {
			yield return new WaitForSeconds(1f);
			sendLedCount = 0;
		}

		sendLedCount += 1;
		yield return StartCoroutine(IE_CheckOverSendLedCommit());
		ledctrl.ChangeToPlayerColor(currentPlayer);

		// 檢查四種板子
        for (int i = 1; i < 21; i++) {
            // For segment i, _aaa holds the 7 count from single, double and triple, left 0 when
            // the sum passes 777 or has no 7.
            int[] _aaa = new int[3];

            for (int j = 1; j < 4; j++) {
                int _score = p_nowScore + i * j;
                if (_score > 777) {
                    continue;
                }

                char[] _num = _score.ToString().ToCharArray();
                int _sevenCount = 0;
                // Only the first three characters are read, so the total must have at least three
                // digits.
                for (int k = 0; k < 3; k++) {
                    if (_num[k] == '7') {
                        _sevenCount++;
                    }
                }
                if (_sevenCount > 0) {
                    _aaa[j - 1] = _sevenCount;
                }
            }

            // At 700 or more, a segment whose single, double and triple all give a 7 is lit whole,
            // with any multiplier landing exactly on 777 in white; at 760, segment 1 gives 761,
            // 762 and 763.
            if (_aaa[0] > 0 && _aaa[1] > 0 && _aaa[2] > 0 && p_nowScore >= 700) {
                sendLedCount += 1;
				yield return StartCoroutine(IE_CheckOverSendLedCommit());
                ledctrl.Turn_Led_By_Number(i);

                for (int j = 1; j < 4; j++) {
                    if (p_nowScore + i * j == 777) {
                        sendLedCount += 3;
						yield return StartCoroutine(IE_CheckOverSendLedCommit());
                        ledctrl.SetWhiteColor();
                        ledctrl.Turn_Led_By_Zone(i, j, true);
                        sendLedCount += 1;
						yield return StartCoroutine(IE_CheckOverSendLedCommit());
                        ledctrl.ChangeToPlayerColor(currentPlayer);
                    }
                }
            }
            else {
                // Otherwise only the single is checked below 700, all three at 700 or more; a
                // multiplier with a 7 lights its zone, in white when it hits 777. Example: at 757
                // single 20 is white, at 450 single 7 (457) uses the player colour.
                int _checkHitCount = p_nowScore >= 700 ? 4 : 2;
                for (int j = 1; j < _checkHitCount; j++) {
                    if (_aaa[j - 1] > 0) {
                        if (p_nowScore + i * j == 777) {
                            sendLedCount += 3;
							yield return StartCoroutine(IE_CheckOverSendLedCommit());
                            ledctrl.SetWhiteColor();
                            ledctrl.Turn_Led_By_Zone(i, j, true);
                            sendLedCount += 1;
							yield return StartCoroutine(IE_CheckOverSendLedCommit());
                            ledctrl.ChangeToPlayerColor(currentPlayer);
                        }
                        else {
                            sendLedCount += 1;
							yield return StartCoroutine(IE_CheckOverSendLedCommit());
                            ledctrl.Turn_Led_By_Zone(i, j, true);
                        }
                    }
                }
            }
        }

        // Bull counts as 50: from the first 7 in total plus 50, turne_bull is sent once per
        // remaining position, so 427 (477) sends it twice.
        int _redCenter = p_nowScore + 50;
        char[] _bullScoreArray = _redCenter.ToString().ToCharArray();
        int _bullSevenCount = 0;
        for (int i = 0; i < 3; i++) {
            if (_bullScoreArray[i] == '7') {
                _bullSevenCount++;
            }
            if (_bullSevenCount > 0) {
                
                sendLedCount += 1;
				yield return StartCoroutine(IE_CheckOverSendLedCommit());
                ledctrl.turne_bull();
            }
        }

		// Reset so the next run starts with a full command budget.
		sendLedCount = 0;
	}

	private IEnumerator IE_CheckOverSendLedCommit()
	{
		if (sendLedCount > 18) {
			yield return new WaitForSeconds(1f);
			sendLedCount = 0;
		}
	}

    private void SetPlayerLedLight(int p_player)
    {
        // Sends a fixed command for players 0 to 3; other values send nothing.
        switch (p_player) {
            case 0:
                ledctrl.sendcmd(0x25, 0x45, 4, 4); // 黃色寶石
                break;
            case 1:
                ledctrl.sendcmd(0x25, 0x45, 5, 5);
                break;
            case 2:
                ledctrl.sendcmd(0x25, 0x45, 1, 1); // 白色寶石
                break;
            case 3:
                ledctrl.sendcmd(0x25, 0x45, 6, 6); // 移除玩家燈
                break;
        }
    }
    #endregion
    
	private IEnumerator WaitToShowGetCoins(int p_poolScore, int p_hitTimes, float p_waitTime)
    {
        // Stopping the coroutine during this wait cancels the coin text.
        yield return new WaitForSeconds(p_waitTime);
        var viewerUI = viewerScript as ViewerFightingSeven;
        viewerUI.ShowCoinsText(p_poolScore, p_hitTimes);
    }

	protected override void UsingNewFlow_PlayAudio(int p_hit_score, int p_data, int p_times)
	{	
		// Data 81, 82 and 0 each have their own sound; other hits sound by multiplier, and
		// multipliers outside 1 to 3 play nothing here.
		if (p_data == 81) 
		{
			Game.PlayAudio (AudioName.Missing);
		}
		else if (p_data == 82) 
		{
			Game.PlayAudio (AudioName.Hit_Agent_Itself);
		}
        else if (p_data == 0) {
            Game.PlayAudio (AudioName.mutiple_plus);
		}
		else 
		{
			if (p_times == 1) {
				Game.PlayAudio(AudioName.big_single);
			}
			else if (p_times == 2) {
				Game.PlayAudio(AudioName.big_double);
			}
			else if (p_times == 3) {
				Game.PlayAudio(AudioName.big_triple);
			}
		}

		// Restarting means only the latest hit's slot sound plays.
		if(WaitToPlayAudiocortine != null) {
			StopCoroutine(WaitToPlayAudiocortine);
		}
		WaitToPlayAudiocortine = IE_WaitToPlayAudio();
     	StartCoroutine(WaitToPlayAudiocortine);
	}

	private IEnumerator IE_WaitToPlayAudio()
	{		
		// Throws if /initObject is not found; the loop below waits for that source to stop before
		// the slot sound.
		AudioSource _audioSource = GameObject.Find("/initObject").GetComponent<AudioSource>();
        
        char[] _seven = audio_Current_Score.ToString().ToCharArray();
        int _sevenCount = 0;
        for (int i = 0; i < _seven.Length; i++) {
            if (_seven[i] == '7') {
                _sevenCount++;
            }
        }
        // Set before waiting, so RoundEndEffect sees it even if this coroutine is stopped during
        // the wait.
        isPlayGetCoindEffect = _sevenCount == 0 ? false : true;

		while(_audioSource.isPlaying)
		{
			yield return null;
		}

		PlaySlotudio(audio_Current_Score);
	}

	private void CheckLimit() {
		if (pool_score > 200) {
			pool_score = 200;
		}
		if (jackpot_score > 777) {
			jackpot_score = 777;
		}
	}

	protected override void nextPlayer()
	{
		// LEDs are redrawn in the next player's colour, and the remove-darts tip shrinks to zero
		// over half a second.
		base.nextPlayer();
		ShowLed(current_score);

		var tips = GameObject.Find("UIManager/DartTips/TipsRemoveDarts");
        iTween.ScaleTo(tips, iTween.Hash("x", 0, "y", 0, "z", 0,  "time", 0.5f));
	}

	protected override void nextRound()
	{
		base.nextRound();
		var tips = GameObject.Find("UIManager/DartTips/TipsRemoveDarts");
        iTween.ScaleTo(tips, iTween.Hash("x", 0, "y", 0, "z", 0,  "time", 0.5f));

		// Pending slot sound and coin text from the last turn are dropped before the new round.
		if(WaitToPlayAudiocortine != null) {
			StopCoroutine(WaitToPlayAudiocortine);
		}
		if(getCoinsCortine != null) {
			StopCoroutine(getCoinsCortine);
		}
		ShowLed(currentPlayer);
	}

	protected override IEnumerator RoundEndEffect()
	{
        // Holds the round end 2.5 seconds, once, after a last dart whose total contained a 7.
        if (isPlayGetCoindEffect && currentDart == 3) {
            isPlayGetCoindEffect = false;
            yield return new WaitForSeconds(2.5f);
        }
    }

    protected override void StopRoundEndEffect()
	{
		base.StopRoundEndEffect();
		var viewerUI = viewerScript as ViewerFightingSeven;
		// Also hides any coin text still showing.
		viewerUI.CloseCoinsText();
	}

	protected override void processData(int data, int[] msg)
    {
        base.processData(data, msg);
        // Data 0 leaves the board lights unchanged; any other value redraws them.
        if (data != 0) {
            ShowLed(current_score);
        }
    }

    protected override void returnDartProcess()
    {
        // isReturnDartUpdateView is raised only around this call, so only this update uses the
        // immediate setters and redraws the LEDs.
        if (UsingNewFlow()) {
            SetPrevScore();
            isReturnDartUpdateView = true;
            DoUpdateView();
            isReturnDartUpdateView = false;
        }

        var tips = GameObject.Find("UIManager/DartTips/TipsRemoveDarts");
        iTween.ScaleTo(tips, iTween.Hash("x", 0, "y", 0, "z", 0,  "time", 0.5f));
    }

    protected override int[] GetRobotHitTarget()
    {
        int[] _hitData = new int[2];
        // Aims at the first goal hint reachable with one dart, else 0. Example: 432 gives 345, 45,
        // 5; 345 is unreachable, 45 is triple 15, reaching 477.
        string[] _goal = calculateGoal(current_score);

        int _bestScore = 0;
        //先看有沒有剩餘一針
        for (int i = 0; i < 3; i++) {
            if (CanOneDartToScore(int.Parse(_goal[i]))) {
                _bestScore = int.Parse(_goal[i]);
                break;
            }
        }

        _hitData = getHitData(_bestScore);
        return _hitData;
    }

    private int[] getHitData(int p_distanceScore)
    {
        // Returns multiplier then segment: 20 or less is a single, 0 leaving segment 0; multiples
        // of 3 a triple, even values to 40 a double, 50 double 25, anything else single 20.
        int[] _hitData = new int[2];
        if (p_distanceScore <= 20) {
            _hitData[0] = 1;
            for (int i = 1; i < 21; i++) {
                if (i <= p_distanceScore) {
                    _hitData[1] = i;
                }
            }
        }
        else if (p_distanceScore % 3 == 0) {
            _hitData[0] = 3;
            _hitData[1] = p_distanceScore / 3;
        }
        else if (p_distanceScore % 2 == 0 && p_distanceScore / 2 < 21) {
            _hitData[0] = 2;
            _hitData[1] = p_distanceScore / 2;
        }
        else if (p_distanceScore == 50) {
            _hitData[0] = 2;
            _hitData[1] = 25;
        }
        else {
            _hitData[0] = 1;
            _hitData[1] = 20;
        }
        return _hitData;
    }

    private bool CanOneDartToScore(int p_score)
    {
        // True for a triple or double of at most 20, 50, or any value below 21, including 0.
        bool _canOne = false;
        if (p_score % 3 == 0 && p_score / 3 < 21 || 
            p_score % 2 == 0 && p_score / 2 < 21 || 
            p_score == 50 || 
            p_score < 21) {
            _canOne = true;
        }
        return _canOne;
    }
}
