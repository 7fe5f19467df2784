using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Engine = UnityStandIn.Engine;
using static TestData;

// The menu, its settings and the coin-operated business mode, from the Init scene on. The test does
// Unity's part of each scene: the objects the code finds, the serialized fields filled with children
// named after them, the prefabs and the buttons the scene wires. Keys go in through Message.Recv.
public class MenuTests
{
	const int Up = 83, Down = 84, Back = 85, Next = 86, OK = 87;
	static readonly Type[] Pages = { typeof(NewMenu2D_Main), typeof(NewMenu2D_OnlinePK), typeof(NewMenu2D_League), typeof(NewMenu2D_Medley),
		typeof(NewMenu2D_01Game), typeof(NewMenu2D_Cricket), typeof(NewMenu2D_FunZone), typeof(NewMenu2D_Practice), typeof(NewMenu2D_Setting),
		typeof(NewMenu2D_ThirdPage), typeof(NewMenu2D_FourPage), typeof(NewMenu2D_MedleThirdPage), typeof(NewMenu2D_AllYouCanPlay),
		typeof(NewMenu2D_Rankings), typeof(NewMenu2D_LeagueList), typeof(NewMenu2D_LeagueRankList), typeof(NewMenu2D_LeagueRankings),
		typeof(NewMenu2D_DailyRankingsInquiry), typeof(GambleRankings1), typeof(NewMenu2D_Setting_Normal), typeof(NewMenu2D_Setting_Advanced),
		typeof(NewMenu2D_Setting_Round), typeof(NewMenu2D_Setting_FeedBack), typeof(NewMenu2D_Setting_GameInformation), typeof(NewMenu2D), typeof(menuctrl) };
	static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>
	{
		["Loading"] = () => new GameObject("Loading").AddComponent<Loading>(),
		["NewMenu2D"] = Menu2D,
		["PlayerLogin"] = () => Add<PlayerLoginSystem>("PlayerLoginSystem"),
		["cardLogin"] = CardLogin,
		["Menu"] = Menu3D,
		["CalsaTroPK"] = GamesTests.MatchScene,
		["OpenGame"] = () => { Add<OpenGameSystem>("OpenGame"); At("301", "501", "301_cricket", "501_cricket", "701_cricket", "cricket", "701"); },
	};

	// 1. Choosing a game: keys move through the columns, Back returns one; 01 -> 501 -> 2P sets the game and
	// loads PlayerLogin, whose start key seats two players and loads the game's scene.
	[Fact]
	public void ChoosingAGameFromTheMenuLoadsItsLoginThenItsScene()
	{
		Boot();
		Keys(Down, Down, Next);
		Assert.Equal(NewMenu2D.MainItemState.Game01, NewMenu2D.instance.curState);
		Keys(Back);
		Assert.Equal(NewMenu2D.MainItemState.MAIN, NewMenu2D.instance.curState);
		Keys(Next, Down, Next);
		Assert.Equal(NewMenu2D.MainItemState.Player, NewMenu2D.instance.curState);
		Keys(Down, OK);
		Assert.Equal(GameType.Game202, Game.Type);
		Assert.Equal((501, 15, 2), (Game.MaxScore, Game.MaxRound, Game.MaxPlayer));
		Assert.Equal("PlayerLogin", Engine.LoadedScenes.Last());
		Keys(OK, OK, OK);
		Assert.Equal("GameManager_resource", Engine.LoadedScenes.Last());
		Assert.Equal(new[] { "Player1", "Player2" }, Game.Player.Select(p => p.name));
	}

