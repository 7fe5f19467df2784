using System;
using System.Collections;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;
using MileRia.Assets.Script.Init.Network;
using UnityEngine;
using Xunit;
using Engine = UnityStandIn.Engine;
using static TestData;

// Issue 12's jobs against the running server stand-in (DARTS_SERVER; the online lobby on DARTS_ONLINE_PORT).
public class OnlineTests
{
	static readonly string Server = Environment.GetEnvironmentVariable("DARTS_SERVER") ?? "127.0.0.1:5080";
	static readonly HttpClient Http = new HttpClient();

	// The stand-in's own admin paths: only tests call them.
	static JsonNode Admin(string what, params (string, string)[] form)
	{
		var content = new FormUrlEncodedContent(form.Select(f => new System.Collections.Generic.KeyValuePair<string, string>(f.Item1, f.Item2)));
		return JsonNode.Parse(Http.PostAsync("http://" + Server + "/_admin/" + what, content).Result.Content.ReadAsStringAsync().Result);
	}

	// Steps frames (the network runs beside them) until the condition holds, for at most ten seconds.
	internal static void Until(Func<bool> done)
	{
		for (int i = 0; !done(); i++)
		{
			Assert.True(i < 1000, "timed out\n" + string.Join("\n", Engine.Exceptions));
			Engine.Step();
			Thread.Sleep(10);
		}
	}

	// The Init scene as the start builds it, and the Loading scene's script handing on to the next scene.
	static void Boot(Action<string> scene = null)
	{
		Engine.Reset(TestData.NewFolder());
		Engine.SetScenes(SceneMenu.sceneName);
		Engine.SceneLoaded = name =>
		{
			if (name == "Loading") new GameObject("Loading").AddComponent<Loading>();
			scene?.Invoke(name);
		};
		Game.IsTeam = Game.IsLeague = Game.Online_Robot = false;
		Engine.Build(Program.BuildInitScene);
		Until(() => Application.loadedLevelName == "NewMenu2D");
	}

	// A member with a card and a photo (3x2) on the stand-in: its id and card.
	static (string id, string card) NewMember(string nick)
	{
		string card = "C" + Guid.NewGuid().ToString("N").Substring(0, 9);
		return (Admin("members", ("account", card), ("nickname", nick), ("card", card), ("photo", Convert.ToBase64String(new Texture2D(3, 2).EncodeToPNG())))["member_id"].ToString(), card);
	}

	// The member logs in on this machine by card: API.LoginCard, then NewMenu2D_Member.AddMember as the card login does.
	static void LoginCard(string card)
	{
		string reply = null;
		Until(() => (reply = API.LoginCard(card, Game.GetMachine(), 8f)) != null);
		var member = new GameObject("Member");
		IEnumerator add = member.AddComponent<NewMenu2D_Member>().AddMember(reply, card, null);
		while (add.MoveNext()) { }
		UnityEngine.Object.DestroyImmediate(member);
	}

