using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;

/// <summary>
/// Base of the game modes that ViewerManager loads into GameManager_resource. It owns the mode's
/// life cycle: the first frame calls gameInit, then every frame takes one code (the board through
/// Message, a robot seat through Robot, an online opponent through OnlineMessage), scores it with
/// DataMap and runs the turn as OISystem and cricketSystem do: three darts, the round-end effect,
/// the remove-darts wait (OK key, button or the dart-time setting), next player, next round, and
/// after the last round the game over, the upload and the result scene.
/// </summary>
public abstract class gameSystem : MonoBehaviour
{
	public delegate void HitEvent(int p_playerIndex, int p_hitZone, int p_hitTimes);//玩家Index、Hit的Zone、1次、2次、3次
	public HitEvent hitEvent;

	public OnlineConversationsSystem onlineConversationsSystem;
	public Button returnDartButton;
	public Button gameLeftButton;
	public Button removeDartsFinishedButton;
	public Button redButton;
	public DataPush _DataPush;

	protected PlayerObject[] Players;
	protected ViewerBase viewerScript;
	protected int currentPlayer;
	protected int currentRound;
	protected int currentDart;
	protected int returnDartTimes;
	protected bool gameOverFlag;
	protected Coroutine gameOverCoroutine;
	protected float m_startdelaystarttime;
	protected bool isReturnDartUpdateView;

	private const float blockZoneHitDelay = 3.2f;
	private float blockMiss;
	private float blockHit;
	private bool isInit;
	private bool isEnableUI = true;
	private bool leftKeyFlag;
	private bool isPassConfirmed;
	private bool isWaitRemoveDarts;
	private Coroutine roundEndCoroutine;
	private IEnumerator roundEndEffect;
	private Stack<Dictionary<string, object>> prevScores = new Stack<Dictionary<string, object>>();
	private bool Money;
	private bool lessMoneyFlag;
	private bool isAllYouCanPlay;
	private System.DateTime lessMoneyStart;

	private Robot robot;
	private int[] robotAimTarget;
	private bool isRobotAim;
	private float tempRobotDeley = 3f;

	protected virtual void Start()
	{
		Players = Game.Player;
		viewerScript = GetComponent<ViewerBase>();
		isAllYouCanPlay = AllYouCanPlayManger.AllYouCanPlay_Mod;

		if (returnDartButton != null) returnDartButton.onClick.AddListener(returnDart);
		if (gameLeftButton != null) gameLeftButton.onClick.AddListener(LeftKey);
		if (removeDartsFinishedButton != null) removeDartsFinishedButton.onClick.AddListener(OkKey);
		if (redButton != null) redButton.onClick.AddListener(OkKey);
		m_startdelaystarttime = Time.time;
	}

	/// <summary>
	/// Runs on the first frame, after every Start of the mode's object, so the viewer has bound its
	/// children before the mode draws on it.
	/// </summary>
	void GameStart()
	{
		viewerScript.SetScoreBoxAmount(Game.MaxPlayer);
		for (int i = 0; i < Game.MaxPlayer; i++)
		{
			viewerScript.SetScoreBoxNames(i, Players[i].name);
			viewerScript.SetScoreBoxScores(i, 0);
		}
		ShowCurrentPlayer();
		gameInit();
		Message.ClearRecv();
		m_startdelaystarttime = Time.time;
	}

	void ShowCurrentPlayer()
	{
		viewerScript.SetTxtRound(currentRound);
		viewerScript.dartsCount = currentDart;
		viewerScript.SelectScoreBox(currentPlayer);
		viewerScript.ChangePlayerIcon(Players[currentPlayer].photoMaterial.mainTexture as Texture2D, currentPlayer, Players[currentPlayer]);
	}

