using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Engine = UnityStandIn.Engine;
using static TestData;

// The game modes of GameManager_resource, built as ViewerManager builds them (the mode and its viewer
// on one object under UIManager/GamesContainer, the injected buttons and DataPush), played with
// darts fed through Message.Recv.
public class GameModesTests
{
	// ViewerBase's children: three darts, four score boxes (named 1-4 as ViewerCricketCountUp finds them).
	static readonly string[] Base = { "darts/[0-2]/[0-1]", "scoreBox/[1-4]/[0-4]", "scoreBox/[1-4]/Mask", "scoreBox/[1-4]/Icon", "scoreBox/[1-4]/headMask/head", "PlayerIconMask/PlayerIcon" };

	gameSystem mode;
	Transform root;

	void NewGame(GameType type, int rounds, params PlayerType[] seats)
	{
		Engine.Reset(TestData.NewFolder());
		Engine.SetScenes(SceneMenu.sceneName);
		UnityEngine.Random.InitState(1);
		new GameObject("initObject", typeof(AudioSource), typeof(IdleSystem));
		Popups();
		GameSettingDatas.GetInstance().LoadData();
		Game.Type = type;
		Game.MaxRound = rounds;
		Game.MaxPlayer = seats.Length;
		Game.IsTeam = false;
		Game.IsLeague = false;
		Game.Online_Robot = false;
		Game.Player = new PlayerObject[4];
		for (int i = 0; i < seats.Length; i++)
		{
			Game.Player[i] = new PlayerObject(rounds, seats[i], "P" + (i + 1));
			Game.Player[i].photoMaterial.mainTexture = new Texture2D(4, 4);
			Game.Player[i].robotRank = 28;
		}
	}

	// The Init scene's popups, which every scene load clears.
	internal static void Popups()
	{
		GameObject popup = new GameObject("PopupManager", UI);
		At(popup.transform, "HintMessage", "BlackMask", "Loading", "YesNoMessage/Text", "YesNoMessage/BtnYes", "YesNoMessage/BtnNo",
			"YesNoMessageOnline/Text", "YesNoMessageOnline/BtnYes", "YesNoMessageOnline/BtnNo", "YesNoMessageOnline/Name",
			"YesNoMessageOnline/isHomeDarts", "YesNoMessageOnline/isSteelBoard");
		popup.AddComponent<PopupSystem>();
	}

	void Mode<T, V>(params string[] paths) where T : gameSystem where V : ViewerBase
	{
		GameObject manager = new GameObject("UIManager", UI);
		At(manager.transform, "DartTips/TipsRemoveDarts", "SettingPanelGroup/Header/HeaderBG", "SettingPanelGroup/Header/BtnSetting",
			"SettingPanelGroup/Header/Btn_prev", "SettingPanelGroup/Header/Btn_skip");
		GameObject game = new GameObject("Game", UI);
		game.SetActive(false);
		game.transform.SetParent(Node(manager.transform, "GamesContainer"), false);
		root = game.transform;
		At(root, Base);
		At(root, paths);
		V viewer = game.AddComponent<V>();
		T t = game.AddComponent<T>();
		Fill(viewer);
		Fill(t);
		GamesTests.Conversations(t.onlineConversationsSystem.transform);
		t._DataPush = manager.AddComponent<DataPush>();
		mode = t;
	}

	void Start()
	{
		root.gameObject.SetActive(true);
		Engine.Step(70);
	}

	// One turn: the darts, then the remove-darts button (which passes the darts not thrown).
	void Turn(params int[] codes)
	{
		Engine.Step(100);
		foreach (int code in codes)
		{
			Message.Recv = code;
			Engine.Step(60);
		}
		mode.removeDartsFinishedButton.onClick.Invoke();
		Engine.Step(10);
	}

	void PassToEnd()
	{
		for (int i = 0; i < 40 && !Engine.LoadedScenes.Contains("Loading"); i++)
		{
			Turn();
		}
		Engine.Step(150);
	}

	void AssertResultScene()
	{
		Assert.Contains("Loading", Engine.LoadedScenes);
		Assert.Equal(SceneMenu.GameOver, Loading.SceneIndex);
		Assert.Empty(Engine.Exceptions);
	}

	string Txt(string path) => root.Find(path).GetComponent<Text>().text;