	static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);

	// The other machine: a plain TCP client speaking the lobby's JSON lines, logged in with a member's token.
	class Machine : IDisposable
	{
		readonly TcpClient tcp = new TcpClient();
		readonly StreamWriter writer;
		public readonly BlockingCollection<JsonObject> Got = new BlockingCollection<JsonObject>();
		public string Id, MemberId;
		public JsonObject Invite; // the invite that this machine sent it

		public Machine(string nick)
		{
			string card;
			(MemberId, card) = NewMember(nick);
			string token = JsonNode.Parse(Http.GetStringAsync("http://" + Server + "/MemberAPI/login.php?card_login=1&card_no=" + card).Result)["token"].ToString();
			tcp.Connect(Server.Split(':')[0], int.Parse(Environment.GetEnvironmentVariable("DARTS_ONLINE_PORT") ?? "8008"));
			writer = new StreamWriter(tcp.GetStream()) { AutoFlush = true };
			var reader = new StreamReader(tcp.GetStream());
			new Thread(() => { try { string l; while ((l = reader.ReadLine()) != null) Got.Add(JsonNode.Parse(l).AsObject()); } catch (Exception) { } }) { IsBackground = true }.Start();
			Send("{\"type\":\"login\",\"content\":{\"token\":\"" + token + "\",\"version\":\"01.61\",\"data\":{\"isSteelBoard\":\"0\",\"isHomeDarts\":\"1\"}}}");
			Id = Next("login_success")["id"].ToString();
		}

		public void Send(string line) => writer.WriteLine(line);

		// The other machine's darts, as its game sends them through the lobby.
		public void Hit(params string[] areas)
		{
			foreach (string area in areas) Send("{\"type\":\"hit\",\"area\":\"" + area + "\"}");
		}

		// The next message of that type, stepping the game's frames while waiting.
		public JsonObject Next(string type)
		{
			JsonObject m = null;
			Until(() => Got.TryTake(out m) && m["type"].ToString() == type);
			return m;
		}

		public void Leave() => tcp.Close();

		// At a test's end this machine leaves too.
		public void Dispose()
		{
			Leave();
			Online.Disconnect();
		}
	}

	// The OnlineMenu scene's objects that the lobby's scripts find: the local and the selected player, the list's seven
	// entries, the game's name, the buttons that onlineMenuKey presses, and the In/Out dialog (Canvas, its mask child 1).
	static void OnlineMenuScene()
	{
		foreach (string p in new[] { "nickName", "rank", "area", "vPoint", "dbrank", "vpoint_bet" }) At("/playerset/localPlayer/" + p);
		At("/playerset/onlinePlayer/photo0", "/playerset/onlinePlayer/nickName", "/playerset/onlinePlayer/rank", "/playerset/onlinePlayer/area", "/playerset/onlinePlayer/dbrank");
		foreach (Transform entry in At("/playerset/list/playNameBtn[0-6]"))
		{
			At(entry, "playName", "ranking", "player_status", "select", "player_ machine/ machine_text", "areaplane");
			entry.gameObject.AddComponent<playerMenuControl>();
		}
		At("/btn/gameName/GameObject", "/btn/gameName/Txt", "/btn/listRightBtn", "/ui/photo1", "/ui/coin_bg/cardCoin", "/ui/coin_bg/vCoin", "/ui/coin/[0-2]", "backGround");
		At("/uiControler")[0].gameObject.AddComponent<uiControl>().CoinContainer = At("/ui/coin")[0].gameObject;
		var key = Add<onlineMenuKey>("/onlineMenuKey");
		key.PlayersButton = At("/playerset/list")[0].gameObject;
		key.GameButton = Add<gameRightBtncontrol>("/btn/gameRightBtn").gameObject;
		key.StartButton = Add<onlineMenuEvent>("/btn/ConfirmBtn").gameObject;
		key.BackButton = Add<onlineMenuEvent>("/btn/backBtn").gameObject;
		At("/Canvas/Title", "/Canvas/BlackMask/Panel/[0-6]", "/Canvas/BlackMask/Panel/6/[0-2]", "/Canvas/BlackMask/Panel/In/0", "/Canvas/BlackMask/Panel/Out/0",
			"/Canvas/BlackMask/Panel/Yes/0", "/Canvas/BlackMask/Panel/No/0");
		var setting = Add<onlineOISetting>("/Canvas");
		Transform panel = At("/Canvas/BlackMask/Panel")[0];
		(setting.blackMask, setting.settingTitle, setting.inOutText) = (panel.parent, panel.Find("0"), panel.Find("1"));
		(setting.inBtn, setting.outBtn, setting.yesBtn, setting.noBtn) = (panel.Find("In"), panel.Find("Out"), panel.Find("Yes"), panel.Find("No"));
		setting.settingArray = new[] { "Open", "Double", "Triple", "Master" };
		setting.closeListCollider = At("/playerset/list/playNameBtn[0-6]").ToArray();
	}

	// This machine's member logs in by card and enters the OnlineMenu scene, where the list's first player, the other
	// machine, is selected.
	static Machine EnterLobby()
	{
		Boot(name =>
		{
			if (name == "OnlineMenu") OnlineMenuScene();
			if (name == "Cricket") GamesTests.CricketScene();
			if (name == "OI") GamesTests.OIScene();
		});
		LoginCard(NewMember("Near").card);
		var other = new Machine("Far");
		Game.LoadLevel(SceneMenu.Online);
		Until(() => OnlinePlayer.SelectedPlayer?.id == other.Id);
		return other;
	}

	// This machine (the project's Online and onlineMenuSystem) enters the lobby; the game key steps to the game and OK
	// invites (the 01 games through their In/Out dialog, where the keys given press In or Out before OK starts). The
	// other machine accepts and the game's scene loads.
	static Machine StartMatch(string game = "Cricket", params int[] setting)
	{
		var other = EnterLobby();
		var name = GameObject.Find("/btn/gameName/GameObject").GetComponent<TextMesh>();
		while (name.text != game) { Message.Recv = Message.KeyLeft; Engine.Step(); }
		Message.Recv = Message.OK;
		if (game == "501" || game == "701")
		{
			Until(() => onlineMenuEvent.isGame501_MOD || onlineMenuEvent.isGame701_MOD);
			foreach (int key in setting) { Message.Recv = key; Engine.Step(); }
			Message.Recv = Message.OK;
		}
		JsonObject invite = other.Invite = other.Next("invite");
		string near = invite["id"].ToString();
		other.Send("{\"type\":\"response\",\"content\":{\"id\":\"" + near + "\",\"game_type\":\"" + invite["game_type"] + "\",\"response\":\"true\"}}");
		Until(() => Application.loadedLevelName == (game == "Cricket" ? "Cricket" : "OI"));
		Assert.Equal(PlayerType.Online, Game.Player[0].type);
		Assert.Equal("Far", Game.Player[0].name);
		return other;
	}

	// uiControl.Start reads onlineMenuSystem.instance, which initSystem.Update makes later in the same first
	// frame of the OnlineMenu scene (in Unity too): that exception, and no other.
	static void NoOtherExceptions() => Assert.All(Engine.Exceptions, e => Assert.Contains("uiControl.Start", e.StackTrace));

	static string Score(int seat) => GameObject.Find("/UI/Players/Player" + (seat + 1) + "/Score").GetComponent<UnityEngine.UI.Text>().text;

	// Online Cricket (game 301, 15 rounds), with the webcam in the scene: the other machine, on the first seat, throws T20, T20, T19
	// and ends its round; cricketSystem records them on its seat and the turn passes. This machine's darts are recorded on
	// its own seat and go to the other machine. When the other machine leaves, the robot plays on in its seat.
	[Fact]
	public void TwoMachinesPlayCricketThroughTheLobby()
	{
		using (var other = StartMatch())
		{
			Assert.Equal(("301", 15), (other.Invite["game_type"].ToString(), Game.MaxRound)); // no In/Out after a Cricket's number
			Engine.Step(90); // the tips and the start delay
			other.Hit("40", "40", "39");
			Until(() => Game.Player[0].getMPR(0, 3) == 9 && Score(0) == "60");
			Assert.Equal("0", Score(1));
			other.Send("{\"type\":\"round_end\"}");
			Until(() => Field<int>(GameObject.Find("/view").GetComponent<cricketSystem>(), "currentPlayer") == 1);
			Engine.Step(90);
			GamesTests.Darts(38, 38, 38); // T18 three times
			Until(() => Score(1) == "108");
			Assert.Equal("60", Score(0));
			Assert.Equal(new[] { "38", "38", "38" }, new[] { other.Next("hit"), other.Next("hit"), other.Next("hit") }.Select(h => h["area"].ToString()));

			other.Leave();
			Until(() => Game.Online_Robot);
		}
		NoOtherExceptions();
	}

	static string OIScore(int seat) => GameObject.Find("/MainCamera/GameSence/PlayerList/" + seat + "/Score").GetComponent<TextMesh>().text;

	// Online 501 (the 01 game from 501, 15 rounds) in the OI scene, with the webcam: the other machine's darts take its
	// seat down from 501, and after its round's end this machine's darts take its own seat down. Then this machine leaves.
	[Fact]
	public void TwoMachinesPlay501ThroughTheLobby()
	{
		using (var other = StartMatch("501"))
		{
			Assert.Equal((GameType.Game202, 15), (Game.Type, Game.MaxRound));
			Engine.Step(90);
			other.Hit("40", "40", "40");
			Until(() => OIScore(0) == "321");
			other.Send("{\"type\":\"round_end\"}");
			var oi = GameObject.Find("/MainCamera").GetComponent<OISystem>();
			Until(() => oi.currentPlayer == 1);
			Engine.Step(90);
			GamesTests.Darts(39, 39, 39); // T19 three times
			Until(() => OIScore(1) == "330");
			Assert.Equal("321", OIScore(0));

			// This machine leaves (as initSystem does back in the menu): the other gets game_over, and this
			// machine's connection and its threads end.
			Online.Disconnect();
			other.Next("game_over");
			Assert.Equal(OnlineState.Null, Online.State);
			Assert.Null(Online.OnlineObject);
			Until(() => new[] { "ReadThread", "WriteThread" }.All(f => !((Thread)typeof(Online).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).IsAlive));
		}
		NoOtherExceptions();
	}

	// Online 701 with Double Out chosen in the In/Out dialog: the invite carries the game's number, then the In and
	// Out indexes, and this machine plays Open In, Double Out.
	[Fact]
	public void A701InviteCarriesTheInAndOutChosen()
	{
		using (var other = StartMatch("701", Key.NumMinusMinus))
		{
			Assert.Equal("20301", other.Invite["game_type"].ToString());
			Assert.Equal((GameType.OI_701, 0, 1), (Game.Type, OISystem.OISetIn, OISystem.OISetOut));
		}
		NoOtherExceptions();
	}

	// The game key steps through every game of the lobby, past the last one and round to the first.
	[Fact]
	public void TheGameKeyStepsThroughEveryLobbyGame()
	{
		using (var other = EnterLobby())
		{
			var name = GameObject.Find("/btn/gameName/GameObject").GetComponent<TextMesh>();
			var shown = Enumerable.Range(0, 7).Select(_ => { Message.Recv = Message.KeyLeft; Engine.Step(); return name.text; }).ToArray();
			Assert.Equal(new[] { "Cricket", "Count Up", "Sniper", "TicTacToe", "701", "SHANGAI", "501" }, shown);
		}
		NoOtherExceptions();
	}

	// This machine accepts: the other machine invites it, waiting in the OnlineMenu scene, to that 701; the popup
	// names the game, Left accepts and the game plays Double Out. More than the invite's 10 s later the other
	// machine leaves, and the robot plays on in its seat.
	[Fact]
	public void TheAcceptingMachinePlaysOnAfterTheInvitesTimer()
	{
		using (var other = EnterLobby())
		{
			string near = other.Next("add")["player"]["id"].ToString();
			other.Send("{\"type\":\"invite\",\"content\":{\"id\":\"" + near + "\",\"game_type\":\"20301\"}}");
			var popup = PopupSystem.YESNOMESSAGEONLINE.transform.Find("Text").GetComponent<UnityEngine.UI.Text>();
			Until(() => popup.text.Contains("Open In Double Out 701"));
			Message.Recv = Message.KeyLeft;
			Until(() => Application.loadedLevelName == "OI");
			Assert.Equal((GameType.OI_701, 0, 1), (Game.Type, OISystem.OISetIn, OISystem.OISetOut));
			Engine.Step(330);
			other.Leave();
			Until(() => Game.Online_Robot);
		}
		NoOtherExceptions();
	}

	// The opponent's portrait: the lobby names the other machine's member's photo, which this machine fetches from the
	// portrait path (ServerIpControl.ONLINE_PlAYER_PORTRAIT) for the player that the match seats.
	[Fact]
	public void TheOpponentsPortraitIsFetchedAndShown()
	{
		using (var other = StartMatch())
			Until(() => Game.Player[0].photoMaterial.mainTexture?.width == 3);
		NoOtherExceptions();
	}

	// The webcam: this machine's WebCamTest sends its frames through the relay (UDP 9050) after its "port" line. The other
	// machine logs in there with its own line and, running the same program, answers with what it gets: that takes this
	// machine's WebCameraServer from the header alone through the header with FF D9 to the picture's data, which it
	// rebuilds and WebCamTest loads into its online texture (the camera is absent: a blank 160x120 picture).
	[Fact]
	public void TheWebcamFrameCrossesTheRelay()
	{
		using (var other = StartMatch())
		using (var udp = new UdpClient(ServerIpControl.WEBCAM_SERVER, 9050))
		{
			byte[] port = System.Text.Encoding.UTF8.GetBytes("port," + other.MemberId + "," + PlayerInfoPool.GetInfo(0, "member_id"));
			udp.Send(port, port.Length);
			var cam = GameObject.Find("/WebCamera").GetComponent<WebCamTest>();
			byte[] first = null;
			Until(() =>
			{
				for (var from = new System.Net.IPEndPoint(0, 0); udp.Available > 0;)
				{
					byte[] b = udp.Receive(ref from);
					first ??= b;
					udp.Send(b, b.Length);
				}
				return Field<Texture2D[]>(cam, "online_Texure")[0]?.width == 160;
			});
			Assert.Equal(120, Field<Texture2D[]>(cam, "online_Texure")[0].height);
			Assert.Equal(new byte[] { 0xff, 0xd8 }, first.Take(2));
		}
		NoOtherExceptions();
	}

	[Fact]
	public void TalkReachesTheOtherMachinesConversations()
	{
		using (var other = StartMatch())
		{
			var talk = OnlineConversationsSystem.instance;
			talk.SendOnlineConversations(2); // the first press picks the phrase, the second sends it
			talk.SendOnlineConversations(2);
			Assert.Equal("2", other.Next("talk")["number"].ToString());

			// A phrase that comes in this player's turn shows when cricketSystem marks the turn's end (here each frame).
			other.Send("{\"type\":\"talk\",\"number\":\"4\"}");
			var shown = talk.ReceiveOnlineConversationsUI.transform.Find("Text").GetComponent<UnityEngine.UI.Text>();
			string phrase = I2.Loc.ScriptLocalization.Get("OnlineConversations_NiceToMeetYou");
			Assert.NotEmpty(phrase);
			Until(() => { talk.showConversations = true; return shown.text == phrase; });
			Assert.True(talk.ReceiveOnlineConversationsUI.activeSelf);

			// The other machine leaves: the lobby ends the match and the robot plays on here.
			other.Leave();
			Until(() => Game.Online_Robot);
		}
		NoOtherExceptions();
	}

	// A voice message: this machine records one through SoundRecord (open, OK to start, OK to stop) and the other machine
	// fetches it from the voice server (AUDIO_SERVER "/?id=", by its member id); the other machine's recording, sent there
	// for this machine's member, is fetched by SoundRecord's polling and played.
	[Fact]
	public void VoiceMessagesReachTheOtherMachine()
	{
		using (var other = StartMatch())
		{
			Engine.Step(); // the scene's first frame: SoundRecord starts
			var record = SoundRecord.instance;
			At(record.transform, "items/Text"); // an option's label, which SoundRecord finds beside the option's image
			record.SendRight();
			record.SendOk();
			record.SendOk();
			var clip = Field<AudioSource>(record, "tragetAudioSource").clip; // the microphone records silence
			byte[] got = null;
			Until(() => (got = Http.GetByteArrayAsync("http://" + Server + "/?id=" + other.MemberId).Result).Length > 0);
			float[] heard = SoundRecord.wav_decode_f(got); // the moment recorded and SaveAudio's 0.05 s, not the whole 10 s clip
			Assert.InRange(heard.Length, clip.frequency / 20, clip.frequency);
			Assert.All(heard, s => Assert.Equal(0f, s));

			// The other machine's recording (a short ramp), posted for this machine's member (player 0) as MicrophoneServer.SendLine
			// posts it: form file "data", its names quoted as the form writes them.
			byte[] far = SoundRecord.wav_encode_f(Enumerable.Range(0, 4000).Select(i => i / 4000f).ToArray());
			var form = new MultipartFormDataContent { { new ByteArrayContent(far), "\"data\"", "\"sound.dat\"" } };
			Http.PostAsync("http://" + Server + "/?id=" + PlayerInfoPool.GetInfo(0, "member_id", null), form).Result.EnsureSuccessStatusCode();
			var played = Field<AudioSource>(record, "playAudioSource");
			Until(() => played.clip != null);
			float[] expected = SoundRecord.wav_decode_f(far), samples = new float[played.clip.samples];
			played.clip.GetData(samples, 0);
			Assert.Equal(expected.Length, played.clip.samples);
			Assert.Equal(expected, samples);
			Assert.True(played.isPlaying);
		}
		NoOtherExceptions();
	}

	// SuperV: the machine's match comes from the schedule (refreshed at once when a card is put, as the card
	// login asks); a leg's result goes up through API.UploadSupervMatchResult and the stand-in keeps it, so the
	// schedule then gives the legs played and the machine would resume after them.
	[Fact]
	public void SuperVResultIsUploadedAndKept()
	{
		Boot();
		string title = "Cup " + Guid.NewGuid().ToString("N").Substring(0, 6);
		Admin("superv", ("mac", Game.GetMachine()), ("dealer", "superv"), ("title", title), ("match", "Game01_Single"), ("match_group", "B"),
			("team", "T1"), ("team_or_ko", "t"), ("p1", "11"), ("card1", "C1"), ("name1", "Ann"), ("rating1", "10"), ("p2", "12"), ("card2", "C2"), ("name2", "Bob"), ("rating2", "9"));
		var superv = MileRia.Assets.Script.Init.Common.SuperVManager.GetInstance();
		superv.SetRefreshTime(0);
		Until(() => superv.HasMatch() && superv.GetMatch().Title == title);
		Assert.Equal(GameType.Game01_OPIN_OPIN, superv.GetMatch().MatchType);

		superv.WriteMatchRes(1, 0, 1, 1, false, new[] { "10", "8" }, false); // leg 1 to Ann, as CalsaTroPKSystem writes it
		JsonNode kept = null;
		Until(() => (kept = JsonNode.Parse(Http.GetStringAsync("http://" + Server + "/_admin/data").Result)["superv_results"]?.AsArray()
			.LastOrDefault(r => r["result"]["title"]?.ToString() == title)?["result"]) != null);
		Assert.Equal("1", kept["score1"].ToString());
		Assert.Equal("Ann", kept["name1"].ToString());
		superv.SetRefreshTime(0);
		Until(() => superv.GetPreLeg() == 1);
		superv.WriteMatchRes(1, 1, 2, 2, false, new[] { "10", "9" }, false); // leg 2 to Bob: his rating is the mean of 8 and 9
		Until(() => (kept = JsonNode.Parse(Http.GetStringAsync("http://" + Server + "/_admin/data").Result)["superv_results"]?.AsArray()
			.LastOrDefault(r => r["result"]["title"]?.ToString() == title)?["result"]) != null && kept["score2"].ToString() == "1");
		Assert.Equal("8.5", kept["rating2"].ToString());
		Assert.Empty(Engine.Exceptions);
	}

	// The item's tile in the mall's list, paging on as the next-page button does.
	static Mall_FourItem Tile(MallSystem mall, string key, string firstClass)
	{
		Mall_FourItem tile = null;
		Until(() =>
		{
			var shown = Engine.FindAll<Mall_FourItem>().Where(t => t.gameObject.activeSelf && Field<string>(t, "firstClassType") == firstClass).ToList();
			tile = shown.FirstOrDefault(t => Field<string>(t, "m_key") == key);
			if (tile == null && shown.Count > 0) mall.OnFourPageNext();
			return tile != null;
		});
		return tile;
	}

	// The mall: the member's V points and items load; buying a background with no V points is refused; with V
	// points that the test credits it is bought, and used for 01 games it is the member's background there.
	[Fact]
	public void MallBuysAndUsesABackground()
	{
		Boot(name =>
		{
			if (name == "Mall") Add<MallSystem>("/Mall", ("gameSelects", 3), ("itemPricesText", 3), ("itemDaysText", 3));
		});
		string key = "fx_.bak." + Guid.NewGuid().ToString("N").Substring(0, 6), url = "sea" + key.Substring(8);
		Admin("mall", ("i18n_index", key), ("name", "Sea"), ("type", "fx_.bak"), ("url", url), ("game_ver", "1"),
			("price_array", "[{\"time\":\"30\",\"price\":\"5\"},{\"time\":\"90\",\"price\":\"12\"},{\"time\":\"180\",\"price\":\"20\"}]"));
		Admin("machines", ("mac", "CalsaTroH2_929")); // the machine whose status gives the mall the server's time
		var (id, card) = NewMember("Buyer");
		LoginCard(card);
		Game.LoadLevel(SceneMenu.Mall); // NewMenu2D.OnToMall, for a logged-in member
		Until(() => Application.loadedLevelName == "Mall");
		var mall = MallSystem.instance;
		var tile = Tile(mall, key, "Mall");
		Until(() => Field<UnityEngine.UI.Text>(mall, "VcoinText").text == "0");
		var description = Field<Mall_ItemDescription>(mall, "itemDescription");

		tile.OnShowDescription();
		Until(() => Field<string>(description, "m_key") == key);
		description.OnBuy();
		Until(() => PopupSystem.YESNOMESSAGETEXT.text == I2.Loc.ScriptLocalization.Get("Mall_VPointInsufficient"));

		Admin("credit", ("member_id", id), ("vpoint", "7"));
		description.OnBuy();
		// the purchase is done when the list is read again and its hint shows (the V points may come first)
		Until(() => Field<UnityEngine.UI.Text>(mall, "VcoinText").text == "2" && PopupSystem.HINTMESSAGE.text == I2.Loc.ScriptLocalization.Get("Mall_PurchaseSuccess"));

		mall.OnSelectFirstClass("PlayerSetting"); // the member's own backgrounds
		Tile(mall, key, "PlayerSetting").OnShowDescription();
		Until(() => Field<GameObject>(description, "playerSettingitemsObj").activeSelf);
		description.OnSetUseGame("OI");
		Until(() => !PopupSystem.isLoading());

		// Back in the menu the members are read again (the card login at the next game): the background is theirs.
		mall.OnBackToMenu();
		PlayerInfoPool.ClearAll();
		LoginCard(card);
		var player = new PlayerObject(10, PlayerType.Player, "Buyer");
		player.SetPlayerCustom(PlayerInfoPool.playerCustomstr[0]);
		Assert.Equal(url, player.customBG.Game01);
		Assert.Empty(Engine.Exceptions);
	}

	// Boots with the league scene's objects and the card login's effect. The machine's leagues that earlier runs left
	// on the server move to another machine (as a kept result may name it): the list is fetched one league at a time,
	// so they would hold up this one.
	static void BootLeague(Action<string> scene = null)
	{
		Boot(name =>
		{
			if (name == "CalsaTroLeague")
			{
				Add<TossCoinMovie>("/TossCoinMovie");
				Add<LeagueSystem>("/LeagueSystem");
				At("/LeagueSystem/mainScreen/rank_1V1/UpperLimit/UpperLimitText", "/LeagueSystem/mainScreen/rank_1V1/LowerLimit/LowerLimitText");
			}
			scene?.Invoke(name);
		});
		Engine.Build(() => Engine.AddPrefab("Prefabs/LoginEffect", new GameObject("LoginEffect")));
		foreach (JsonNode l in JsonNode.Parse(Http.GetStringAsync("http://" + Server + "/_admin/data").Result)["leagues"]?.AsArray() ?? new JsonArray())
			if (l["mac"]?.ToString() == Game.GetMachine() && l["name"]?.ToString() == "Cup")
				ServerTests.LeagueToAnotherMachine(l["id"].ToString());
	}

	// A team member as the league's data names one: name, card and a rating of 5.
	static string LeagueMember(string name, string card) => "{\"name\":\"" + name + "\",\"account\":\"" + card + "\",\"cardnumber\":\"" + card + "\",\"rating\":\"{\\\"average\\\":\\\"5\\\"}\"}";

	// A league: its match list and team ranking load from the server (LeagueDataCtrl); chosen in the menu's
	// list it opens in the league scene, where both players log in by card and the coin toss starts the first
	// leg (the list's first game). The leg ends with a win for the home player: the results screen keeps it in
	// the league (saved on the machine), and the next leg's game is the list's second.
	[Fact]
	public void LeagueLegsFollowTheServersList()
	{
		BootLeague(name => { if (name == "GameOver") GamesTests.GameOverScene(); });
		var (home, away) = (NewMember("Ann"), NewMember("Bob"));
		foreach (var m in new[] { home, away }) Admin("credit", ("member_id", m.id), ("pay.gft", "20")); // the legs are paid from this
		string id = "L" + Guid.NewGuid().ToString("N").Substring(0, 8), team = "Home " + id;
		string leg(int order, int game) => "{\"order\":" + order + ",\"game\":" + game + ",\"setting\":{\"g01_in\":\"open\",\"g01_out\":\"open\"},\"rating_1\":[],\"rating_2\":[]}";
		Admin("leagues", ("id", id), ("mac", Game.GetMachine()), ("season", "S" + id), ("name", "Cup"),
			("team1", "{\"name\":\"" + team + "\",\"logo\":\"\",\"member\":[" + LeagueMember("Ann", home.card) + "]}"),
			("team2", "{\"name\":\"Away " + id + "\",\"logo\":\"\",\"member\":[" + LeagueMember("Bob", away.card) + "]}"),
			("match_detail", "[{\"order\":1,\"player_count\":1,\"rating_limit_max\":\"28\",\"rating_limit_min\":\"1\",\"team1\":["
				+ LeagueMember("Ann", home.card) + "],\"team2\":[" + LeagueMember("Bob", away.card) + "],\"legs\":[" + leg(1, 201) + "," + leg(2, 301) + "," + leg(3, 201) + "]}]"));

		Until(() => LeagueDataCtrl.S_GetLeagueIDArray()?.Contains(id) == true);
		Until(() => LeagueDataCtrl.RankData?.list.Any(l => l.season == "S" + id && l.rankings.Any(r => r.team == team)) == true);

		var list = new GameObject("LeagueList");
		list.SetActive(false);
		var page = list.AddComponent<NewMenu2D_LeagueList>();
		page.SetLeagueListShow(LeagueDataCtrl.S_GetLeagueNameArray(), LeagueDataCtrl.S_GetLeagueIDArray());
		page.currentItem = Array.IndexOf(LeagueDataCtrl.S_GetLeagueIDArray(), id);
		page.Next();
		Until(() => Application.loadedLevelName == "CalsaTroLeague");
		foreach (string card in new[] { home.card, away.card })
		{
			PublicStuShow.Card = card;
			Until(() => PlayerInfoPool.playerAmount == (card == home.card ? 1 : 2));
		}
		Message.Recv = Message.OK;   // to the coin toss
		Engine.Step(120);
		Message.Recv = Message.OK;   // the first leg
		Until(() => Loading.SceneIndex == SceneMenu.OI);
		Assert.Equal((GameType)201, Game.Type);

		Game.PlayerWinnerId = LeagueSystem.s_isplayerchange ? 1 : 0; // OISystem ends the leg: Ann wins
		Game.LoadLevel(SceneMenu.GameOver);
		Until(() => Application.loadedLevelName == "GameOver");
		Engine.Step(120);
		Message.Recv = Message.OK;
		Until(() => Application.loadedLevelName == "CalsaTroLeague");
		Engine.Step(5);
		var kept = LeagueSystem.FormLeageData(PlayerPrefs.GetString("LeagueIngDt" + id));
		Assert.Equal(1, kept.match_detail[0].legs[0].win);
		Assert.Equal(1, kept.match_detail[0].score1);
		Message.Recv = Message.OK;   // the second leg
		Until(() => Loading.SceneIndex == SceneMenu.Cricket);
		Assert.Equal((GameType)301, Game.Type);
		Assert.Empty(Engine.Exceptions);
	}

	// In a league whose match names no players yet, a member of neither team who swipes a card is told so, and the
	// home player's card then logs in.
	[Fact]
	public void LeagueTellsAMemberOfNeitherTeam()
	{
		BootLeague();
		var (home, away, other) = (NewMember("Ann"), NewMember("Bob"), NewMember("Cid"));
		string id = "L" + Guid.NewGuid().ToString("N").Substring(0, 8);
		Admin("leagues", ("id", id), ("mac", Game.GetMachine()), ("season", "S" + id), ("name", "Cup"),
			("team1", "{\"name\":\"Home " + id + "\",\"logo\":\"\",\"member\":[" + LeagueMember("Ann", home.card) + "]}"),
			("team2", "{\"name\":\"Away " + id + "\",\"logo\":\"\",\"member\":[" + LeagueMember("Bob", away.card) + "]}"),
			("match_detail", "[{\"order\":1,\"player_count\":1,\"rating_limit_max\":\"28\",\"rating_limit_min\":\"1\",\"team1\":[{\"name\":\"\"}],\"team2\":[{\"name\":\"\"}],\"legs\":[{\"order\":1,\"game\":201,\"setting\":{\"g01_in\":\"open\",\"g01_out\":\"open\"},\"rating_1\":[],\"rating_2\":[]}]}]"));
		Until(() => LeagueDataCtrl.S_GetLeagueIDArray()?.Contains(id) == true);

		var list = new GameObject("LeagueList");
		list.SetActive(false);
		var page = list.AddComponent<NewMenu2D_LeagueList>();
		page.SetLeagueListShow(LeagueDataCtrl.S_GetLeagueNameArray(), LeagueDataCtrl.S_GetLeagueIDArray());
		page.currentItem = Array.IndexOf(LeagueDataCtrl.S_GetLeagueIDArray(), id);
		page.Next();
		Until(() => Application.loadedLevelName == "CalsaTroLeague");
		PublicStuShow.Card = other.card;
		Until(() => PopupSystem.HINTMESSAGE.text == I2.Loc.ScriptLocalization.Get("League_NotBelongTeam"));
		PublicStuShow.Card = home.card;
		Until(() => PlayerInfoPool.playerAmount == 1);
		Assert.Empty(Engine.Exceptions);
	}
}