	protected virtual void Update()
	{
		if (!isInit)
		{
			isInit = true;
			GameStart();
		}
		if (tempRobotDeley > 0)
		{
			tempRobotDeley -= Time.deltaTime;
		}
		if (Online.IsOnlineGame)
		{
			onlineConversationsSystem.currentPlayer = currentPlayer;
		}

		frameUpdate();

		// Nothing is taken while the UI is locked (a mode's animation), while the price is short or
		// during the start delay of a turn.
		if (!isEnableUI || lessMoneyFlag || Time.time - m_startdelaystarttime < GameParams.START_DELAY)
		{
			Message.ClearRecv();
			return;
		}

		int data = GetInputData();
		int[] scoreSet = DataMap.GetScore(data);

		// Any other code closes the exit prompt; a key then does nothing else.
		if (leftKeyFlag && data != -1 && data != 85)
		{
			leftKeyFlag = false;
			PopupSystem.ClearPopup();
			if (data >= 83)
			{
				return;
			}
		}
		switch (data)
		{
			case 83://上
				returnDart();
				break;
			case 85://左
				LeftKey();
				break;
			case 87://OK
				OkKey();
				break;
		}

		// Keys and codes outside the board map to -1 and are not darts, as in OISystem.
		if (data != -1 && scoreSet[1] != -1 && !gameOverFlag && currentDart < 3)
		{
			processData(data, scoreSet);
			pay_money();
			if (!UsingNewFlow())
			{
				currentDart++;
			}
			viewerScript.dartsCount = currentDart;
			if (currentDart >= 3)
			{
				removedartExtra();
			}
			if (!gameOverFlag && forceGameOver())
			{
				gameOverFlag = true;
				gameOverCoroutine = StartCoroutine(gameOverStarter());
			}
		}

		if (currentDart >= 3 && roundEndCoroutine == null && !gameOverFlag)
		{
			roundEndCoroutine = StartCoroutine(RoundEnd());
		}
	}

	/// <summary>
	/// One code a frame from the current seat: a local seat reads Message (with the hit and miss
	/// block windows of the board), an online opponent reads OnlineMessage and a robot aims, waits
	/// GlobalData.RobotDeley and throws through Robot.GetData.
	/// </summary>
	int GetInputData()
	{
		PlayerObject player = Players[currentPlayer];
		//線上遊戲中會斷線 斷線換機器人
		if (player.type == PlayerType.Online && Game.Online_Robot)
		{
			player.type = PlayerType.Online_Robot;
		}
		if (player.type == PlayerType.Robot || player.type == PlayerType.Online_Robot)
		{
			return GetRobotData();
		}
		if (player.type == PlayerType.Online)
		{
			return OnlineMessage.Recv;
		}

		int value = Message.Recv;
		if ((value == 0 && Time.time < blockMiss) || (value == 0 && GameSettingDatas.GetInstance().MissThreshold == 0))
		{
			value = -1;
		}
		if (value > 0 && value <= 82 && Time.time < blockHit)
		{
			value = -1;
		}
		if (value >= 0 && value <= 82)
		{
			blockMiss = Time.time + GlobalData.BLOCK_MISS_DELAY_TIME;
			blockHit = Time.time + GlobalData.BLOCK_HIT_DELAY_TIME;
			if (Online.IsOnlineGame && currentDart < 3)
			{
				Online.Hit(value.ToString());
			}
		}
		return value;
	}

	/// <summary>
	/// The robot works in two steps as in cricketSystem: it aims (GetRobotHitTarget), and after
	/// GlobalData.RobotDeley throws, or presses OK once the remove-darts wait or the game over is on.
	/// </summary>
	int GetRobotData()
	{
		if (tempRobotDeley <= 0 && isRobotAim)
		{
			if (isWaitRemoveDarts || gameOverFlag)
			{
				isRobotAim = false;
				return 87;
			}
			if (currentDart < 3)
			{
				if (robot == null)
				{
					robot = new GameObject().AddComponent<Robot>();
				}
				robot.SetRobot(Players[currentPlayer].robotRank);
				isRobotAim = false;
				return robot.GetData(robotAimTarget);
			}
		}
		else if (!isRobotAim)
		{
			if (!gameOverFlag && currentDart < 3)
			{
				robotAimTarget = GetRobotHitTarget();
			}
			tempRobotDeley = GlobalData.RobotDeley;
			isRobotAim = true;
		}
		return -1;
	}

	void OkKey()
	{
		// The buttons stay wired after the game over has handed on to the result scene.
		if (!enabled)
		{
			return;
		}
		pay_money();
		if (gameOverFlag)
		{
			// OK skips the wait before the result scene.
			StopCoroutine(gameOverCoroutine);
			GameOverProcess();
		}
		else if (roundEndCoroutine != null)
		{
			NextTurn();
		}
		else if (currentDart < 3)
		{
			// OK before the third dart passes the rest of the turn.
			passPlayer(currentDart);
			isPassConfirmed = true;
		}
	}

	void LeftKey()
	{
		// The first press asks, the second leaves the game.
		if (leftKeyFlag)
		{
			PopupSystem.ClearPopup();
			Game.PlayAudio(AudioName.MenuClickS02);
			Game.LoadLevel(SceneMenu.Menu);
		}
		else
		{
			leftKeyFlag = true;
			Game.PlayAudio(AudioName.MenuClickS02);
			PopupSystem.DisplayHintMessage(ScriptLocalization.Get("ExitGame_TxtTips"));
		}
	}

