using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Engine = UnityStandIn.Engine;
using static TestData;

// Ads, announcements and custom backgrounds, run from the start against the server stand-in (DARTS_SERVER).
public class AdsAnnouncementsTests
{
	static readonly HttpClient http = new HttpClient();
	static readonly string tag = Guid.NewGuid().ToString("N").Substring(0, 8);

	// Adds an item to one of the server's lists (its test-only path).
	static void Seed(string list, JsonObject item)
	{
		string url = "http://" + Environment.GetEnvironmentVariable("DARTS_SERVER") + "/_admin/" + list;
		http.PostAsync(url, new StringContent(item.ToJsonString(), Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
	}

	static string Png(int width, int height) => Convert.ToBase64String(new Texture2D(width, height).EncodeToPNG());

	// The start as Program.Run makes it; when the menu scene loads, the test builds the objects the job finds there.
	static void StartToMenu(Action<GameObject> init, Action menu)
	{
		Engine.Reset(TestData.NewFolder());
		Engine.SetScenes(SceneMenu.sceneName);
		Engine.SceneLoaded = name =>
		{
			if (name == "Loading") new GameObject("Loading").AddComponent<Loading>();
			if (name == "NewMenu2D") menu();
		};
		Engine.Build(() => { Program.BuildInitScene(); init(GameObject.Find("initObject")); });
		Wait(4);
		Assert.Contains("NewMenu2D", Engine.LoadedScenes);
	}

	// Game time, with a little real time for the requests that run beside the loop.
	static void Wait(float seconds, Func<bool> until = null)
	{
		for (int i = 0; i < seconds * 30 && (until == null || !until()); i++)
		{
			Engine.Step();
			if (i % 10 == 0) Thread.Sleep(2);
		}
	}

	static void Set(object o, string field, object value) =>
		o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);

	// The member panel of the menu: the account and password are typed and Login is pressed.
	static void LogIn(string account, string password)
	{
		var login = ServerTests.MemberPage().m_login.GetComponent<NewMenu2D_MemberLogin>();
		login.m_account.text = account;
		login.m_password.text = password;
		login.OnClickLogin();
		Wait(10, () => PlayerInfoPool.loginedAccounts.Contains(account) && !PopupSystem.isLoading());
		Assert.Contains(account, PlayerInfoPool.loginedAccounts);
	}

	// 1. The ads list from the server is kept, its files are fetched into the data folder, and the
	// idle menu shows them in turn.
	[Fact]
	public void AdsAreFetchedAndTheIdleMenuShowsThemInTurn()
	{
		Seed("ads", new JsonObject { ["file"] = "pic/" + tag + "1.png", ["data"] = Png(3, 1) });
		Seed("ads", new JsonObject { ["file"] = "pic/" + tag + "2.png", ["data"] = Png(5, 1) });
		DevelopMenu.IDLEADVERTISING = true;
		StartToMenu(init =>
		{
			init.AddComponent<AdvertisingSystem>();
			// The prefab that Advertising.Play instantiates.
			var prefab = Node(null, "Advertising").gameObject.AddComponent<Advertising>();
			prefab.advertisingTexture = Node(prefab.transform, "Texture").GetComponent<RawImage>();
			prefab.backgroundTexture = Node(prefab.transform, "Background").GetComponent<RawImage>();
			Engine.AddPrefab("Prefabs/Advertising", prefab.gameObject);
		}, () => { });
		string pics = Path.Combine(Application.persistentDataPath, "Ads", "pic");
		// The list is asked again after the resend time until it comes, then the files likewise.
		Wait(150, () => File.Exists(Path.Combine(pics, tag + "2.png")));
		Assert.Contains(Advertising.advertisingName, n => n.EndsWith("/ads/pic/" + tag + "1.png"));
		Assert.True(File.Exists(Path.Combine(pics, tag + "1.png")));

		IdleSystem.instance.isBackToMenu = true; // the menu has stood idle
		Func<int> shown = () => Advertising.instance?.advertisingTexture.texture?.width ?? 0;
		Wait(60, () => shown() == 3);
		Assert.True(AdvertisingSystem.isPlayAdvertising);
		Assert.Equal(3, shown());
		Wait(GlobalData.ADVERTISINGTEXTURETIME + 0.5f);
		Assert.Equal(5, shown());
		Assert.Empty(Engine.Exceptions);
	}

	// 2. The announcement list loads for the member; the item opened is shown and marked read on the server.
	[Fact]
	public void AnAnnouncementOpenedIsMarkedRead()
	{
		string account = "news" + tag, title = "Notice " + tag;
		Seed("members", new JsonObject { ["account"] = account, ["password"] = "secret1", ["nickname"] = "Reader" });
		Seed("announcements", new JsonObject { ["title"] = title, ["content"] = "Open until ten." });
		NewMenu2D_AnnouncementDescription description = null;
		GameObject list = null;
		StartToMenu(init => { }, () =>
		{
			var canvas = Node(null, "TouchCanvas");
			var icon = Node(canvas, "Icon");
			Node(icon, "Image");
			description = Node(canvas, "Description").gameObject.AddComponent<NewMenu2D_AnnouncementDescription>();
			foreach (string text in new[] { "titleText", "timeText", "contentText" })
				Set(description, text, Node(description.transform, text).GetComponent<Text>());
			Set(description, "verticalLayoutGroup", Node(description.transform, "Layout").gameObject.AddComponent<VerticalLayoutGroup>());
			Set(description, "JsonObject", canvas.gameObject);
			var item = Node(null, "Item").gameObject.AddComponent<NewMenu2D_AnnouncementItem>();
			Set(item, "titleText", Node(item.transform, "Title").GetComponent<Text>());
			Set(item, "timeText", Node(item.transform, "Time").GetComponent<Text>());
			Set(item, "selectObj", Node(item.transform, "Select").gameObject);
			Engine.AddPrefab("Item", item.gameObject);
			list = Node(canvas, "List").gameObject;
			var news = canvas.gameObject.AddComponent<NewMenu2D_Announcement>();
			Set(news, "AnnouncementIcon", icon.gameObject);
			Set(news, "AnnouncementObj", list);
			Set(news, "descriptionObj", description.gameObject);
			Set(news, "description", description);
			Set(news, "AnnouncementItemPref", item.gameObject);
			Set(news, "itemParent", list.transform);
			Set(news, "AnnouncementIconTextures", new Texture[] { new Texture2D(1, 1), new Texture2D(2, 2) });
			Set(news, "CountdownAllTimeObject", Node(canvas, "Countdown").gameObject);
			Node(canvas.Find("Countdown"), "Text");
		});
		LogIn(account, "secret1");
		Func<NewMenu2D_AnnouncementItem> mine = () => list.GetComponentsInChildren<NewMenu2D_AnnouncementItem>()
			.FirstOrDefault(i => i.transform.Find("Title").GetComponent<Text>().text == title);
		Wait(12, () => mine() != null);
		Text itemTitle = mine().transform.Find("Title").GetComponent<Text>();
		Assert.Equal(Color.white, itemTitle.color);

		mine().M_OnClcik();
		Wait(2);
		Assert.Equal(title, description.transform.Find("titleText").GetComponent<Text>().text);
		Assert.Equal("Open until ten.", description.transform.Find("contentText").GetComponent<Text>().text);
		// The server's list for the member now gives it as read.
		var answer = JsonNode.Parse(http.GetStringAsync(ServerIpControl.Announcement_IP + "?lang=en-us&token=" + PlayerInfoPool.tokens[0].HexToASCII()).Result);
		Assert.Equal("1", (string)answer["data"].AsArray().First(n => (string)n["title"] == title)["is_read"]);
		Assert.Empty(Engine.Exceptions);
	}

	// 3. A member's background for the 01 games is fetched with the machine's background files and
	// chosen by CustomBG in an 01 game.
	[Fact]
	public void TheMembersBackgroundIsChosenInThatGame()
	{
		string account = "bg" + tag;
		Seed("mall", new JsonObject { ["i18n_index"] = "fx_.bak." + tag + "1", ["type"] = "fx_.bak", ["url"] = tag + "bg01", ["data"] = Png(6, 3) });
		Seed("mall", new JsonObject { ["i18n_index"] = "fx_.bak." + tag + "2", ["type"] = "fx_.bak", ["url"] = tag + "bgcr", ["data"] = Png(4, 4) });
		Seed("members", new JsonObject
		{
			["account"] = account, ["password"] = "secret1", ["nickname"] = "Painter" + tag,
			["fx"] = new JsonObject { ["bak"] = new JsonObject { ["gam.01g"] = new JsonObject { ["url"] = tag + "bg01" }, ["gam.crk"] = new JsonObject { ["url"] = tag + "bgcr" } } },
		});
		StartToMenu(init => init.AddComponent<MileRia.Assets.Script.Init.Network.EfxDownloader>(), () => { });
		LogIn(account, "secret1");
		string bak = Path.Combine(Application.persistentDataPath, "GameData", "fx", "bak");
		// The downloader fetches every background the server lists, about one a second: a server kept
		// across runs lists those of earlier runs too.
		int listed = JsonNode.Parse(http.GetStringAsync("http://" + Environment.GetEnvironmentVariable("DARTS_SERVER") + "/_admin/data").Result)["mall"].AsArray().Count;
		Wait(60 + 2 * listed, () => File.Exists(Path.Combine(bak, tag + "bg01.jpg")) && File.Exists(Path.Combine(bak, tag + "bgcr.jpg")));
		Assert.True(File.Exists(Path.Combine(bak, tag + "bg01.jpg")));

		// The game's seat for the member, as GoWhichGame makes it, in an 01 game of one player.
		Game.Type = GameType.type_501;
		Game.MaxPlayer = 1;
		Game.Player = new PlayerObject[] { new PlayerObject(Game.MaxRound, PlayerType.Login, "Painter" + tag), null, null, null };
		Image bgImage = null;
		CustomBG bg = null;
		Engine.Build(() =>
		{
			bg = Node(null, "MainCamera").gameObject.AddComponent<CustomBG>();
			bg.extra_view = bg.extra_view_superV = bg.extra_view_merry = new GameObject[0];
			bgImage = Node(bg.transform, "BG").GetComponent<Image>();
			Set(bg, "bgImage", bgImage);
		});
		Wait(0.1f);
		// What OISystem's CustomBGInit and CustomBGSetPlayer give it.
		bg.SetBGList(new[] { Game.Player[0].customBG.Game01, "", "", "" }, new[] { Game.Player[0].customBG.dbg_01, false, false, false });
		Wait(1);
		bg.SetCurrentPlayer(0);
		// a seat out of range changes nothing, as for the pictures
		bg.SetCurrentPlayer(-1);
		Assert.True(bgImage.enabled);
		Assert.Equal(6, bgImage.sprite.texture.width);
		Assert.Empty(Engine.Exceptions);
	}
}