	// ---- 1. Count Up and Cricket Count-Up ----

	[Fact]
	public void CountUpAndCricketCountUpScoreEachRoundAndRankTheTotals()
	{
		NewGame(GameType.GAME_101, 2, PlayerType.Player, PlayerType.Player);
		Mode<countUpSystem, ViewerCountUp>("roundScores/[0-4]");
		Start();
		Turn(40, 20, 82);       // T20 S20 D-bull
		Assert.Equal("130", Txt("scoreBox/1/3"));
		Turn(57, 0);            // outer single 17, a miss, the third dart passed
		Turn(81);               // bull (50 with the red-score setting)
		Turn(39, 39, 39);
		Engine.Step(150);
		AssertResultScene();
		Assert.Equal(180, Game.Player[0].getTotalScore(0, 1));
		Assert.Equal(188, Game.Player[1].getTotalScore(0, 1));
		Assert.Equal(1, Game.PlayerWinnerId);
		Assert.Equal(0, Game.Player[1].rank);

		// Cricket Count-Up: round 1 counts only the 20s, round 2 only the 19s.
		NewGame(GameType.GAME_310, 2, PlayerType.Player, PlayerType.Player);
		Mode<gameCricketCountUp, ViewerCricketCountUp>("dartsTip/[0-2]/0", "RoundScores/[0-4]/Text");
		Start();
		Turn(40, 19, 80);       // T20, an off-target 19, D20
		Turn(20, 0);
		Turn(39);
		Turn(39, 39, 39);
		Engine.Step(150);
		AssertResultScene();
		Assert.Equal("157", Game.Player[0].gameOverString[0]);
		Assert.Equal("191", Game.Player[1].gameOverString[0]);
		Assert.Equal(1, Game.PlayerWinnerId);
	}

	// In business mode the price is taken once, on the first dart of the second round.
	[Fact]
	public void CountUpInBusinessModeTakesItsPriceOnce()
	{
		try
		{
			NewGame(GameType.GAME_101, 2, PlayerType.Player, PlayerType.Player);
			GameParams.GetInstance().IsBusiness = true;
			PriceForm.upDataPriceForm("[{\"game\":\"101\",\"cost\":{\"pay.gft\":\"3\",\"pay.vch\":\"3\",\"pay.coi\":\"2\"}}]");
			Money.Insert(10 - Money.Get());
			Mode<countUpSystem, ViewerCountUp>("roundScores/[0-4]");
			Start();
			Turn(20);
			Turn(20);
			Assert.Equal(10, Money.Get());
			Turn(20, 20, 20);
			Turn(20);
			Engine.Step(150);
			AssertResultScene();
			Assert.Equal(6, Money.Get());   // two seats at 2
		}
		finally { GameParams.GetInstance().IsBusiness = false; }
	}

	// A short credit stops the darts on the insert-coin prompt until the coins are in.
	[Fact]
	public void CountUpInBusinessModeWaitsForAShortCredit()
	{
		try
		{
			NewGame(GameType.GAME_101, 2, PlayerType.Player);
			GameParams.GetInstance().IsBusiness = true;
			PriceForm.upDataPriceForm("[{\"game\":\"101\",\"cost\":{\"pay.gft\":\"3\",\"pay.vch\":\"3\",\"pay.coi\":\"2\"}}]");
			Money.Insert(1 - Money.Get());
			Mode<countUpSystem, ViewerCountUp>("roundScores/[0-4]");
			Start();
			Turn(20);
			Engine.Step(100);
			foreach (int code in new[] { 20, 20 }) { Message.Recv = code; Engine.Step(60); }
			Assert.True(PopupSystem.IsHintMessageShowing());
			Assert.Equal(40, Game.Player[0].getTotalScore(0, 1));    // the dart after the prompt is not taken
			Money.Insert(1);
			Engine.Step(10);
			Assert.Equal(0, Money.Get());
			Assert.False(PopupSystem.IsHintMessageShowing());
			Turn(20);
			Assert.Equal(60, Game.Player[0].getTotalScore(0, 1));
			Assert.Empty(Engine.Exceptions);
		}
		finally { GameParams.GetInstance().IsBusiness = false; }
	}

	// ---- 2. Archery and the Double, Triple and Bull practice ----