	IEnumerator RoundEnd()
	{
		roundEndEffect = RoundEndEffect();
		yield return StartCoroutine(roundEndEffect);
		roundEndEffect = null;
		if (gameOverFlag)
		{
			yield break;
		}
		if (!isPassConfirmed)
		{
			// Waits for the darts to be removed: OK, the button, or the dart-time setting.
			ShowRemoveDarts(true);
			float waitStart = Time.time;
			int dartTime = GameSettingDatas.GetInstance().DartTime;
			while (!isEnableUI || dartTime <= 0 || Time.time - waitStart < dartTime)
			{
				yield return null;
			}
		}
		roundEndCoroutine = null;
		NextTurn();
	}

	void NextTurn()
	{
		StopRoundEndEffect();
		EffectObject.Stop();
		if (Online.IsOnlineGame && Players[currentPlayer].type != PlayerType.Online)
		{
			Online.RoundEnd();
		}
		isPassConfirmed = false;
		isRobotAim = false;

		if (currentPlayer >= Game.MaxPlayer - 1 && currentRound >= Game.MaxRound - 1)
		{
			gameOverFlag = true;
			gameOverCoroutine = StartCoroutine(gameOverStarter());
			return;
		}
		if (currentPlayer >= Game.MaxPlayer - 1)
		{
			nextRound();
		}
		else
		{
			nextPlayer();
		}
		if (UsingNewFlow())
		{
			DoResetHitTurn();
			DoUpdateView();
		}
		blockMiss = Time.time + blockZoneHitDelay;
		Message.ClearRecv();
	}

	void ShowRemoveDarts(bool active)
	{
		isWaitRemoveDarts = active;
		// The CountUp scene runs a mode without ViewerManager.
		if (ViewerManager.manager != null)
		{
			ViewerManager.manager.DisplayRemoveDarts(active);
		}
	}

	/// <summary>
	/// Ends the current turn with the darts from index dart on passed: each is written as a zero
	/// (miss) dart, as OISystem.updateWait does.
	/// </summary>
	protected void passPlayer(int dart)
	{
		for (int i = dart; i < 3; i++)
		{
			// The dictionary-based flow records only thrown darts, one saved state each.
			if (!UsingNewFlow())
			{
				Players[currentPlayer].setData(currentRound, i, 0);
			}
			passdart();
		}
		passPlayerProcess();
		removedartExtra();
		currentDart = 3;
		viewerScript.dartsCount = currentDart;
	}

	/// <summary>
	/// Take-back of one dart, up to Game.returnMaxTimes per player in a game and never online. A
	/// take-back before the first dart of a turn returns to the last dart of the seat before, and
	/// one during the game-over wait cancels the game over.
	/// </summary>
	public void returnDart()
	{
		if (!enabled || (currentDart == 0 && currentPlayer == 0 && currentRound == 0))
		{
			return;
		}
		if (Game.returnMaxTimes * Game.MaxPlayer <= returnDartTimes || Online.IsOnlineGame)
		{
			return;
		}
		returnDartTimes++;
		StopRoundEndEffect();
		if (gameOverFlag)
		{
			StopCoroutine(gameOverCoroutine);
			gameOverFlag = false;
		}
		isPassConfirmed = false;
		Game.PlayAudio(AudioName.MenuBackS02);

		bool isplayerroundchange = false;
		currentDart--;
		if (currentDart < 0)
		{
			currentDart = 2;
			currentPlayer--;
			isplayerroundchange = true;
			if (currentPlayer < 0)
			{
				currentPlayer = Game.MaxPlayer - 1;
				currentRound--;
			}
		}
		// Skips back over darts that a pass left empty, down to dart 0. Only the dictionary-based
		// flow leaves a passed dart empty; in the other a -1 is a thrown dart the mode did not record.
		int[][] toData = Players[currentPlayer].getData(currentRound);
		while (UsingNewFlow() && toData[currentDart][0] == -1 && currentDart > 0)
		{
			currentDart--;
		}
		Players[currentPlayer].ReduceEffCount(currentRound, currentDart);
		Players[currentPlayer].setData(currentRound, currentDart, -1);

		if (isplayerroundchange)
		{
			ShowCurrentPlayer();
		}
		viewerScript.dartsCount = currentDart;
		viewerScript.OnPrevStep(currentRound, currentDart, currentPlayer);
		returnDartProcess(isplayerroundchange);
	}

