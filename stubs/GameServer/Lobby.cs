// Stands in for the game's online lobby server: TCP on 127.0.0.1, one JSON object a line (Online.cs is the client).
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;

/// <summary>
/// Machines log in with a member's token and see each other; an invite, its cancel and the response go to the
/// machine named by "id"; an accepted invite starts the match with game_start to both machines, and round_start,
/// round_end, hit, game_over and talk pass between the two machines of the match. Every message that carries a "time"
/// is acknowledged with a "repeat" of that time, which is what lets the client send its next message.
/// </summary>
static class Lobby
{
	class Conn
	{
		public StreamWriter W;
		public string Id = "";
		public JsonObject Player;
		public Conn Partner, Invited;
		public void Send(JsonNode msg)
		{
			lock (this)
			{
				try { W.WriteLine(msg.ToJsonString()); W.Flush(); } catch (Exception) { }
			}
		}
	}

	static readonly List<Conn> conns = new List<Conn>();
	static int lastId;

	public static void Start(int port)
	{
		var listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Console.WriteLine("GameServer: online lobby on tcp 127.0.0.1:" + port);
		new Thread(() =>
		{
			while (true)
			{
				var client = listener.AcceptTcpClient();
				new Thread(() => Run(client)) { IsBackground = true }.Start();
			}
		}) { IsBackground = true }.Start();
	}

	static void Run(TcpClient client)
	{
		var c = new Conn();
		try
		{
			var stream = client.GetStream();
			c.W = new StreamWriter(stream) { NewLine = "\n" };
			var reader = new StreamReader(stream);
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				if (line.Trim().Length == 0) continue;
				Console.WriteLine("TCP " + (c.Id == "" ? "?" : c.Id) + " " + line);
				JsonObject msg;
				try { msg = JsonNode.Parse(line).AsObject(); } catch (Exception) { continue; }
				if (msg["time"] != null) c.Send(new JsonObject { ["type"] = "repeat", ["content"] = new JsonObject { ["time"] = msg["time"].ToString() } });
				bool stay = true;
				lock (conns)
				{
					try { stay = Handle(c, msg, line); } catch (Exception e) { Console.WriteLine("TCP " + c.Id + " " + e.Message); }
				}
				if (!stay) break;
			}
		}
		catch (Exception e)
		{
			Console.WriteLine("TCP " + c.Id + " " + e.Message);
		}
		lock (conns) Leave(c);
		client.Close();
	}

	static Conn Find(JsonNode id) => conns.FirstOrDefault(x => x.Id == (id?.ToString() ?? "") && x.Id != "");

	static void Others(Conn c, JsonNode msg)
	{
		foreach (var o in conns.Where(x => x != c && x.Id != "")) o.Send(msg.DeepClone());
	}

	/// <summary>False when the machine leaves.</summary>
	static bool Handle(Conn c, JsonObject msg, string line)
	{
		string type = msg["type"]?.ToString() ?? "";
		var content = msg["content"] as JsonObject ?? new JsonObject();
		if (type == "login")
		{
			JsonObject m;
			string rank;
			lock (Server.Lock)
			{
				m = Server.MemberByToken(content["token"]?.ToString());
				rank = m == null ? "" : Server.Rating(m["member_id"]?.ToString(), g => true);
			}
			if (m == null) { c.Send(new JsonObject { ["type"] = content["token"] == null ? "login_without_token" : "login_fail" }); return true; }
			if (c.Id == "") conns.Add(c);
			c.Id = (++lastId).ToString();
			c.Player = new JsonObject
			{
				["id"] = c.Id,
				["nickname"] = m["nickname"]?.ToString() ?? "",
				["member_id"] = m["member_id"]?.ToString() ?? "",
				["logo"] = m["photo"] == null ? "" : m["member_id"] + ".png", // the portrait path's name
				["nation"] = m["nation"]?.ToString() ?? "",
				["auto"] = content["auto"]?.ToString() ?? "false",
				["version"] = content["version"]?.ToString() ?? "",
				["league_id"] = content["league_id"]?.ToString() ?? "0",
				["data"] = content["data"]?.DeepClone() ?? new JsonObject(),
				["rank"] = new JsonObject { ["average"] = rank },
				["bhv"] = "",
			};
			c.Send(new JsonObject { ["type"] = "login_success", ["id"] = c.Id });
			c.Send(new JsonObject { ["type"] = "list", ["players"] = new JsonArray(conns.Where(x => x != c && x.Id != "").Select(x => x.Player.DeepClone()).ToArray()) });
			Others(c, new JsonObject { ["type"] = "add", ["player"] = c.Player.DeepClone() });
			return true;
		}
		if (type == "exit") return false;
		if (c.Id == "") { c.Send(new JsonObject { ["type"] = "login_without_token" }); return true; }
		switch (type)
		{
			case "invite":
			case "cancel_invite":
			case "response":
				var to = Find(content["id"]);
				if (to == null || to == c) { c.Send(new JsonObject { ["type"] = "target_not_exist" }); break; }
				var fwd = (JsonObject)content.DeepClone();
				fwd["type"] = type;
				fwd["id"] = c.Id;
				if (type == "invite")
				{
					foreach (var k in new[] { "vpoint_bet", "match_id", "isSteelBoard", "isHomeDarts" }) fwd[k] ??= "0";
					c.Invited = to;
					to.Send(fwd);
				}
				else if (type == "cancel_invite")
				{
					if (c.Invited == to) c.Invited = null;
					to.Send(fwd);
				}
				else if (to.Invited == c && content["response"]?.ToString() == "true")
				{
					to.Invited = null;
					c.Partner = to;
					to.Partner = c;
					c.Player["bhv"] = "fgt";
					to.Player["bhv"] = "fgt";
					fwd["type"] = "game_start";
					to.Send(fwd);
					c.Send(new JsonObject { ["type"] = "game_start", ["id"] = to.Id });
					foreach (var o in conns.Where(x => x != c && x != to && x.Id != ""))
						o.Send(new JsonObject { ["type"] = "game_init", ["players"] = new JsonArray(new JsonObject { ["id"] = to.Id }, new JsonObject { ["id"] = c.Id }) });
				}
				else
				{
					if (to.Invited == c) to.Invited = null;
					fwd["type"] = "refuse";
					to.Send(fwd);
				}
				break;
			case "round_start":
			case "round_end":
			case "hit":
			case "talk":
			case "game_over":
				if (c.Partner == null) break;
				c.Partner.Send(JsonNode.Parse(line));
				if (type == "game_over") EndMatch(c);
				break;
		}
		return true;
	}

	static void EndMatch(Conn c)
	{
		var p = c.Partner;
		c.Partner = null;
		if (c.Player != null) c.Player["bhv"] = "";
		if (p == null) return;
		p.Partner = null;
		p.Player["bhv"] = "";
	}

	/// <summary>A machine that leaves ends its match: the other machine gets game_over, the rest a remove.</summary>
	static void Leave(Conn c)
	{
		if (!conns.Remove(c)) return;
		c.Partner?.Send(new JsonObject { ["type"] = "game_over" });
		EndMatch(c);
		Others(c, new JsonObject { ["type"] = "remove", ["id"] = c.Id });
	}
}