	// 2. Settings: language, sound, bull, the LED board and the rounds of the 301 and Standard Cricket rows are kept
	// on OK, which reloads the menu, and are read back at the next start.
	[Fact]
	public void ChangedSettingsAreKeptAndReadBackAtTheNextStart()
	{
		string data = Boot(); // first: the settings keep the data folder that they first read
		GameSettingDatas settings = GameSettingDatas.GetInstance();
		try
		{
			string language = I2.Loc.LocalizationManager.CurrentLanguage;
			int sound = settings.SoundSwitch;
			List<string> board = Board();
			Press("BtnSetting");
			Keys(Down, Next, Down, Next, Down, Next, Back, Next, Down, Next, Back, Next);
			Assert.NotEqual(language, language = I2.Loc.LocalizationManager.CurrentLanguage);
			Assert.NotEqual(sound, sound = settings.SoundSwitch);
			Assert.Equal((25, 0), (settings.RedScore, settings.LightSwitch));
			Engine.Step(3);
			Assert.Contains("37,67,0,0", board); // the LED board switched off
			RoundRow(0, 0).value = 1; // 301: 8 rounds
			RoundRow(1, 0).value = 4; // Standard Cricket: 20 rounds
			System.Threading.Thread.Sleep(5100); // GameRound takes its file path five seconds after it starts
			Engine.Step(1);
			Keys(OK);
			Assert.Equal(new[] { "Loading", "NewMenu2D", "Loading", "NewMenu2D" }, Engine.LoadedScenes);
			Assert.Equal((8, 20), (GameParams.GetInstance().GetGameRound(GameType.Game201), GameParams.GetInstance().GetGameRound(GameType.CR01)));
			Assert.Contains("\"201\":8", File.ReadAllText(Path.Combine(data, "GameData", "GameRound.json")));

			settings.RedScore = 50; // not saved: the next start reads what was kept
			settings.LanguageID = -1;
			I2.Loc.LocalizationManager.CurrentLanguage = "English";
			Restart(data);
			Assert.Equal((25, 0, sound), (settings.RedScore, settings.LightSwitch, settings.SoundSwitch));
			Assert.Equal(language, I2.Loc.LocalizationManager.CurrentLanguage);
			Press("BtnSetting");
			Keys(Next, Next);
			Assert.Equal(4, RoundRow(1, 0).value);
		}
		finally
		{
			I2.Loc.LocalizationManager.CurrentLanguage = "English";
			settings.LanguageID = -1;
			settings.RedScore = 50;
			settings.LightSwitch = 1;
			settings.SoundSwitch = 1;
			settings.SaveSettingData();
			foreach (int game in new[] { 201, 301 }) GameParams.GetInstance().setGameRound(game, 0); // the rounds set here go back to their defaults
		}
	}

	// The Round page's row of the 01 (class 0) or Cricket (class 1) games, chosen with the class toggles (the scene groups them).
	static Dropdown RoundRow(int gameClass, int row)
	{
		Transform round = NewMenu2D.instance.transform.Find("SettingItem/Round");
		round.Find("GameClass/" + (1 - gameClass)).GetComponent<Toggle>().isOn = false;
		round.Find("GameClass/" + gameClass).GetComponent<Toggle>().isOn = true;
		return round.Find("ItemGrounp/" + row + "/dropdown").GetComponent<Dropdown>();
	}

	// 3. LED: a game's commands go through ledctrl's queue to the board, three every other frame, as the
	// command the code builds.
	[Fact]
	public void AGamesLedCommandsReachTheBoard()
	{
		Boot();
		List<string> board = Board();
		ledctrl.setPlayer(2);
		ledctrl.darthit(20, 3);
		ledctrl.darthit(25, 2);
		Engine.Step(1);
		Assert.Equal(new[] { "37,69,5,5", "36,35,5,1", "36,118,3,255" }, board);
		Engine.Step(2);
		Assert.Equal(new[] { "36,32,8,210", "36,34,8,100" }, board.Skip(3));
	}