	[Fact]
	public void ArcheryAndPracticeCountHitsOnTheTargetRing()
	{
		NewGame(GameType.GAME_602, 1, PlayerType.Player);
		Mode<gameArchery, ViewerArchery>("roundScores/[0-4]/[0-2]");
		Start();
		Turn(82, 81, 5);        // 100, 50, and 30 for the inner single
		Engine.Step(150);
		AssertResultScene();
		Assert.Equal(new[] { "180", "", "Bull x 2" }, Game.Player[0].gameOverString);

		// The double practice aims at 20, then 19...; a dart counts only on the practice's ring.
		NewGame(GameType.GAME_801, 1, PlayerType.Player);
		Mode<gameDoublePractice, ViewerDoublePractice>("DartBoard/[1-20]/[0-1]", "DartBoard/25/[0-1]", "info_frame/TOTALROUND", "arrowScores/[0-2]", "arrowStorage/[0-2]");
		Start();
		Turn(80, 79, 18);
		Assert.False(root.Find("DartBoard/20").gameObject.activeSelf);   // 20 done, the target moved on
		Engine.Step(150);
		AssertResultScene();
		Assert.Equal(2, Game.Player[0].getTotalScore(0, 0));
		Assert.StartsWith("hit2", Game.Player[0].gameOverString[1]);
		Assert.EndsWith("hit Rate67%\n", Game.Player[0].gameOverString[1]);   // 2 hits in 3 darts
	}

	// ---- 3. The fun modes, each to its end ----

	[Fact]
	public void RussianRouletteFewestDrinksWins()
	{
		NewGame(GameType.GAME_503, 1, PlayerType.Player, PlayerType.Player);
		Mode<gameRussian, ViewerRussian>("board/[0-20]", "beer/[0-19]", "hitdarts/[0-2]/[0-3]", "arrowScores/[0-2]", "arrowStorage/[0-2]");
		Fill(new GameObject("RussianEffec", UI).AddComponent<russianEFT>());
		Start();
		Turn(0, 0, 0);          // three misses, three drinks
		Turn(82, 82, 82);       // the bull holds no beer
		Engine.Step(150);
		AssertResultScene();
		Assert.Equal("Drink:3", Game.Player[0].gameOverString[0]);
		Assert.Equal("Drink:0", Game.Player[1].gameOverString[0]);
		Assert.Equal(1, Game.PlayerWinnerId);
	}

	[Fact]
	public void TicTacToeALineOfClosedZonesWins()
	{
		NewGame(GameType.GAME_403, 12, PlayerType.Player, PlayerType.Player);
		Mode<gameTicTacToe, ViewerTictac>("zones/[0-8]/Number", "zones/[0-8]/Mark0", "zones/[0-8]/Mark1", "zones/[0-8]/Tip");
		Fill(new GameObject("BustMovie", UI).AddComponent<BustMovie>());
		Start();
		// The zones' numbers are on the screen; take a line without the bull.
		int[] zone = Enumerable.Range(0, 9).Select(i => int.Parse(Txt("zones/" + i + "/Number"))).ToArray();
		int[] line = new[] { new[] { 0, 1, 2 }, new[] { 3, 4, 5 }, new[] { 6, 7, 8 }, new[] { 0, 3, 6 }, new[] { 1, 4, 7 }, new[] { 2, 5, 8 } }
			.First(l => l.All(z => zone[z] <= 20)).Select(z => zone[z]).ToArray();
		Turn(20 + line[0], line[0], 20 + line[1]);   // a treble and a single close a zone
		Turn();
		Engine.Step(100);
		foreach (int code in new[] { line[1], 20 + line[2], line[2] })
		{
			Message.Recv = code;
			Engine.Step(60);
		}
		Engine.Step(150);
		AssertResultScene();
		Assert.Equal(0, Game.PlayerWinnerId);
		Assert.Equal(0, Game.Player[0].rank);
	}

