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
	static void Until(Func<bool> done)
	{
		for (int i = 0; !done(); i++)
		{
			Assert.True(i < 1000, "timed out");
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
		PlayerInfoPool.ClearAll();
		Engine.Build(Program.BuildInitScene);
		Until(() => Application.loadedLevelName == "NewMenu2D");
	}

	// The object at that path of the scene, made as needed, with the parts that the scripts read from it.
	static GameObject Node(string path)
	{
		Transform t = null;
		foreach (string name in path.Trim('/').Split('/'))
		{
			if (name == "..") { t = t.parent; continue; }
			Transform c = t == null ? GameObject.Find("/" + name)?.transform : t.Find(name);
			if (c == null)
			{
				c = new GameObject(name, typeof(RectTransform), typeof(UnityEngine.UI.Text), typeof(MeshRenderer), typeof(TextMesh), typeof(BoxCollider)).transform;
				c.SetParent(t, false);
			}
			t = c;
		}
		return t.gameObject;
	}

	// A member with a card on the stand-in, logged in on this machine by that card (API.LoginCard, then
	// NewMenu2D_Member.AddMember as the card login does); gives the member's id.
	static string LoginMember(string nick)
	{
		string card = "C" + Guid.NewGuid().ToString("N").Substring(0, 9);
		string id = Admin("members", ("account", card), ("nickname", nick), ("card", card))["member_id"].ToString();
		string reply = null;
		Until(() => (reply = API.LoginCard(card, Game.GetMachine(), 8f)) != null);
		var member = new GameObject("Member");
		IEnumerator add = member.AddComponent<NewMenu2D_Member>().AddMember(reply, card, null);
		while (add.MoveNext()) { }
		UnityEngine.Object.DestroyImmediate(member);
		return id;
	}

	// The other machine: a plain TCP client speaking the lobby's JSON lines, logged in with a member's token.
	class Machine : IDisposable
	{
		readonly TcpClient tcp = new TcpClient();
		readonly StreamWriter writer;
		public readonly BlockingCollection<JsonObject> Got = new BlockingCollection<JsonObject>();
		public string Id;

		public Machine(string nick)
		{
			string card = "C" + Guid.NewGuid().ToString("N").Substring(0, 9);
			Admin("members", ("account", card), ("nickname", nick), ("card", card));
			string token = JsonNode.Parse(Http.GetStringAsync("http://" + Server + "/MemberAPI/login.php?card_login=1&card_no=" + card).Result)["token"].ToString();
			tcp.Connect(Server.Split(':')[0], int.Parse(Environment.GetEnvironmentVariable("DARTS_ONLINE_PORT") ?? "8008"));
			writer = new StreamWriter(tcp.GetStream()) { AutoFlush = true };
			var reader = new StreamReader(tcp.GetStream());
			new Thread(() => { try { string l; while ((l = reader.ReadLine()) != null) Got.Add(JsonNode.Parse(l).AsObject()); } catch (Exception) { } }) { IsBackground = true }.Start();
			Send("{\"type\":\"login\",\"content\":{\"token\":\"" + token + "\",\"version\":\"01.61\",\"data\":{\"isSteelBoard\":\"0\",\"isHomeDarts\":\"1\"}}}");
			Id = Next("login_success")["id"].ToString();
		}

		public void Send(string line) => writer.WriteLine(line);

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

	// This machine (the project's Online and onlineMenuSystem) logs in to the lobby in the OnlineMenu scene; the
	// other machine invites it to 501 and it accepts with the Left key, as the invite popup asks; then OI loads.
	static Machine StartMatch()
	{
		Boot(name =>
		{
			if (name == "OnlineMenu")
			{
				foreach (string p in new[] { "nickName", "rank", "area", "vPoint", "dbrank", "vpoint_bet" }) Node("/playerset/localPlayer/" + p);
				foreach (string p in new[] { "/btn/gameName/GameObject", "/btn/gameName/Txt", "/ui/photo1", "/ui/coin_bg/cardCoin", "/ui/coin_bg/vCoin", "/ui/coin/0", "/ui/coin/1", "/ui/coin/2" }) Node(p);
				Node("/uiControler").AddComponent<uiControl>().CoinContainer = Node("/ui/coin");
			}
			if (name == "OI")
			{
				// OI's chat panel; OISystem hands it the players.
				string ui = "/UI/Talk/OnlineConversationsUI/";
				for (int i = 1; i <= 7; i++) Node(ui + "ConversationsGroup/Conversations_" + i + "/Select");
				for (int i = 1; i <= 7; i++) Node(ui + "ConversationsGroup/Conversations_" + i + "/Text");
				foreach (string p in new[] { "ConversationsGroup/CloseBack/Select", "BG", "Title", "Description", "../ReceiveOnlineConversationsUI/Text", "../Button" }) Node(ui + p);
				var talk = Node("/UI/Talk").AddComponent<OnlineConversationsSystem>();
				talk.OnlineConversationsUI = Node(ui);
				talk.ReceiveOnlineConversationsUI = Node("/UI/Talk/ReceiveOnlineConversationsUI");
				talk.OnlineConversationsBtn = Node("/UI/Talk/Button");
				talk.player = Game.Player;
			}
		});
		LoginMember("Near");
		var other = new Machine("Far");
		Game.Online_Robot = false;
		Game.LoadLevel(SceneMenu.Online);
		Until(() => OnlinePlayer.GetPlayer(other.Id) != null);
		string near = other.Next("add")["player"]["id"].ToString();

		other.Send("{\"type\":\"invite\",\"content\":{\"id\":\"" + near + "\",\"game_type\":\"" + (int)GameType.Game501 + "\"}}");
		Until(() => Online.State == OnlineState.Inviting);
		Message.Recv = Message.KeyLeft;
		Assert.Equal(near, other.Next("game_start")["id"].ToString());
		Until(() => Application.loadedLevelName == "OI");
		Assert.Equal(PlayerType.Online, Game.Player[1].type);
		Assert.Equal("Far", Game.Player[1].name);
		return other;
	}

	// uiControl.Start reads onlineMenuSystem.instance, which initSystem.Update makes later in the same first
	// frame of the OnlineMenu scene (in Unity too): that exception, and no other.
	static void NoOtherExceptions() => Assert.All(Engine.Exceptions, e => Assert.Contains("uiControl.Start", e.StackTrace));

	[Fact]
	public void TwoMachinesPlayAMatchThroughTheLobby()
	{
		using (var other = StartMatch())
		{
			other.Send("{\"type\":\"hit\",\"area\":\"60\"}");
			Until(() => OnlineMessage.Recv == 60);
			Online.Hit("23");
			Assert.Equal("23", other.Next("hit")["area"].ToString());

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

	[Fact]
	public void TalkReachesTheOtherMachinesConversations()
	{
		using (var other = StartMatch())
		{
			var talk = OnlineConversationsSystem.instance;
			talk.SendOnlineConversations(2); // the first press picks the phrase, the second sends it
			talk.SendOnlineConversations(2);
			Assert.Equal("2", other.Next("talk")["number"].ToString());

			// A phrase that comes in this player's turn shows when OISystem marks the turn's end (here each frame).
			other.Send("{\"type\":\"talk\",\"number\":\"4\"}");
			var shown = talk.ReceiveOnlineConversationsUI.transform.Find("Text").GetComponent<UnityEngine.UI.Text>();
			string phrase = I2.Loc.ScriptLocalization.Get("OnlineConversations_NiceToMeetYou");
			Assert.NotEmpty(phrase);
			Until(() => !(talk.showConversations = true) || shown.text == phrase);
			Assert.True(talk.ReceiveOnlineConversationsUI.activeSelf);

			// The other machine leaves: the lobby ends the match and the robot plays on here.
			other.Leave();
			Until(() => Game.Online_Robot);
		}
		NoOtherExceptions();
	}
}