	protected IEnumerator gameOverStarter()
	{
		pay_money(true);
		// A take-back in this second cancels the game over, as in OISystem.GameOver_wait.
		yield return new WaitForSeconds(1f);
		yield return StartCoroutine(GameOverWinnerEffect());
		GameOverProcess();
	}

	void GameOverProcess()
	{
		EffectObject.Stop();
		enabled = false;
		Game.PlayerWinnerId = GetShowWinnerPlayer();
		DataPush.isSendPushData = true;
		pushLoginPlayerDate();
		gameOver();
	}

	/// <summary>
	/// Takes the game's price once a game as OISystem.pay_money does: in business mode only, not in
	/// all-you-can-play, on a dart or OK from the second round on, or at the game over if not yet
	/// taken. A shortfall pauses scoring while rePaid retries, until Money_WAIT ends the game.
	/// </summary>
	void pay_money(bool p_isGameOver = false)
	{
		if (!GameParams.GetInstance().IsBusiness || isAllYouCanPlay || Money || (!p_isGameOver && currentRound == 0))
		{
			return;
		}
		Money = true;
		int code = CoinController.GamePayMoney(GetNowGameType(), Game.MaxPlayer);
		if (code != 0)
		{
			lessMoneyFlag = true;
			lessMoneyStart = System.DateTime.Now;
			ShowLessMoney(code);
			Message.Left += BackToMainScene;
			Message.Right += lessMoneyClick;
			Message.Right += PopupSystem.BtnClickedForKeyBoard;
			StartCoroutine(rePaid());
		}
	}

	void ShowLessMoney(int lessMoney)
	{
		PopupSystem.DisplayYesNoMessage(ScriptLocalization.Get("Coin_txtInsertCoin1", false) + lessMoney + ScriptLocalization.Get("Coin_txtInsertCoin2", false) + GameParams.Money_WAIT + ScriptLocalization.Get("Coin_txtInsertCoin3"),
			BackToMainScene, lessMoneyClick, ScriptLocalization.Get("PlayerInfo_BtnBackMenu"), ScriptLocalization.Get("OnlineMenu_TxtConfirm"));
	}

	IEnumerator rePaid()
	{
		yield return new WaitForSeconds(0.2f);
		int lessMoney = CoinController.GamePayMoney(GetNowGameType(), Game.MaxPlayer);
		if (lessMoney == 0)
		{
			lessMoneyFlag = false;
			Message.Right -= lessMoneyClick;
			Message.Right -= PopupSystem.BtnClickedForKeyBoard;
			PopupSystem.ClearPopup();
		}
		else if ((System.DateTime.Now - lessMoneyStart).TotalSeconds < GameParams.Money_WAIT)
		{
			PopupSystem.YESNOMESSAGETEXT.text = ScriptLocalization.Get("Coin_txtInsertCoin1", false) + lessMoney + ScriptLocalization.Get("Coin_txtInsertCoin2", false) + (int)(GameParams.Money_WAIT - (System.DateTime.Now - lessMoneyStart).TotalSeconds) + ScriptLocalization.Get("Coin_txtInsertCoin3", false);
			StartCoroutine(rePaid());
		}
		else
		{
			BackToMainScene();
		}
	}

	void BackToMainScene()
	{
		Message.ClearRecv();
		Message.Left -= BackToMainScene;
		Message.Right -= lessMoneyClick;
		Message.Right -= PopupSystem.BtnClickedForKeyBoard;
		if (Online.IsOnlineGame)
		{
			Online.GameOver();
		}
		PopupSystem.ClearPopup();
		Game.LoadLevel(SceneMenu.Menu);
	}

	void lessMoneyClick()
	{
		StartCoroutine(lessMoneyClickCoroutine());
	}

	IEnumerator lessMoneyClickCoroutine()
	{
		yield return new WaitForSeconds(0.2f);
		ShowLessMoney(CoinController.GamePayMoney(GetNowGameType(), Game.MaxPlayer));
	}

	/// <summary>
	/// Locks or unlocks the player's input and the game buttons.
	/// </summary>
	protected void EnableUI(bool enable)
	{
		isEnableUI = enable;
		foreach (Button button in new Button[] { returnDartButton, gameLeftButton, removeDartsFinishedButton, redButton })
		{
			if (button != null)
			{
				button.interactable = enable;
			}
		}
	}

