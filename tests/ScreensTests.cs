using System;
using System.Reflection;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Engine = UnityStandIn.Engine;
using static TestData;

// The screens of issue 7, each driven by the project's code that uses it: board inspection, the
// league coin toss, a card-login seat, a number display and the in-game setting panel.
public class ScreensTests
{
	// Unity's part: what the Init scene holds.
	static void NewScene()
	{
		// A new data folder per test keeps saved settings and records of earlier tests out of this
		// one.
		Engine.Reset(TestData.NewFolder());
		new GameObject("initObject", typeof(AudioSource), typeof(IdleSystem));
	}

	[Fact]
	public void BoardInspectionStepsThroughTheTestPagesAndCountsCoins()
	{
		NewScene();
		var root = new GameObject("BoardInspection");
		var exterior = Add<Test_Exterior>(root.transform, "Exterior");
		var coin = Add<Test_CoinMachine>(root.transform, "CoinMachine");
		var voice = Add<Test_Voice>(root.transform, "Voice");
		// coinText is a private field, read by reflection and set to "0" so that the coins added
		// below (1 + 5) must show as "6".
		Text coinText = Field<Text>(coin, "coinText");
		coinText.text = "0";
		root.AddComponent<BoardInspection>();
		// One frame lets BoardInspection start, which shows only the first test page (Exterior).
		Engine.Step();
		Assert.True(exterior.gameObject.activeSelf);
		Assert.False(coin.gameObject.activeSelf || voice.gameObject.activeSelf);

		// Each Key call sets the message and runs one frame: KeyRight moves to the coin page, OK
		// on to the voice page, and KeyUp back to the coin page.
		Key(Message.KeyRight);
		Assert.True(coin.gameObject.activeSelf);
		Assert.False(exterior.gameObject.activeSelf);
		Key(Message.OK);
		Assert.True(voice.gameObject.activeSelf);
		Key(Message.KeyUp);
		Assert.True(coin.gameObject.activeSelf);
		Assert.False(voice.gameObject.activeSelf);

		// The coin box's pulses go to the inspection while it is open (bluetoothAndroid.onCoin).
		Assert.True(GlobalData.TestMode);
		BoardInspection.instance.AddCoin(1);
		BoardInspection.instance.AddCoin(5);
		Assert.Equal("6", coinText.text);
		// Leaving the inspection gives the pulses back to the credit.
		UnityEngine.Object.Destroy(root);
		// Destroy takes effect only when a frame runs, so TestMode is checked after the step.
		Engine.Step();
		Assert.False(GlobalData.TestMode);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void LeagueCoinTossGivesOneTeamTheFirstThrowAndShowsIt()
	{
		NewScene();
		// The static league flags are cleared, since an earlier test may have left them set.
		LeagueSystem.s_isplayerchange = false;
		LeagueSystem.isChangePlayer_2And3 = false;
		LeagueSystem.id = "L1";
		// A fixed seed makes the toss repeat, yet the checks read the outcome from
		// s_isplayerchange and hold for either team.
		UnityEngine.Random.InitState(2);
		LeagueSystem.DATA = LeagueSystem.FormLeageData("{\"season\":\"S1\",\"name\":\"Cup\",\"team1\":{\"name\":\"Home\",\"logo\":\"\",\"shop\":\"\",\"member\":[]},"
			+ "\"team2\":{\"name\":\"Away\",\"logo\":\"\",\"shop\":\"\",\"member\":[]},\"match_detail\":[{\"order\":1,\"player_count\":1,"
			+ "\"team1\":[{\"name\":\"Ann\"}],\"team2\":[{\"name\":\"Bob\"}],\"legs\":[{\"order\":1,\"game\":101,\"setting\":{\"g01_in\":\"open\",\"g01_out\":\"open\"},\"rating_1\":[],\"rating_2\":[]}]}]}");
		// Ann starts in seat 0, so a guest-first toss must move Bob there.
		Game.Player = new[] { new PlayerObject(10, PlayerType.Human, "Ann"), new PlayerObject(10, PlayerType.Human, "Bob") };
		var movie = Add<TossCoinMovie>("TossCoinMovie");
		var screen = Add<League_TossCionScreen>(Node(null, "League"), "TossCoinScreen");
		// GuestFirstObj starts hidden, so the check on it below can only pass if the toss turned
		// it on.
		Field<GameObject>(screen, "GuestFirstObj").SetActive(false);
		var view = Add<LeagueView>("LeagueView");
		var system = new GameObject("LeagueSystem");
		// The object is inactive, so Unity does not wake the LeagueSystem that is added to it.
		system.SetActive(false);
		screen.SetLeagueSystemAndView(system.AddComponent<LeagueSystem>(), view);

		screen.Open();
		Engine.Step(3);
		Assert.True(movie.movie.activeSelf);
		bool guest = LeagueSystem.s_isplayerchange;
		Assert.Equal(guest ? "Bob" : "Ann", Game.Player[0].name);
		Assert.Equal(!guest, Field<GameObject>(screen, "HostFirstObj").activeSelf);
		Assert.Equal(guest, Field<GameObject>(screen, "GuestFirstObj").activeSelf);
		Assert.Equal(ScriptLocalization.Get(guest ? "League_Visiting" : "League_Host"), Field<Text>(screen, "firstText").text);
		// After 70 more frames the toss movie has ended and is hidden again.
		Engine.Step(70);
		Assert.False(movie.movie.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void CardLoginSeatShowsTheLoggedInPlayerAndClearsOnUndo()
	{
		NewScene();
		Game.Type = GameType.CountUp;
		Game.MaxPlayer = 2;
		Game.MaxRound = 10;
		GameSettingDatas.GetInstance().LoadData();
		var login = new GameObject("CardLogin").AddComponent<cardPlayerSystem>();
		new GameObject("gameCardText", typeof(Text));
		// Four seats each get a cardLoginSystem; only seat 0 is logged in below, and seat 1 serves
		// to show that its undo tip stays off.
		login.CardPlayer = new GameObject[4];
		for (int i = 0; i < 4; i++) login.CardPlayer[i] = Add<cardLoginSystem>(login.transform, "CardPlayer" + i).gameObject;
		Fill(login);
		var seat = login.CardPlayer[0].GetComponent<cardLoginSystem>();
		Engine.Step();

		// Start logs in the first seat as "Game_Player" + "1"; Back then empties Game.Player[0]
		// and puts the placeholder name and mask picture back.
		Key(Message.Start);
		Assert.Equal(ScriptLocalization.Get("Game_Player") + "1", seat.playerName.text);
		Assert.Same(Game.Player[0].photoMaterial.mainTexture, seat.playerPic.texture);
		Assert.True(seat.undoTip.activeSelf);
		Assert.False(login.CardPlayer[1].GetComponent<cardLoginSystem>().undoTip.activeSelf);

		Key(Message.Back);
		Engine.Step();
		Assert.Null(Game.Player[0]);
		Assert.Equal("Player", seat.playerName.text);
		Assert.Same(Field<Texture>(login, "player_Mask"), seat.playerPic.texture);
		Assert.False(seat.undoTip.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void NumberDisplayDrawsTheDigitsOfItsNumber()
	{
		NewScene();
		var screen = new GameObject("Bermuda", typeof(RectTransform));
		// The screen is kept inactive while its children are added, so ViewerBermuda first wakes
		// with PlayerIcon, ScoreBoxs and TargetScore already in place.
		screen.SetActive(false);
		var viewer = screen.AddComponent<ViewerBermuda>();
		Node(screen.transform, "PlayerIcon");
		Node(Node(screen.transform, "ScoreBoxs"), "1");
		Transform target = Node(screen.transform, "TargetScore");
		target.gameObject.AddComponent<GridLayoutGroup>();
		target.gameObject.AddComponent<TextToTextTextture>();
		viewer.TargetScore = target;
		screen.SetActive(true);
		Engine.Step();

		viewer.ChangeTxtTargetScore(0);
		viewer.SetTargetScore("507");
		Engine.Step();
		// "507" fills three cells; "18" then shows two, and Digits skips the inactive third cell.
		Assert.Equal("507", Digits(target));
		viewer.SetTargetScore("18");
		Engine.Step();
		Assert.Equal("18", Digits(target));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void SettingPanelOpensASubPanelWithItsTitleAndClosesIt()
	{
		NewScene();
		Game.Type = GameType.CountUp;
		new GameObject("Earth").AddComponent<Earth>();
		var group = new GameObject("SettingPanelGroup", typeof(RectTransform)).AddComponent<SettingPanelGroup>();
		Node(Node(group.transform, "Header"), "Btn_prev");
		Fill(group);
		// Each item name gives a button and a sub panel at the same index.
		string[] items = { "prev", "skip", "exit", "leave" };
		group.Btns = Array.ConvertAll(items, n => Node(group.transform, "Btn_" + n).gameObject);
		group.SubPanels = Array.ConvertAll(items, n => Add<SettingPanelSubPanel>(group.transform, "Sub_" + n).gameObject);
		Node(group.SettingPanel.transform, "BG");
		var tutorial = group.SubPanelTutorial.AddComponent<SettingPanelSubPanelTutorial>();
		tutorial.iconTexts = new GameObject[1];
		Fill(tutorial);
		Engine.Step();
		// Opening the panel shows the tutorial first, with every sub panel hidden.
		group.OpenSettingPanel();
		var prev = group.SubPanels[0].GetComponent<SettingPanelSubPanel>();
		Assert.False(prev.gameObject.activeSelf);
		Assert.True(group.SubPanelTutorial.activeSelf);

		// The first NextItem shows item 0 ("prev") with its texts, and the next one hides it and
		// shows "skip".
		group.NextItem();
		Assert.True(prev.gameObject.activeSelf);
		Assert.False(group.SubPanelTutorial.activeSelf);
		Assert.Equal("Return dart", prev.title.text);
		Assert.Equal("Take back the last dart.", prev.describe.text);
		group.NextItem();
		Assert.False(prev.gameObject.activeSelf);
		Assert.Equal("Skip round", group.SubPanels[1].GetComponent<SettingPanelSubPanel>().title.text);
		Assert.Empty(Engine.Exceptions);
	}

	// ---- Unity's part: the objects the screens find ----

	static void Key(int code)
	{
		// The code is read by the screens during the frame that follows.
		Message.Recv = code;
		Engine.Step();
	}

	// The digits drawn, read back from the textures of the shown cells ("Texture/Number/<colour>/<digit>").
	static string Digits(Transform display)
	{
		string s = string.Empty;
		// Only active cells count, so cells left over from a longer earlier number are skipped.
		foreach (Transform cell in display)
			if (cell.gameObject.activeSelf) s += cell.GetComponent<RawImage>().texture.name;
		return s;
	}

	static T Field<T>(object o, string name)
	{
		// Public and private instance fields are both searched; a wrong name makes GetField return
		// null, and GetValue then throws.
		return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
	}
}