	// 4. Idle: in business mode, eight minutes with no key in a screen other than the menu, and the idle
	// setting's minute in the menu, return to the menu; a key restarts the count.
	[Fact]
	public void WithNoKeyForTheIdleTimeTheMachineReturnsToTheMenu()
	{
		try
		{
			Boot(true);
			Game.MaxPlayer = 1;
			Game.LoadLevel(SceneMenu.CardLogin);
			Engine.Step(30 * 60 * 8);
			Assert.Equal("cardLogin", Engine.LoadedScenes.Last());
			Engine.Step(30 * 30); // IdleSystem adds a second every 31 frames
			Assert.Equal("NewMenu2D", Engine.LoadedScenes.Last());

			Shown();
			GameSettingDatas.GetInstance().IdleTimeNumber = 1; // the Advanced setting "IdleTimeChange"
			GameSettingDatas.GetInstance().SaveSettingData();
			Keys(Down, Down, Down, Next);
			Engine.Step(30 * 50);
			Keys(Up);
			Engine.Step(30 * 50);
			Assert.Equal(NewMenu2D.MainItemState.Game01, NewMenu2D.instance.curState);
			Engine.Step(30 * 15);
			Assert.Equal(NewMenu2D.MainItemState.MAIN, NewMenu2D.instance.curState);
			Assert.Equal(8, Engine.LoadedScenes.Count);
		}
		finally
		{
			GameSettingDatas.GetInstance().IdleTimeNumber = 7;
			Home();
		}
	}

	// 5. Coins: key C adds credit that MoneyPool keeps; the card login refuses a game while the credit is
	// short, starts it when it is enough, and the game's price is charged at its start.
	[Fact]
	public void CoinsAddCreditAndAGameIsChargedOrRefused()
	{
		try
		{
			Boot(true);
			Coins(-Money.Get());
			PriceForm.upDataPriceForm("[{\"game\":\"202\",\"cost\":{\"pay.gft\":\"3\",\"pay.vch\":\"3\",\"pay.coi\":\"2\"}}]");
			Coins(1);
			Assert.Equal(1, Money.Get());
			Assert.Equal(1UL, Money.MP.MoneyInsert - Money.MP.MoneyConsume);
			Keys(Down, Down, Down, Next, Down, Next, Down, OK);
			Assert.Equal("cardLogin", Engine.LoadedScenes.Last());
			Keys(OK, OK, OK);
			Assert.Equal("cardLogin", Engine.LoadedScenes.Last());
			Assert.Equal(I2.Loc.ScriptLocalization.Get("CardLogin_txtNoCoin"), GameObject.Find("PopupManager/HintMessage").GetComponent<Text>().text);
			// both seats are taken: the QR key starts no phone login, which would have no seat to fill
			Keys(Message.CardLogin);
			Assert.False(GameObject.Find("cardLogin/c_qrlogin").activeSelf);
			Coins(3);
			Keys(OK, OK);
			Assert.Equal("GameManager_resource", Engine.LoadedScenes.Last());
			// the game's start charges its price as OISystem and cricketSystem do
			Assert.Equal(0, CoinController.GamePayMoney((int)Game.Type, Game.MaxPlayer));
			Assert.Equal(0, Money.Get());
			Assert.Equal(4, CoinController.GamePayMoney((int)Game.Type, Game.MaxPlayer));
		}
		finally { Home(); }
	}