	[Fact]
	public void BoxingKnockOutEndsTheFight()
	{
		NewGame(GameType.GAME_509, 5, PlayerType.Player, PlayerType.Player);
		var box = new[] { "Box/Mask", "Box/HP_Mask", "Box/Frame", "Box/Name", "Box/HitCount", "Box/HPBlack/HP", "Box/NowHP", "KO_Mask", "Character", "MedicineBox/Text", "HitBox/HitIcon_1/Text", "HitBox/HitIcon_2/Text", "HitBox/HitIcon_3/Text" };
		Mode<gameBoxing, ViewerBoxing>(box.Select(p => "players/[0-3]/" + p).ToArray());
		Start();
		for (int round = 0; round < 3; round++)
		{
			if (round > 0) Turn();  // player 2 passes
			// The zones that hit player 2 this round are shown on player 2's box.
			int zone = int.Parse(Txt("players/1/HitBox/HitIcon_1/Text"));
			Turn(20 + zone, 20 + zone, 20 + zone);  // three damage a treble
		}
		Engine.Step(150);
		AssertResultScene();
		Assert.Equal(0, Game.PlayerWinnerId);
		Assert.Equal("Hit : 27", Game.Player[0].gameOverString[0]);
	}

	[Fact]
	public void FightingSevenScoresEachDartsGainAndRanksTheTotals()
	{
		NewGame(GameType.GAME_504, 1, PlayerType.Player, PlayerType.Player);
		Mode<gameFightingSeven, ViewerFightingSeven>("arrowScores/[0-2]", "arrowStorage/[0-2]", "slot_manager/slot1", "slot_manager/slot2", "slot_manager/slot3");
		ViewerFightingSeven viewer = root.GetComponent<ViewerFightingSeven>();
		viewer.txt_diff = new Text[3];
		Fill(viewer);
		Node(root, "coin_effect").gameObject.AddComponent<ParticleSystem>();
		var slots = Node(root, "slot_manager").gameObject.AddComponent<Soltemex.Slot_Manager>();
		Fill(slots);
		foreach (GameObject s in new[] { slots.slot1, slots.slot2, slots.slot3 }) s.AddComponent<Soltemex.slot>();
		Start();
		Turn(1, 2, 3);
		// The score box shows the mode's own score; the record holds the same gains.
		Assert.Equal(Game.Player[0].getTotalScore(0, 0).ToString(), Txt("scoreBox/1/1"));
		Turn(20, 20, 20);
		Engine.Step(150);
		AssertResultScene();
		int[] totals = { Game.Player[0].getTotalScore(0, 0), Game.Player[1].getTotalScore(0, 0) };
		Assert.Equal(totals[1] > totals[0] ? 1 : 0, Game.PlayerWinnerId);
	}

	[Fact]
	public void ShootOutClearsTheTargetForItsMagnifiedScore()
	{
		NewGame(GameType.GAME_511, 8, PlayerType.Player, PlayerType.Player);
		Mode<gameShootOut, ViewerShootOut>("RoundScores/[0-3]/[0-2]", "dartsTip/[0-2]/0", "hitEffect/Icon");
		Start();
		int target = int.Parse(Txt("TargetScore"));
		Engine.Step(100);
		// Throws the checkout that the mode shows, as its robot does.
		for (int i = 0; i < 3 && Txt("TargetScore") != "0"; i++)
		{
			string tip = Txt("EndDartTipsText").Split(' ', StringSplitOptions.RemoveEmptyEntries)[0];
			string[] zm = tip.Split('x');
			Message.Recv = tip == "D" ? 82 : tip == "B" ? 81 : int.Parse(zm[0]) + new[] { 0, 0, 60, 20 }[int.Parse(zm[1])];
			Engine.Step(60);
		}
		mode.removeDartsFinishedButton.onClick.Invoke();
		PassToEnd();
		AssertResultScene();
		Assert.Equal(target, Game.Player[0].getTotalScore(0, 7));   // round 1 magnifies by 1
		Assert.Equal(0, Game.Player[1].getTotalScore(0, 7));
		Assert.Equal(0, Game.PlayerWinnerId);
	}