	/// <summary>
	/// Restores the state saved before the last dart of the dictionary-based flow.
	/// </summary>
	protected void SetPrevScore()
	{
		if (prevScores.Count > 0)
		{
			DoSetPrevScore(prevScores.Pop());
		}
	}

	protected int GetNowGameType()
	{
		//激战模式
		if (Game.Type == GameType.GAME_PK)
		{
			return (int)GamePK.Type;
		}
		return (int)Game.Type;
	}

	/// <summary>
	/// The number of darts that the player has recorded a multiplier for over the whole game.
	/// </summary>
	protected int getTimes(int player)
	{
		int times = 0;
		for (int round = 0; round < Game.MaxRound; round++)
		{
			int[][] data = Players[player].getData(round);
			for (int dart = 0; dart < 3; dart++)
			{
				if (data[dart][0] != -1 && data[dart][2] > 0)
				{
					times += data[dart][2];
				}
			}
		}
		return times;
	}

	/// <summary>
	/// Archery points of a board code: double bull 100, bull 50, then outward from the bull the
	/// inner single 30, treble 15, outer single 10 and double 5.
	/// </summary>
	protected int CalculateArrowZone(int data)
	{
		if (data == 82) return 100;
		if (data == 81) return 50;
		switch ((data - 1) / 20)
		{
			case 0: return 30;
			case 1: return 15;
			case 2: return 10;
			case 3: return 5;
		}
		return 0;
	}

	/// <summary>
	/// Lights every zone that finishes the rest (target minus scored) with one dart.
	/// </summary>
	protected void ShowNearLed(int p_score, int p_target)
	{
		int rest = p_target - p_score;
		for (int zone = 1; zone <= 20; zone++)
		{
			for (int times = 1; times <= 3; times++)
			{
				if (zone * times == rest)
				{
					ledctrl.Turn_Led_By_Zone(zone, times, true);
				}
			}
		}
		if (rest == 50)
		{
			ledctrl.turne_bull();
		}
	}

	#region 可覆寫流程

	protected virtual void gameInit() { }

	protected virtual void frameUpdate() { }

	/// <summary>
	/// One dart: raises hitEvent; in the dictionary-based flow it also saves the state for a
	/// take-back, counts the dart, applies RuleProcess, records DoGetHitScore as the dart's score
	/// and updates the view. The old flow counts the dart after the mode's processData returns.
	/// </summary>
	protected virtual void processData(int data, int[] message)
	{
		int times = (message[1] == 4) ? 1 : message[1];
		if (hitEvent != null)
		{
			hitEvent(currentPlayer, message[0], times);
		}
		if (!UsingNewFlow())
		{
			return;
		}
		Dictionary<string, object> dcmd = new Dictionary<string, object>();
		dcmd["playerId"] = currentPlayer;
		DoSaveOldScore(dcmd);
		prevScores.Push(dcmd);

		int dart = currentDart;
		currentDart++;
		Dictionary<string, object> result = RuleProcess(message[0] * times, message[0], message[1], data);
		int[] hitScore = DoGetHitScore(currentPlayer);
		Players[currentPlayer].setData(currentRound, dart, data, hitScore[0], hitScore[1], hitScore[2], hitScore[3], hitScore[4]);
		UsingNewFlow_PlayAudio(message[0] * times, data, message[1]);
		DoUpdateView(result);
	}

	protected virtual void nextPlayer()
	{
		currentDart = 0;
		currentPlayer++;
		ShowCurrentPlayer();
		m_startdelaystarttime = Time.time;
		viewerScript.OnNextPlayer(currentPlayer);
	}

	protected virtual void nextRound()
	{
		currentDart = 0;
		currentPlayer = 0;
		currentRound++;
		ShowCurrentPlayer();
		m_startdelaystarttime = Time.time;
		viewerScript.OnNextRound(currentRound, currentPlayer);
	}

	protected virtual IEnumerator RoundEndEffect() { yield return null; }

	protected virtual void StopRoundEndEffect()
	{
		if (roundEndCoroutine != null)
		{
			StopCoroutine(roundEndCoroutine);
			roundEndCoroutine = null;
		}
		if (roundEndEffect != null)
		{
			StopCoroutine(roundEndEffect);
			roundEndEffect = null;
		}
		ShowRemoveDarts(false);
	}

	protected virtual void returnDartProcess()
	{
		if (UsingNewFlow())
		{
			SetPrevScore();
			DoUpdateView();
		}
	}

	protected virtual void returnDartProcess(bool isplayerroundchange)
	{
		returnDartProcess();
	}