	// 5b. A rematch: the card login seats the last game's players again, the member by the card that
	// cardPlayerSystem saved as the game started.
	[Fact]
	public void ARematchSeatsTheLastGamesPlayersAgain()
	{
		try
		{
			Boot(true);
			string card = Guid.NewGuid().ToString("N").Substring(0, 10);
			new System.Net.Http.HttpClient().PostAsync("http://" + (Environment.GetEnvironmentVariable("DARTS_SERVER") ?? "127.0.0.1:5080") + "/_admin/members",
				new System.Net.Http.StringContent("{\"account\":\"" + card + "\",\"nickname\":\"Rita\",\"card\":\"" + card + "\"}", System.Text.Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
			PriceForm.upDataPriceForm("[{\"game\":\"202\",\"cost\":{\"pay.gft\":\"3\",\"pay.vch\":\"3\",\"pay.coi\":\"1\"}}]");
			Coins(4 - Money.Get());
			Keys(Down, Down, Down, Next, Down, Next, Down, OK);
			PublicStuShow.Card = card;
			Seated(1);
			Engine.Step(60);                        // the login effect ends
			Keys(OK, OK);                           // a guest, and the game starts
			Assert.Equal("GameManager_resource", Engine.LoadedScenes.Last());

			GoWhichGame.GotoCardLoginWithRematch();
			Engine.Step(20);
			Assert.Equal("cardLogin", Engine.LoadedScenes.Last());
			Seated(2);
			Assert.Equal(new[] { "Rita", I2.Loc.ScriptLocalization.Get("Game_Player") + "2" }, Game.Player.Select(p => p.name));
			Assert.Equal(card, PlayerInfoPool.loginedAccounts[0]);
		}
		finally { Home(); }
	}

	// 5c. A member's gift pays a game only when it starts: a start refused for a short credit leaves the
	// member's gift as it was, and the start that goes through takes it once.
	[Fact]
	public void AMembersGiftIsTakenOnlyByTheStartThatGoesThrough()
	{
		try
		{
			Boot(true);
			string card = ServerTests.Uid();
			ServerTests.NewMember("Gina", card);
			ServerTests.Admin("credit", "{\"account\":\"acc" + card + "\",\"pay.gft\":3}");
			PriceForm.upDataPriceForm("[{\"game\":\"202\",\"cost\":{\"pay.gft\":\"3\",\"pay.vch\":\"3\",\"pay.coi\":\"2\"}}]");
			Coins(-Money.Get());
			Keys(Down, Down, Down, Next, Down, Next, Down, OK);
			PublicStuShow.Card = card;
			Seated(1);
			Engine.Step(60);
			Assert.Equal(3, Game.Player[0].gft);
			Assert.Equal(2, CoinController.GamePayMoney((int)Game.Type, Game.MaxPlayer)); // the other seat's coins are short
			Assert.Equal(3, Game.Player[0].gft);
			Coins(2);
			Assert.Equal(0, CoinController.GamePayMoney((int)Game.Type, Game.MaxPlayer));
			Assert.Equal((0, 0), (Game.Player[0].gft, Money.Get()));
		}
		finally { Home(); }
	}

	// The card login answers on the server's time: frames run until the seats are taken.
	static void Seated(int players)
	{
		for (int i = 0; i < 1500 && Game.Player.Count(p => p != null) < players; i++) { Engine.Step(); System.Threading.Thread.Sleep(4); }
		Assert.Equal(players, Game.Player.Count(p => p != null));
	}

	// 6. All-you-can-play: an hour bought at the card login counts down, is kept across a restart and, when
	// it ends, prices apply again.
	[Fact]
	public void AllYouCanPlayCountsDownIsKeptAndEnds()
	{
		try
		{
			string data = Boot(true);
			GameSettingDatas.GetInstance().AllYouCanPlayNeedCard = false; // the Advanced setting "Menu2D_AYCP"
			GameSettingDatas.GetInstance().SaveSettingData();
			PriceForm.upDataPriceForm("[{\"game\":\"506\",\"cost\":{\"pay.gft\":\"30\",\"pay.vch\":\"30\",\"pay.coi\":\"20\"}}]");
			Coins(20 - Money.Get());
			Keys(Down, Down, Down, Down, Down, Next, Up, Next, OK);
			Assert.Equal("cardLogin", Engine.LoadedScenes.Last());
			Keys(OK, OK);
			Engine.Step(10);
			Assert.Equal("NewMenu2D", Engine.LoadedScenes.Last());
			Assert.True(AllYouCanPlayManger.AllYouCanPlay_Mod);
			Assert.Equal(0, Money.Get());
			Assert.Equal("-", NewMenu2D.instance.cardPriceText.GetComponent<Text>().text);
			AllYouCanPlayManger.lastSendTime -= TimeSpan.FromMinutes(20); // twenty minutes on
			AllYouCanPlayManger.SaveAllYouCanPlayData();
			Engine.Step(30);
			Assert.InRange(AllYouCanPlayManger.allSeconds, 39 * 60, 40 * 60);

			AllYouCanPlayManger.AllYouCanPlay_Mod = false; // a new process knows only the kept record
			AllYouCanPlayManger.lastSendTime = DateTime.Now;
			Game.Type = GameType.None;
			Restart(data, true);
			Assert.True(AllYouCanPlayManger.AllYouCanPlay_Mod);
			Assert.InRange(AllYouCanPlayManger.allSeconds, 39 * 60, 40 * 60);

			AllYouCanPlayManger.lastSendTime -= TimeSpan.FromMinutes(40); // the hour is over
			Engine.Step(30);
			Assert.False(AllYouCanPlayManger.AllYouCanPlay_Mod);
			Keys(Down, Down, Down, Next);
			Assert.Equal(PriceForm.getMonry_int(201)[1].ToString(), NewMenu2D.instance.cardPriceText.GetComponent<Text>().text);
		}
		finally
		{
			GameSettingDatas.GetInstance().AllYouCanPlayNeedCard = true;
			Home();
		}
	}

	// 7. The game key: the hits 69, 64, 65, 63 open the game-key page, the next card becomes the key, and that
	// card then opens the settings.
	[Fact]
	public void TheGameKeyCardOpensTheSettings()
	{
		try
		{
			Boot(true);
			Keys(Up);
			Keys(69, 64, 65, 63);
			GameObject page = Engine.FindAll<SetGameKeyPage>().Single().gameObject;
			Assert.True(page.activeSelf);
			PublicStuShow.Card = "1357924680";
			Engine.Step(2);
			Assert.Equal("1357924680", page.transform.Find("cardNumber").GetComponent<Text>().text);
			Keys(Back);
			Assert.False(page.activeSelf);
			Assert.False(NewMenu2D.instance.Setting.m_settingobj.activeSelf);
			PublicStuShow.Card = "1357924680";
			Engine.Step(3);
			Assert.True(NewMenu2D.instance.Setting.m_settingobj.activeSelf);
			Assert.Equal(NewMenu2D.MainItemState.Setting, NewMenu2D.instance.curState);
		}
		finally { Home(); }
	}

	// 8. The legacy 3D menu (Game.isopensetting, set by the settings' To3DMenu) starts the game whose title
	// its item shows, with one seat per child of the button pressed.
	[Fact]
	public void TheLegacyMenuStartsAGameByItsShownTitle()
	{
		try
		{
			Boot();
			Press("BtnSetting");
			Press("To3DMenu");
			Engine.Step(60);
			Assert.Equal("Menu", Engine.LoadedScenes.Last());
			Engine.Click(GameObject.Find("/allMenuItem/group1/BC_01/secondmenu/1"));
			Assert.Equal("501", GameObject.Find("/MainCamera/gamename1").GetComponent<TextMesh>().text);
			Engine.Click(GameObject.Find("/allMenuItem/group1/BC_01/2P"));
			Engine.Step(5);
			Assert.Equal((GameType.DT_OO501, 501, 15, 2), (Game.Type, Game.MaxScore, Game.MaxRound, Game.Player.Length));
			Assert.Equal("OI", Engine.LoadedScenes.Last());
		}
		finally { Game.isopensetting = 0; }
	}

	// The legacy menu's chase item ("追殺301", its label ending in 01 too) starts the chase mode in the game manager.
	[Fact]
	public void TheLegacyMenuStartsTheChaseGameInTheGameManager()
	{
		try
		{
			Boot();
			Press("BtnSetting");
			Press("To3DMenu");
			Engine.Step(60);
			GameObject item = GameObject.Find("/allMenuItem/group1/BC_01/secondmenu/1");
			item.GetComponent<SecondItemControl>().secondItemTitle = "追殺301";
			Engine.Click(item);
			Engine.Click(GameObject.Find("/allMenuItem/group1/BC_01/2P"));
			Engine.Step(5);
			Assert.Equal(GameType.DT_Chase, Game.Type);
			Assert.Equal("GameManager_resource", Engine.LoadedScenes.Last());
		}
		finally { Game.isopensetting = 0; }
	}

	// 9. The latest version: the server keeps the game's own from its first start, so the menu starts with no
	// panel and no error in reading it; when it keeps a newer one, the menu's next start shows that version's notes.
	// (On a server with no announcement the announcement panel's own errors come too: not this job's.)
	[Fact]
	public void TheMenuShowsTheLatestAppVersionThatTheServerKeeps()
	{
		Boot();
		Assert.DoesNotContain(Engine.Exceptions, e => e.StackTrace.Contains("NewMenu2D.IE_GetLatestVersion"));
		Assert.False(NewMenu2D.instance.transform.Find("latestVersion").gameObject.activeSelf);
		try
		{
			ServerTests.Admin("app_versions", "{\"ver\":\"01.62.00\",\"en-us\":\"Faster boards\"}");
			Boot();
			Transform panel = NewMenu2D.instance.transform.Find("latestVersion");
			Assert.True(panel.gameObject.activeSelf);
			Assert.Equal("Faster boards", panel.Find("description").GetComponent<Text>().text);
		}
		finally { ServerTests.Admin("app_versions", "{\"ver\":\"01.61.11\"}"); }
	}

	// 9. Freeze: 01 -> 701 -> Freeze 2v2 sets Freeze 701 for four players and goes on to their login.
	[Fact]
	public void FreezeFromThe01PageKeepsItsScore()
	{
		Boot();
		Keys(Down, Down, Next, Down, Down, Next, Down, Down, Down, Down, Down, OK);
		Assert.Equal((GameType.Freeze_701, 701, 4), (Game.Type, Game.MaxScore, Game.MaxPlayer));
		Assert.Equal("PlayerLogin", Engine.LoadedScenes.Last());
	}

	// 9. The league list of the business menu: paged on (Up wraps to its last page), left and opened again, it is on its
	// first page, where OK starts the first league.
	[Fact]
	public void TheLeagueListOpensAgainOnItsFirstPage()
	{
		string[] ids = Enumerable.Range(0, 8).Select(i => "P" + Guid.NewGuid().ToString("N").Substring(0, 8)).ToArray();
		try
		{
			Boot(true);
			foreach (string id in ids)
				ServerTests.Admin("leagues", "{\"id\":\"" + id + "\",\"mac\":\"" + Game.GetMachine() + "\",\"season\":\"S\",\"name\":\"Page\",\"team1\":{\"name\":\"A\"},\"team2\":{\"name\":\"B\"},\"match_detail\":[]}");
			OnlineTests.Until(() => ids.All(id => LeagueDataCtrl.S_GetLeagueIDArray()?.Contains(id) == true));
			LeagueSystem.id = null;
			Keys(Down, Next, Next, Up, Back, Next, OK);
			Assert.Equal(LeagueDataCtrl.S_GetLeagueIDArray()[0], LeagueSystem.id);
		}
		finally
		{
			foreach (string id in ids) // to another machine, as a kept result may name it
				ServerTests.LeagueToAnotherMachine(id);
			Home();
		}
	}

	// 10. Matches: on the Open Match page SuperV, and 301 singles best of three, go through the player login (which
	// seats two); the open competition's OpenGameSystem (the legacy menu's scene) takes singles, best of three and
	// the game it shows first. Each loads the match, where OK starts leg 1.
	[Fact]
	public void TheOpenMatchSuperVAndOpenGameSystemStartLegOne()
	{
		foreach (int[] keys in new[] { new[] { Down, Next, Next, OK, OK, OK }, new[] { Down, Next, Down, Next, Next, OK, OK, OK }, new[] { Next, Next, OK } })
		{
			Boot();
			if (keys.Length == 3) { Game.LoadLevel(SceneMenu.OpenGame); Engine.Step(10); }
			Keys(keys);
			Assert.Equal("CalsaTroPK", Engine.LoadedScenes.Last());
			Engine.Step(30);
			Keys(OK);
			Assert.Equal((SceneMenu.OI, 1), (Loading.SceneIndex, GamePK.CynoNixPKGameNowRound));
		}
	}

	// ---- the start ----

	static string Boot(bool business = false)
	{
		string data = TestData.NewFolder();
		Restart(data, business);
		return data;
	}

	// Starts the machine on the data folder as it is: the Init scene of the start and the project's prefabs.
	static void Restart(string data, bool business = false)
	{
		Engine.Reset(data);
		Engine.SetScenes(SceneMenu.sceneName);
		Message.ClearRecv();
		PublicStuShow.Card = string.Empty;
		// a start has no ad playing and no panel or lock open (earlier runs in this process may leave them)
		AdvertisingSystem.isPlayAdvertising = LastScoreUI.isOpenLastScoreUI = LockGame.LOCKKEYBOARD = Game.isLocked = false;
		GameParams p = GameParams.GetInstance();
		p.BusinessFlag = business ? "true" : "false";
		p.SaveSetting();
		Engine.SceneLoaded = name => { if (Scenes.TryGetValue(name, out Action build)) build(); };
		Engine.Build(() =>
		{
			Program.BuildInitScene();
			Engine.AddPrefab("Prefabs/LoginEffect", new GameObject("LoginEffect"));
			Engine.AddPrefab("MenuBackground/Classic", new GameObject("Classic", UI));
			Engine.AddPrefab("Prefabs/Scene/PlayerLogin/SelectPlayer", Add<PlayerLogin_SelectPlayerItem>("SelectPlayer").gameObject);
			Engine.AddPrefab("Prefabs/Scene/PlayerLogin/OptionalPlayer", Add<PlayerLogin_OptionalPlayerItem>("OptionalPlayer").gameObject);
		});
		Engine.Step(20);
		Shown();
	}

	// The menu opens on the announcements (their countdown closes them, or Back does, as here).
	static void Shown()
	{
		Engine.Step(2);
		if (Engine.FindAll<NewMenu2D_Announcement>().Any(a => a.IsOpen())) Keys(Back);
	}

	static void Home()
	{
		GameSettingDatas.GetInstance().SaveSettingData();
		GameParams p = GameParams.GetInstance();
		p.BusinessFlag = "false";
		p.SaveSetting();
		Game.isBusiness = GlobalData.IsBusiness = AllYouCanPlayManger.AllYouCanPlay_Mod = false;
		Game.Type = GameType.None;
	}

	static void Keys(params int[] codes)
	{
		foreach (int code in codes)
		{
			Message.Recv = code;
			Engine.Step(2);
		}
	}

	// The board's side of the Bluetooth bridge: the LED commands it is sent.
	static List<string> Board()
	{
		var board = new List<string>();
		Engine.AndroidCall = (method, args) => { if (method == "BLE_SendCMD") board.Add(string.Join(",", args)); };
		return board;
	}

	static void Coins(int n)
	{
		for (int i = 0; i < n; i++) { Engine.PressKey(KeyCode.C); Engine.Step(2); }
		if (n < 0) Money.Consume(-n);
	}

	static void Press(string button) => GameObject.Find(button).GetComponent<Button>().onClick.Invoke();

	// ---- the scenes ----

	// NewMenu2D: the pages sit on one object with the item columns they find, the settings panel under it.
	static void Menu2D()
	{
		Transform touch = new GameObject("TouchCanvas", UI).transform;
		At(touch, "CardPrice", "CoinPrice", "AnnouncementIcon/0", "CountdownAllTimeObject/0");
		Fill(touch.gameObject.AddComponent<NewMenu2D_Announcement>());
		Transform root = new GameObject("NewMenu2D", UI).transform;
		At(root, "MainItem/Group/[0-7]/[0-1]", "SecondItem/Group/[0-9]/[0-1]", "ThirdItem/Group/[0-6]/[0-1]", "ThirdItem/PrePage",
			"ThirdItem/NextPage", "FourItem/Group/[0-4]/[0-1]", "SettingImage/Lock", "SettingImage/Text", "SettingImage/Mac",
			"TipGroup/Tip_OK/Tip_OK_Text", "RawImage", "AllYouCanPlay_Icon", "AllYouCanPlay_Time", "Mask/NetWorkMsg/[0-6]",
			"m_settingTitles/[0-11]", "m_settingBtns/[0-11]/0", "m_DevLockButton/0", "SettingItem/MAC", "SettingItem/Version",
			"SettingItem/BlueToothStu", "SettingItem/BtnSave", "SettingItem/FeedBack", "SettingItem/GameInformation",
			"LeagueRankings/PageSwitching/Up/0", "LeagueRankings/PageSwitching/Down/0");
		At(root, "m_settingobj/MainItem/[0-4]").ForEach(t => t.gameObject.AddComponent<Toggle>());
		PutAll<NewMenu2D_Setting_MainItem>(root, "m_settingobj/MainItem/[0-4]");
		At(root, "m_settingobj/SecondItem");
		PutAll<NewMenu2D_Setting_SecondItem>(root, "SettingItem/Normal/SecondItem/[0-7]");
		PutAll<NewMenu2D_Setting_SecondItem>(root, "SettingItem/Advanced/SecondItem/[0-11]");
		At(root, "SettingItem/Round/GameClass/[0-3]").ForEach(t => t.gameObject.AddComponent<Toggle>());
		foreach (var row in PutAll<NewMenu2D_Setting_Round_SecondItem>(root, "SettingItem/Round/ItemGrounp/[0-6]"))
			row.transform.Find("dropdown").GetComponent<Dropdown>().options = new[] { "-", "8", "10", "15", "20" }.Select(o => new Dropdown.OptionData(o)).ToList();
		Transform member = Add<NewMenu2D_Member>(root, "m_memberobj").transform;
		Add<NewMenu2D_MemberLogin>(member, "m_login");
		Add<NewMenu2D_MemberInfo>(member, "m_info");
		Add<SetGameKeyPage>(root, "SetGameKeyPageObj");
		foreach (Type page in Pages) root.gameObject.AddComponent(page);
		foreach (MonoBehaviour c in root.GetComponents<MonoBehaviour>()) Fill(c);
		foreach (string hidden in new[] { "SetGameKeyPageObj", "m_settingobj", "settingKeyboardObj", "user_information", "setting_item_interface", "fourItem", "latestVersion" })
			root.Find(hidden).gameObject.SetActive(false);
		var setting = root.GetComponent<NewMenu2D_Setting>();
		var menu = root.GetComponent<NewMenu2D>();
		Wire(root, "BtnSetting", menu.ClickSetting);
		Wire(root, "To3DMenu", setting.To3DMenu);
		var rounds = root.GetComponent<NewMenu2D_Setting_Round>();
		foreach (Toggle t in root.Find("SettingItem/Round/GameClass").GetComponentsInChildren<Toggle>()) t.onValueChanged.AddListener(rounds.OnGameClassChange);
		new GameObject("Storage").AddComponent<MileRia.Assets.Script.Init.Storage.GameRound>();
	}

	// cardLogin: the system with its four seats.
	static void CardLogin()
	{
		Transform root = new GameObject("cardLogin", UI).transform;
		var seats = PutAll<cardLoginSystem>(root, "CardPlayer/[0-3]");
		var system = root.gameObject.AddComponent<cardPlayerSystem>();
		system.CardPlayer = seats.Select(s => s.gameObject).ToArray();
		Add<QRLogin>(root, "c_qrlogin").gameObject.SetActive(false);
		Fill(system);
		At(root, "gameCardText");
	}

	// Menu (legacy 3D): the view, the camera's title texts, one second-menu item and the two-seat button.
	static void Menu3D()
	{
		At("MainCamera/gamename1", "MainCamera/gamename");
		var view = new GameObject("View", UI);
		At(view.transform, "coinText/0");
		Fill(view.AddComponent<ViewMenu>());
		Transform group = At(new GameObject("allMenuItem").transform, "group1/BC_01/secondmenu/1", "group1/BC_01/2P/[0-1]")[0];
		group.parent.gameObject.AddComponent<SubSecondManager>();
		group.gameObject.AddComponent<MouseTouch>();
		group.gameObject.AddComponent<GUIText>();
		group.gameObject.AddComponent<SecondItemControl>().secondItemTitle = "501";
		GameObject button = GameObject.Find("allMenuItem/group1/BC_01/2P");
		button.AddComponent<menuEvent>();
	}

	// ---- Unity's part of a scene ----

	static void Wire(Transform root, string name, UnityEngine.Events.UnityAction action) =>
		At(root, name)[0].GetComponent<Button>().onClick.AddListener(action);

	static List<T> PutAll<T>(Transform root, string path) where T : Component =>
		At(root, path).Select(t => { T c = t.gameObject.AddComponent<T>(); Fill(c); return c; }).ToList();
}