	[Fact]
	public void RPGBossFallsToARoundEndingOnAHittableDigit()
	{
		NewGame(GameType.GAME_510, 2, PlayerType.Player, PlayerType.Player);
		Mode<gameRPG, ViewerRPG>("players/[0-3]/Mask", "players/[0-3]/Name", "players/[0-3]/Score", "players/[0-3]/PlayerIcon", "hitDart/[0-2]/HitDartsText", "boss/HP", "boss/HPText");
		object boss = ((Array)typeof(gameRPG).GetField("boss", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(mode)).GetValue(0);
		boss.GetType().GetField("maxHP").SetValue(boss, 10);
		Start();
		// "... 尾數不是a,b,c無法造成傷害": a round total ending in a, b or c hurts the boss.
		int digit = Txt("canHitScoreTip").First(char.IsDigit) - '0';
		Turn(40, 40, digit == 0 ? 10 : digit);
		Engine.Step(150);
		AssertResultScene();
		Assert.Contains("Damge : " + (120 + (digit == 0 ? 10 : digit)), Game.Player[0].gameOverString);
		Assert.Equal(0, Game.PlayerWinnerId);   // the ranking runs from the most damage
	}

	// ---- 4. Take-back ----

	[Fact]
	public void TakeBackRestoresTheScoreBeforeTheDart()
	{
		NewGame(GameType.GAME_101, 2, PlayerType.Player, PlayerType.Player);
		Mode<countUpSystem, ViewerCountUp>("roundScores/[0-4]");
		Start();
		Engine.Step(100);
		foreach (int code in new[] { 40, 5 }) { Message.Recv = code; Engine.Step(60); }
		mode.returnDartButton.onClick.Invoke();
		Assert.Equal(60, Game.Player[0].getTotalScore(0, 0));
		Assert.Equal("60", Txt("mainScore"));
		Turn(1, 2);
		Assert.Equal(63, Game.Player[0].getTotalScore(0, 0));
		mode.returnDartButton.onClick.Invoke();     // back from player 2's turn to player 1's last dart
		Assert.Equal(61, Game.Player[0].getTotalScore(0, 0));
		Assert.Equal("61", Txt("mainScore"));

		// The dictionary-based flow restores the saved state: the target goes back to 20.
		NewGame(GameType.GAME_801, 1, PlayerType.Player);
		Mode<gameDoublePractice, ViewerDoublePractice>("DartBoard/[1-20]/[0-1]", "DartBoard/25/[0-1]", "info_frame/TOTALROUND", "arrowScores/[0-2]", "arrowStorage/[0-2]");
		Start();
		Engine.Step(100);
		Message.Recv = 80;
		Engine.Step(60);
		Assert.Equal("1", Txt("scoreBox/1/1"));
		mode.returnDartButton.onClick.Invoke();
		Assert.Equal("0", Txt("scoreBox/1/1"));
		Assert.True(root.Find("DartBoard/20").gameObject.activeSelf);
		Message.Recv = 80;
		Engine.Step(60);
		Assert.Equal("1", Txt("scoreBox/1/1"));
		Assert.Empty(Engine.Exceptions);
	}

	// Archery records no miss: a take-back after one takes back the miss alone.
	[Fact]
	public void ArcheryTakeBackAfterAMissKeepsTheDartBefore()
	{
		NewGame(GameType.GAME_602, 1, PlayerType.Player);
		Mode<gameArchery, ViewerArchery>("roundScores/[0-4]/[0-2]");
		Start();
		Engine.Step(100);
		foreach (int code in new[] { 81, 0 }) { Message.Recv = code; Engine.Step(60); }
		mode.returnDartButton.onClick.Invoke();
		Assert.Equal(50, Game.Player[0].getTotalScore(0, 0));
		Turn(82, 82);           // the two darts left
		Engine.Step(150);
		AssertResultScene();
		Assert.Equal("250", Game.Player[0].gameOverString[0]);
	}

	// ---- 5. The robot seat ----

	[Fact]
	public void RobotSeatThrowsAtTheModesTargetAndIsScoredLikeAPlayer()
	{
		NewGame(GameType.GAME_310, 1, PlayerType.Player, PlayerType.Robot);
		Mode<gameCricketCountUp, ViewerCricketCountUp>("dartsTip/[0-2]/0", "RoundScores/[0-4]/Text");
		Start();
		Turn();
		Engine.Step(900);       // the robot aims at T20, throws three darts and takes them out
		AssertResultScene();
		int[][] darts = Game.Player[1].getData(0);
		Assert.All(darts, d => Assert.InRange(d[0], 0, 82));
		// Only the round's target (20) scores, as for a player.
		int expected = darts.Select(d => DataMap.GetScore(d[0])).Where(s => s[0] == 20).Sum(s => 20 * (s[1] == 4 ? 1 : s[1]));
		Assert.Equal(expected, Game.Player[1].getTotalScore(0, 0));
		Assert.True(expected > 0);
	}
}