	protected virtual void passPlayerProcess() { }

	protected virtual void passdart() { }

	protected virtual void passreturn() { }

	protected virtual void removedartExtra() { }

	protected virtual int[] GetRobotHitTarget() { return new int[] { 3, 20 }; }

	/// <summary>
	/// The seat with the highest total, the first seat on a tie.
	/// </summary>
	protected virtual int GetShowWinnerPlayer()
	{
		int winner = 0;
		for (int i = 1; i < Game.MaxPlayer; i++)
		{
			if (Players[i].getTotalScore(0, Game.MaxRound - 1) > Players[winner].getTotalScore(0, Game.MaxRound - 1))
			{
				winner = i;
			}
		}
		return winner;
	}

	protected virtual IEnumerator GameOverWinnerEffect() { yield break; }

	/// <summary>
	/// Ranks by total score (ties keep the seat order), writes the result lines with the mode's
	/// DoGetGameCustomScore and loads the result scene.
	/// </summary>
	protected virtual void gameOver()
	{
		Game.Player = Players;
		int[] id = new int[Game.MaxPlayer];
		for (int i = 0; i < Game.MaxPlayer; i++)
		{
			id[i] = i;
		}
		for (int i = 0; i < Game.MaxPlayer; i++)
		{
			for (int j = i + 1; j < Game.MaxPlayer; j++)
			{
				if (Players[id[i]].getTotalScore(0, Game.MaxRound - 1) < Players[id[j]].getTotalScore(0, Game.MaxRound - 1))
				{
					int tmp = id[i];
					id[i] = id[j];
					id[j] = tmp;
				}
			}
		}
		for (int i = 0; i < Game.MaxPlayer; i++)
		{
			Game.Player[i].gameOverString.Add(Game.Player[i].getTotalScore(0, Game.MaxRound - 1).ToString());
			Game.Player[i].gameOverString.Add(DoGetGameCustomScore(i));
			Game.Player[i].gameOverString.Add(string.Empty);
			Game.Player[id[i]].rank = i;
		}
		Game.PlayerWinnerId = id[0];
		Game.LoadLevel(SceneMenu.GameOver);
	}

	/// <summary>
	/// Uploads each seat's record as OISystem does: a member by id, anyone else as "9".
	/// </summary>
	protected virtual void pushLoginPlayerDate()
	{
		bool isLogin = false;
		int gameType = GetNowGameType();
		for (int i = 0; i < Game.MaxPlayer; i++)
		{
			string id = 9.ToString();
			if (!Players[i].card.isSparringCard && (!string.IsNullOrEmpty(Players[i].token) || !string.IsNullOrEmpty(Players[i].id)))
			{
				id = Players[i].id;
				isLogin = true;
			}
			_DataPush.setPlayerDate(i, Game.MaxPlayer, gameType, id, string.Empty, Players[i].getPPD(Game.MaxRound - 1, 3),
				Players[i].getTotalScore(0, Game.MaxRound - 1), Players[i].getData(), Players[i].getEffCount(), 0);
		}
		if (isLogin && !Game.Online_Robot)
		{
			if (Game.IsLeague)
			{
				_DataPush.pushDate(LeagueSystem.DATA.id, LeagueSystem.DATA.nowGameCount, LeagueSystem.DATA.nowGameLeg, Game.PlayerWinnerId + 1);
			}
			else
			{
				_DataPush.pushDate(string.Empty, 0, 0, Game.PlayerWinnerId + 1);
			}
		}
		else
		{
			DataPush.isSendPushData = false;
		}
	}

	#endregion

	#region 新流程 (Dictionary)

	protected virtual bool UsingNewFlow() { return false; }

	protected virtual Dictionary<string, object> RuleProcess(int hit_score, int hit_zone, int times, int data) { return new Dictionary<string, object>(); }

	protected virtual bool forceGameOver() { return false; }

	protected virtual int[] DoGetHitScore(int playerId) { return new int[] { 0, 1, 0, 0, 0 }; }

	protected virtual string DoGetGameCustomScore(int playerId) { return string.Empty; }

	protected virtual void DoResetHitTurn() { }

	protected virtual void DoSaveOldScore(Dictionary<string, object> dcmd) { }

	protected virtual void DoSetPrevScore(Dictionary<string, object> dcmd) { }

	protected virtual void DoUpdateView(Dictionary<string, object> result = null) { }

	protected virtual void UsingNewFlow_PlayAudio(int p_hit_score, int p_data, int p_times) { }

	#endregion
}
