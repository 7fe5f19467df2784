using System;
using System.Collections;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using I2.Loc.SimpleJSON;
using MileRia.Assets.Script.Init.Network;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Engine = UnityStandIn.Engine;
using static TestData;

// The jobs that talk to the game's servers, run through the project's own code against the stand-in
// (stubs/GameServer) that DARTS_SERVER names; .ci/run starts it. Members, machines and prices come in
// through the stand-in's own /_admin/ paths, which only tests call.
public class ServerTests
{
	static readonly string Server = Environment.GetEnvironmentVariable("DARTS_SERVER") ?? "127.0.0.1:5080";
	static readonly HttpClient Http = new HttpClient();

	class Runner : MonoBehaviour { }

	internal static JsonNode Admin(string what, string json = null) => JsonNode.Parse(json == null
		? Http.GetStringAsync("http://" + Server + "/_admin/" + what).Result
		: Http.PostAsync("http://" + Server + "/_admin/" + what, new StringContent(json, Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result);

	internal static string Uid() => Guid.NewGuid().ToString("N").Substring(0, 10);

	// A league's result kept as played on another machine, so that this machine's list no longer holds it.
	internal static void LeagueToAnotherMachine(string id) => Http.PostAsync("http://" + Server + "/MemberAPI/leagueMatch.php", new FormUrlEncodedContent(
		new System.Collections.Generic.Dictionary<string, string> { ["mac"] = Game.GetMachine(), ["id"] = id, ["data"] = "{\"mac\":\"played\"}" })).Result.EnsureSuccessStatusCode();

	internal static JsonNode NewMember(string name, string card) => Admin("members", "{\"account\":\"acc" + card + "\",\"password\":\"secret" + card + "\",\"nickname\":\"" + name + "\",\"nation\":\"TW\",\"address\":\"1 Road\",\"phone\":\"555\",\"card\":\"" + card + "\"}");

	// Each test starts as the Init scene does: a clean engine, no members logged in, the PopupManager.
	static Runner Start(bool keepData = false)
	{
		Engine.Reset(keepData ? Application.persistentDataPath : TestData.NewFolder());
		Engine.SetScenes(SceneMenu.sceneName);
		PlayerInfoPool.ClearAll();
		GameModesTests.Popups();
		return new GameObject("runner").AddComponent<Runner>();
	}

	// Frames run until the answer is there (the API classes answer on their own threads, in real time).
	static void Until(Func<bool> done, int frames = 1500)
	{
		bool ok;
		for (int i = 0; !(ok = done()) && i < frames; i++)
		{
			Engine.Step();
			Thread.Sleep(4);
		}
		Assert.True(ok);
	}

	static void Business(bool on, string mac = "")
	{
		Game.isBusiness = GlobalData.IsBusiness = GameParams.GetInstance().IsBusiness = on;
		Game.BusinessMac = on ? "CalsaTroH2COM" : string.Empty;
		Game.BusinessIdentify = mac;
	}

	// Job 1: a known card logs in and its member data follows; an unknown card gives the card error;
	// no server gives the online error.
	[Fact]
	public void MemberLogsInByCard()
	{
		Runner run = Start();
		string card = Uid();
		NewMember("Cara", card);
		// the login effect is a prefab of the scene, which the stand-in does not have
		var prefabs = (IDictionary)typeof(Resources).GetField("cache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		prefabs["UnityEngine.Object|Prefabs/LoginEffect"] = new GameObject("LoginEffect");
		JSONNode login = null, member = null;
		bool? cardError = null;
		bool onlineError = false, finished = false;
		run.StartCoroutine(Game.memberLogin(card, (json, c) => login = json, () => onlineError = true, e => cardError = e, () => finished = true));
		Until(() => finished);
		Assert.Equal("true", login["isValid"].Value);
		run.StartCoroutine(Game.GetPlayerInfo(login["token"].Value, card, (text, json) => member = json, () => onlineError = true));
		Until(() => member != null);
		Assert.Equal("Cara", member["nickname"].Value);
		Assert.Equal("0", member["balance"]["pay.gft"].Value);

		finished = false;
		run.StartCoroutine(Game.memberLogin("x" + card, (json, c) => login = null, () => onlineError = true, e => cardError = e, () => finished = true));
		Until(() => finished);
		Assert.False(cardError);
		Assert.False(onlineError);

		finished = false;
		ServerIpControl.BIG_BOARD_SERVER_IP = "http://127.0.0.1:9/CalsaTroAPIs";
		run.StartCoroutine(Game.memberLogin(card, (json, c) => login = null, () => onlineError = true, e => cardError = e, () => finished = true));
		Until(() => finished);
		ServerIpControl.ChangeControl(0);
		Assert.True(onlineError);
	}

	internal static NewMenu2D_Member MemberPage()
	{
		NewMenu2D_MemberLogin form = new GameObject("login").AddComponent<NewMenu2D_MemberLogin>();
		form.m_account = new GameObject("account").AddComponent<InputField>();
		form.m_password = new GameObject("password").AddComponent<InputField>();
		NewMenu2D_MemberInfo info = new GameObject("info").AddComponent<NewMenu2D_MemberInfo>();
		info.m_headpic = new GameObject("head", UI);
		NewMenu2D_Member page = new GameObject("member").AddComponent<NewMenu2D_Member>();
		page.m_login = form.gameObject;
		page.m_info = info.gameObject;
		page.m_platertags = new GameObject[0];
		Engine.Step();
		return page;
	}

	// Job 2: the login form fills PlayerInfoPool through API.LoginMember; the saved login logs the member in at the next start.
	[Fact]
	public void MemberLogsInByAccountAndAgainAtNextStart()
	{
		Start();
		string card = Uid();
		NewMember("Ada", card);
		NewMenu2D_MemberLogin form = MemberPage().m_login.GetComponent<NewMenu2D_MemberLogin>();
		form.m_account.text = "acc" + card;
		form.m_password.text = "secret" + card;
		form.OnClickLogin();
		Until(() => PlayerInfoPool.playerAmount == 1 && PlayerInfoPool.logoSprites[0] != null);
		Assert.Equal("Ada", PlayerInfoPool.GetInfo(0, "nickname"));
		Assert.Equal(128, PlayerInfoPool.tokens[0].Length);

		Start(keepData: true);
		Assert.Equal(0, PlayerInfoPool.playerAmount);
		form = MemberPage().m_login.GetComponent<NewMenu2D_MemberLogin>();
		Until(() => PlayerInfoPool.playerAmount == 1 && PlayerInfoPool.logoSprites[0] != null);
		Assert.Equal("acc" + card, PlayerInfoPool.loginedAccounts[0]);
		Assert.Equal("Ada", PlayerInfoPool.GetInfo(0, "nickname"));

		// a password with '&' and '+' reaches the server as typed
		string card2 = Uid();
		Admin("members", "{\"account\":\"acc" + card2 + "\",\"password\":\"a&b+" + card2 + "\",\"nickname\":\"Bo\",\"nation\":\"TW\",\"address\":\"1 Road\",\"phone\":\"555\",\"card\":\"" + card2 + "\"}");
		form.m_account.text = "acc" + card2;
		form.m_password.text = "a&b+" + card2;
		form.OnClickLogin();
		Until(() => PlayerInfoPool.playerAmount == 2);
		Assert.Equal("Bo", PlayerInfoPool.GetInfo(1, "nickname"));
	}

	// Job 9: the member page (PagePlayerInfo) of a member logged in on the login page (PlayerInfo): a taken nickname
	// is refused and a free one becomes the member's, keeping the address and phone; the photo picked on the device is kept on the server, so that
	// the saved login at the next start brings both.
	[Fact]
	public void MemberPageRefusesATakenNicknameAndKeepsAFreeOneAndThePhoto()
	{
		Start();
		string card = Uid(), taken = "T" + Uid(), free = "F" + Uid();
		NewMember(taken, Uid());
		NewMember("Ada", card);
		new GameObject("bluetoothObject").AddComponent<bluetoothAndroid>();
		At("UIManager/EventSystem", "Login/tagModel");
		At("Login/btnLogInOut")[0].gameObject.AddComponent<I2.Loc.Localize>();
		PlayerInfo info = Add<PlayerInfo>("UIManager");
		UIManager ui = info.gameObject.AddComponent<UIManager>();
		ui.LOGIN = Add<PageLogin>("Login");
		PagePlayerInfo page = ui.PLAYERINFO = Add<PagePlayerInfo>("PlayerInfo");
		Engine.Step();
		info.account.text = "acc" + card;
		info.password.text = "secret" + card;
		info.GetPlayerData();
		Until(() => PlayerInfoPool.webtokens.Count == 1 && PlayerInfoPool.webtokens[0].Length > 0);

		Text hint = GameObject.Find("PopupManager/HintMessage").GetComponent<Text>();
		page.nickname.text = taken;
		page.onBtnChangeNickname();
		Until(() => hint.text == I2.Loc.ScriptLocalization.Get("Popup_NickNameused"));
		page.nickname.text = free;
		page.onBtnChangeNickname();
		Until(() => PlayerInfoPool.GetInfo(0, "nickname") == free);
		var kept = Admin("data")["members"].AsArray().Single(m => m["nickname"].ToString() == free);
		Assert.Equal(("1 Road", "555"), (kept["address"].ToString(), kept["phone"].ToString())); // the PUT sends back what the member answer gave

		string folder = System.IO.Path.Combine(Application.persistentDataPath, "picked");
		System.IO.Directory.CreateDirectory(folder);
		System.IO.File.WriteAllBytes(System.IO.Path.Combine(folder, "logo.jpg"), new Texture2D(3, 2).EncodeToPNG());
		Engine.AndroidAnswer = (method, args) => method == "getUserPicStu" ? 2 : method == "GetUserFilePath" ? folder : null;
		page.ChangeUserPic();
		Until(() => !PopupSystem.isLoading());

		PlayerInfoPool.ClearAll();
		MemberPage();
		Until(() => PlayerInfoPool.playerAmount == 1 && PlayerInfoPool.logoSprites[0] != null);
		Assert.Equal(free, PlayerInfoPool.GetInfo(0, "nickname"));
		Assert.Equal((3, 2), (PlayerInfoPool.logoSprites[0].texture.width, PlayerInfoPool.logoSprites[0].texture.height));
		Assert.Empty(Engine.Exceptions);
	}

	internal static string Token(string card)
	{
		string token = null;
		Until(() => (token = API.LoginCard(card, "", 8f)) != null);
		return APICore.ToJavaToken(JSON.Parse(token)["game_token"].Value);
	}

	static void Seat(params string[] ids)
	{
		Game.Type = GameType.Game301;
		Game.IsTeam = false;
		Game.MaxPlayer = ids.Length;
		Game.Player = new PlayerObject[4];
		for (int i = 0; i < ids.Length; i++)
		{
			Game.Player[i] = new PlayerObject(10, PlayerType.Player, "P" + i);
			Game.Player[i].token = "t" + ids[i];
		}
	}

	// Jobs 3 and 4: DataPush uploads the players' records after a game and the stand-in keeps them;
	// RankingsSystem (through JsonRankings) then brings the ranking that the stand-in computes from them.
	[Fact]
	public void RecordsAreKeptAndRanked()
	{
		Runner run = Start();
		string a = NewMember("Ann" + Uid(), Uid())["member_id"].ToString(), b = NewMember("Ben" + Uid(), Uid())["member_id"].ToString();
		int game = (int)GameType.COUNTUP;
		Seat(a, b);
		DataPush push = run.gameObject.AddComponent<DataPush>();
		// A server kept across runs ranks the records of earlier runs too: these two rate above them.
		double top = Admin("data")["records"].AsArray().Where(r => r["game_type"].ToString() == game.ToString())
			.Select(r => double.Parse(r["rating"].ToString(), System.Globalization.CultureInfo.InvariantCulture)).DefaultIfEmpty(0).Max();
		push.setPlayerDate(0, 2, game, a, "", top + 21.5, 640, new[] { new[] { 20, 60, 60 } }, new int[16]);
		push.setPlayerDate(1, 2, game, b, "", top + 30.25, 780, new[] { new[] { 50, 60, 60 } }, new int[16]);
		push.pushDate("", 0, 0, 2);
		Until(() => Admin("data")["records"].AsArray().Count(r => r["member_id"].ToString() == b) == 1);

		Array.Clear(Rankings.isGetRankingsData);
		GameObject init = new GameObject("initObject", typeof(IdleSystem));
		init.AddComponent<RankingsSystem>();
		int slot = Rankings.GameTypeToArray(GameType.COUNTUP);
		Until(() => Rankings.isGetRankingsData[slot], 3000);
		int rankA = -1, rankB = -1;
		for (int i = 0; i < 100; i++)
		{
			if (Rankings.RankingsList[slot, i].nickname == PlayerInfoName(a)) rankA = i;
			if (Rankings.RankingsList[slot, i].nickname == PlayerInfoName(b)) rankB = i;
		}
		Assert.True(rankB >= 0 && rankB < rankA);
		Assert.Equal((top + 30.25).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture), Rankings.RankingsList[slot, rankB].score);
	}

	static string PlayerInfoName(string memberId) => Admin("data")["members"].AsArray().First(m => m["member_id"].ToString() == memberId)["nickname"].ToString();

	// Job 5: the machine's prices come into PriceForm; a member's consume is refused while the balance is unpaid.
	[Fact]
	public void PricesLoadAndUnpaidConsumeIsRefused()
	{
		Runner run = Start();
		string card = Uid();
		Admin("prices", "{\"game\":509,\"gift\":3,\"voucher\":4,\"coin\":5}");
		Business(true, "CalsaTroH2_" + card);
		try
		{
			bool done = false;
			run.StartCoroutine(Then(CoinAPI.Upload_GetPriceForm(), () => done = true));
			Until(() => done);
			Assert.Equal(new[] { 3, 4, 5 }, PriceForm.getMonry_int(509));

			string member = NewMember("Pay", card)["member_id"].ToString();
			string token = Token(card);
			bool? paid = null;
			run.StartCoroutine(Money.MemberConsume(509, token, () => paid = true, () => paid = false));
			Until(() => paid != null);
			Assert.False(paid);

			Admin("credit", "{\"member_id\":\"" + member + "\",\"pay.gft\":3}");
			paid = null;
			run.StartCoroutine(Money.MemberConsume(509, token, () => paid = true, () => paid = false));
			Until(() => paid != null);
			Assert.True(paid);
			Assert.Equal("0", Admin("data")["members"].AsArray().First(m => m["member_id"].ToString() == member)["balance"]["pay.gft"].ToString());
		}
		finally { Business(false); }
	}

	static IEnumerator Then(IEnumerator routine, Action after)
	{
		yield return routine;
		after();
	}

	// Job 6: a business machine that the stand-in refuses (an unknown machine as an invalid mac, a kept one as
	// locked), started as the start starts it, shows its lock and takes no key, and still does after the menu loads again.
	[Fact]
	public void BusinessMachineLocks()
	{
		foreach (bool kept in new[] { false, true })
		{
			string data = TestData.NewFolder(), mac = "CalsaTroH2_" + Uid();
			if (kept) Admin("machines", "{\"mac\":\"" + mac + "\",\"name\":\"shop" + mac + "\",\"password\":\"pw\",\"company_name\":\"Shop\",\"is_locked\":false}");
			Engine.Reset(data);
			GameParams p = GameParams.GetInstance();
			p.BusinessFlag = "true";
			p.BusinessIdentfyCode = mac;
			p.SaveSetting();
			try
			{
				Program.Run(new System.IO.StringReader(""), new System.IO.StringWriter(), data);
				GameObject message = GameObject.Find("PopupManager").transform.Find(kept ? "LockGameMessage_ConnectFee" : "LockGameMessage_InvalidMac").gameObject;
				// the coin box keeps reporting its serial, which the stand-in's Bluetooth bridge does not
				Until(() => { Game.BusinessMac = "CalsaTroH2COM"; return message.activeSelf; });
				Engine.Step(2);
				Assert.StartsWith(kept ? "Mac : " + mac : mac, message.transform.Find("Text").GetComponent<Text>().text);
				foreach (bool reload in new[] { false, true })
				{
					if (reload) Game.LoadLevel(SceneMenu.Menu);
					Engine.Step(5);
					Engine.PressKey(KeyCode.W);
					Engine.Step(2);
					Assert.True(message.activeSelf);
					Assert.Equal(-1, Message.Recv);
				}
				Assert.Equal(new[] { "Loading", "NewMenu2D", "Loading", "NewMenu2D" }, Engine.LoadedScenes);
				Assert.Empty(Engine.Exceptions);
			}
			finally { p.BusinessFlag = "false"; p.BusinessIdentfyCode = ""; p.SaveSetting(); Business(false); }
		}
	}

	// Job 7: GameKey.Check takes a master card at once and asks /is_gamekey for the others.
	[Fact]
	public void GameKeyChecksMasterCardsLocallyAndOthersOnTheServer()
	{
		Runner run = Start();
		string mac = "CalsaTroH2_" + Uid(), key = Uid(), saved = Uid();
		Admin("machines", "{\"mac\":\"" + mac + "\",\"gamekeys\":[\"" + key + "\"]}");
		GameKeyPool pool = new GameKeyPool();
		pool.GameKey.Add(saved);
		new DataSaver("SettingGameKey").Save(pool);
		Business(true, mac);
		try
		{
			foreach (var (card, expected) in new[] { ("0000000000", true), (saved, true), (key, true), (Uid(), false) })
			{
				bool? result = null;
				// master and saved cards are taken without the server
				ServerIpControl.BIG_BOARD_SERVER_IP = card == key || expected == false ? "http://" + Server + "/CalsaTroAPIs" : "http://127.0.0.1:9";
				run.StartCoroutine(GameKey.Check(card, () => result = true, () => result = false));
				Until(() => result != null);
				Assert.Equal(expected, result);
			}
		}
		finally { Business(false); ServerIpControl.ChangeControl(0); }
	}

	// Job 8: the version check, feedback, announcements and the ads list reach the stand-in and show what it answers.
	[Fact]
	public void VersionFeedbackAnnouncementsAndAdsShowTheServersAnswers()
	{
		Start();
		string id = Uid(), mac = "CalsaTroH2_" + id;
		Business(true, mac);
		try
		{
			Admin("versions", "{\"machine_type\":\"1\",\"version\":\"99.01.01\"}");
			VersionCheck.isChecked = false;
			new GameObject("version").AddComponent<VersionCheck>();
			Until(() => VersionCheck.serverVersion == "99.01.01");
			Assert.StartsWith("V99.01.01", GameObject.Find("PopupManager/HintMessage").GetComponent<Text>().text);
			Admin("versions", "{\"machine_type\":\"1\",\"version\":\"01.62\"}"); // fewer digits than this build's 01.61.11, yet newer
			VersionCheck.isChecked = false;
			new GameObject("version").AddComponent<VersionCheck>();
			Until(() => VersionCheck.serverVersion == "01.62");
			Assert.StartsWith("V01.62", GameObject.Find("PopupManager/HintMessage").GetComponent<Text>().text);

			NewMenu2D_Feedback_1 feedback = new GameObject("feedback").AddComponent<NewMenu2D_Feedback_1>();
			feedback.m_feedbackTypeList = new GameObject("types").AddComponent<Dropdown>();
			new GameObject("Label", typeof(Text)).transform.SetParent(feedback.m_feedbackTypeList.transform, false);
			feedback.m_feedbackInput = new GameObject("input").AddComponent<InputField>();
			Engine.Step();
			feedback.m_feedbackInput.text = "board " + id;
			feedback.OnBtnCommit();
			Until(() => Admin("data")["feedback"]?.AsArray().Any(f => f["opinion"].ToString() == "board " + id) == true);

			Admin("announcements", "{\"title\":\"Notice " + id + "\",\"content\":\"text\",\"lang\":\"en-us\"}");
			ScrollingText marquee = new GameObject("marquee").AddComponent<ScrollingText>();
			marquee.ScrollingTextDisplay = new GameObject("text").AddComponent<Text>();
			marquee.ScrollingTextBackGround = new GameObject("bg");
			marquee.DartsLogo = new GameObject("logo");
			Until(() => marquee.ScrollingTextDisplay.text == "Notice " + id);

			Admin("ads", "{\"file\":\"" + id + ".png\",\"mac\":\"" + mac + "\",\"content\":\"png\"}");
			Advertising.advertisingName = null;
			new GameObject("ads").AddComponent<JsonAdvertising>().SendGetAdvertisingFileNames();
			Until(() => Advertising.advertisingName != null);
			Assert.Contains("http://" + Server + "/ads/" + id + ".png", Advertising.advertisingName);
		}
		finally { Business(false); }
	}
}
