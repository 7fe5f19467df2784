// Stands in for the game's servers (member, record, ranking, price, machine, announcement and ads hosts) on 127.0.0.1.
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

/// <summary>
/// One HTTP loop on 127.0.0.1 (port DARTS_SERVER_PORT, default 5080) answering every path that the game calls,
/// from data kept in one JSON file (DARTS_SERVER_DATA, default ./gameserver-data.json). Paths are matched by
/// their end, so the same answer serves a path under any prefix that the code puts before it.
/// Paths under /_admin/ are the stand-in's own: only tests call them, to add members, machines and the like.
/// </summary>
public static partial class Server
{
	public static readonly object Lock = new object();
	static string dataPath;
	static JsonObject data;

	static void Main()
	{
		dataPath = Environment.GetEnvironmentVariable("DARTS_SERVER_DATA") ?? "gameserver-data.json";
		data = File.Exists(dataPath) && new FileInfo(dataPath).Length > 0
			? JsonNode.Parse(File.ReadAllText(dataPath)).AsObject() : new JsonObject();
		// The app's latest version is kept from the first start: the game's own, which /_admin/app_versions can follow with a newer one.
		if (!Items("app_versions").Any()) List("app_versions").Add(new JsonObject { ["ver"] = "01.61.11", ["date"] = Now });
		string port = Environment.GetEnvironmentVariable("DARTS_SERVER_PORT") ?? "5080";
		Lobby.Start(int.Parse(Environment.GetEnvironmentVariable("DARTS_ONLINE_PORT") ?? "8008"));
		foreach (int relay in new[] { 9050, 9051 }) Task.Run(() => Relay(relay));
		var http = new HttpListener();
		http.Prefixes.Add("http://127.0.0.1:" + port + "/");
		http.Start();
		Console.WriteLine("GameServer: http://127.0.0.1:" + port + "/  data " + Path.GetFullPath(dataPath));
		while (true)
		{
			var ctx = http.GetContext();
			Task.Run(() => Serve(ctx));
		}
	}

	// ---------------------------------------------------------------- the request

	public class Req
	{
		public string Method, Path, Host, Ip, Token;
		public Dictionary<string, string> F = new Dictionary<string, string>();
		public string this[string key] => F.TryGetValue(key, out var v) ? v : "";
	}

	record Reply(int Code, string Type, byte[] Body);

	static Reply Json(JsonNode n, int code = 200) => new Reply(code, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(n?.ToJsonString() ?? ""));
	static Reply Text(string s, int code = 200) => new Reply(code, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(s));
	static Reply Error(int code, string error) => Json(new JsonObject { ["error"] = error }, code);

	static void Serve(HttpListenerContext ctx)
	{
		Reply r;
		var q = new Req { Method = ctx.Request.HttpMethod, Host = ctx.Request.UserHostName, Ip = ctx.Request.RemoteEndPoint?.Address.ToString() };
		try
		{
			string raw = ctx.Request.RawUrl ?? "/";
			int qi = raw.IndexOf('?');
			q.Path = WebUtility.UrlDecode(qi < 0 ? raw : raw.Substring(0, qi));
			if (qi >= 0) ParseForm(raw.Substring(qi + 1), q.F);
			byte[] body;
			using (var ms = new MemoryStream()) { ctx.Request.InputStream.CopyTo(ms); body = ms.ToArray(); }
			string ct = ctx.Request.ContentType ?? "";
			if (ct.StartsWith("multipart/form-data")) ParseMultipart(body, ct.Substring(ct.IndexOf("boundary=") + 9).Trim('"'), q.F);
			else if (body.Length > 0 && ct.StartsWith("application/json")) foreach (var kv in JsonNode.Parse(body).AsObject()) q.F[kv.Key] = kv.Value is JsonValue ? kv.Value.ToString() : kv.Value?.ToJsonString();
			else if (body.Length > 0) ParseForm(Encoding.UTF8.GetString(body), q.F);
			q.Token = ctx.Request.Headers["WWW-Authenticate"] ?? ctx.Request.Headers["Authorization"] ?? ctx.Request.Headers["token"] ?? q["token"];
			lock (Lock)
			{
				r = Route(q) ?? Error(404, "no such path");
			}
		}
		catch (Exception e)
		{
			r = Error(400, e.Message);
		}
		Console.WriteLine(q.Method + " " + q.Path + " -> " + r.Code);
		try
		{
			ctx.Response.StatusCode = r.Code;
			ctx.Response.ContentType = r.Type;
			ctx.Response.ContentLength64 = r.Body.Length;
			ctx.Response.OutputStream.Write(r.Body, 0, r.Body.Length);
			ctx.Response.Close();
		}
		catch (Exception) { }
	}

	static void ParseForm(string s, Dictionary<string, string> f)
	{
		foreach (var kv in s.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int i = kv.IndexOf('=');
			f[WebUtility.UrlDecode(i < 0 ? kv : kv.Substring(0, i))] = i < 0 ? "" : WebUtility.UrlDecode(kv.Substring(i + 1));
		}
	}

	/// <summary>Text fields keep their text; a file field keeps its content in base64.</summary>
	static void ParseMultipart(byte[] body, string boundary, Dictionary<string, string> f)
	{
		string all = Encoding.Latin1.GetString(body);
		foreach (var part in all.Split("--" + boundary))
		{
			int h = part.IndexOf("\r\n\r\n");
			if (h < 0) continue;
			string head = part.Substring(0, h), value = part.Substring(h + 4);
			if (value.EndsWith("\r\n")) value = value.Substring(0, value.Length - 2);
			var name = System.Text.RegularExpressions.Regex.Match(head, "\\bname=\"([^\"]*)\"");
			if (!name.Success) continue;
			f[name.Groups[1].Value] = head.Contains("filename=") ? Convert.ToBase64String(Encoding.Latin1.GetBytes(value))
				: Encoding.UTF8.GetString(Encoding.Latin1.GetBytes(value));
		}
	}

	// ---------------------------------------------------------------- the data

	static JsonArray List(string name) => (data[name] ??= new JsonArray()).AsArray();
	static JsonObject Obj(string name) => (data[name] ??= new JsonObject()).AsObject();
	static IEnumerable<JsonObject> Items(string name) => List(name).OfType<JsonObject>();
	static string S(JsonNode n) => n == null ? "" : n is JsonValue ? n.ToString() : n.ToJsonString();
	static int I(JsonNode n) => int.TryParse(S(n), out int v) ? v : 0;
	static double D(string s) => double.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double v) ? v : 0;
	static string Now => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

	static void Save()
	{
		File.WriteAllText(dataPath + ".tmp", data.ToJsonString(new System.Text.Json.JsonSerializerOptions { WriteIndented = true }));
		File.Move(dataPath + ".tmp", dataPath, true);
	}

	static int NextId(string counter)
	{
		int id = I(Obj("counters")[counter]) + 1;
		Obj("counters")[counter] = id;
		return id;
	}

	/// <summary>A token in the Java form (128 hex digits, the hex of the PHP token's characters) gives the PHP form back.</summary>
	static string PhpToken(string token)
	{
		token = (token ?? "").Trim();
		if (token.Length == 128 && token.All(Uri.IsHexDigit))
			return Encoding.ASCII.GetString(Convert.FromHexString(token));
		return token;
	}

	static string JavaToken(string php) => Convert.ToHexString(Encoding.ASCII.GetBytes(php));

	public static JsonObject MemberByToken(string token)
	{
		string php = PhpToken(token);
		return php.Length == 0 ? null : Items("members").FirstOrDefault(m => S(m["token"]) == php);
	}

	static JsonObject MemberByCard(string card) =>
		card.Length == 0 ? null : Items("members").FirstOrDefault(m => m["cards"] is JsonArray a && a.Any(c => S(c) == card));

	static JsonObject MemberById(string id) => Items("members").FirstOrDefault(m => S(m["member_id"]) == id);

	static JsonObject Machine(string mac) => Items("machines").FirstOrDefault(m => S(m["mac"]) == mac && mac.Length > 0);

	/// <summary>The member's session token (PHP form, 64 hex digits), made at the first login.</summary>
	static string Session(JsonObject m)
	{
		if (S(m["token"]).Length == 0)
			m["token"] = Convert.ToHexString(RandomNumberGenerator.GetBytes(32)).ToLowerInvariant();
		return S(m["token"]);
	}

	static int Balance(JsonObject m, string kind) => I(m["balance"]?[kind]);

	/// <summary>Average rating of the member's kept records whose game code passes the test, "0.00" with none.</summary>
	public static string Rating(string memberId, Func<int, bool> game)
	{
		var r = Items("records").Where(x => S(x["member_id"]) == memberId && game(I(x["game_type"]))).Select(x => D(S(x["rating"]))).ToList();
		return (r.Count == 0 ? 0 : r.Average()).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>The member as the login and member answers give it; ranks come from the kept records.</summary>
	static JsonObject View(JsonObject m, Req q)
	{
		string id = S(m["member_id"]);
		return new JsonObject
		{
			["member_id"] = id,
			["account"] = S(m["account"]),
			["nickname"] = S(m["nickname"]),
			["nation"] = S(m["nation"]),
			["address"] = S(m["address"]),
			["phone"] = S(m["phone"]),
			["email"] = S(m["email"]),
			["logo"] = "http://" + q.Host + "/logo/" + id + ".png",
			["is_locked"] = m["is_locked"]?.ToString() == "true" ? "true" : "false",
			["rank"] = new JsonObject
			{
				["2"] = Rating(id, g => g >= 201 && g <= 217),
				["3"] = Rating(id, g => g >= 301 && g <= 310),
				["average"] = Rating(id, g => true),
			},
			["consume_rank"] = Items("records").Count(x => S(x["member_id"]) == id).ToString(),
			["balance"] = new JsonObject { ["pay.gft"] = Balance(m, "pay.gft").ToString(), ["pay.vch"] = Balance(m, "pay.vch").ToString() },
			["vpoint"] = I(m["vpoint"]).ToString(),
			["fx"] = m["fx"]?.DeepClone() ?? new JsonObject(),
		};
	}

	/// <summary>The answer of /login.php: the tokens, isValid (as the login page reads it) and the member under the key that the kind of login reads.</summary>
	static JsonObject LoginAnswer(JsonObject m, string key, Req q)
	{
		string token = Session(m);
		return new JsonObject { ["token"] = token, ["game_token"] = token, ["isValid"] = m["is_locked"]?.ToString() == "true" ? "false" : "true", ["card_type"] = "crd.mem", [key] = View(m, q) };
	}

	/// <summary>Price of a game as [gift, voucher, coin]; 211-217 take the prices of 201-207 and a game with no row costs 2 each, as PriceForm reads them.</summary>
	static int[] Price(int game)
	{
		if (game > 210 && game < 218) game -= 10;
		var p = Items("prices").LastOrDefault(x => I(x["game"]) == game);
		return p == null ? new[] { 2, 2, 2 } : new[] { I(p["gift"]), I(p["voucher"]), I(p["coin"]) };
	}

	// ---------------------------------------------------------------- the paths

	static Reply Route(Req q)
	{
		string p = q.Path.TrimEnd('/');
		if (p.StartsWith("/_admin/")) return Admin(p.Substring(8), q);
		if (p.Length == 0) return q.F.ContainsKey("id") ? Voice(q) : Text("GameServer stand-in " + Now); // voice messages; else connectivity probes
		if (p.StartsWith("/logo/") || p.Contains("/download/portrait/")) // a member's kept photo, else a blank one
			return new Reply(200, "image/png", MemberById(Path.GetFileNameWithoutExtension(p))?["photo"] is JsonNode photo ? Convert.FromBase64String(S(photo)) : Png);
		if (p.Contains("/download/team/")) return new Reply(200, "image/png", Png);
		if (p.Contains("/ads/")) return AdFile(p.Substring(p.IndexOf("/ads/") + 5));
		string end = p.Substring(p.LastIndexOf('/') + 1);
		string end2 = p.Substring(p.LastIndexOf('/', Math.Max(0, p.LastIndexOf('/') - 1)) + 1);
		return (end2, end) switch
		{
			("member/login", _) => BigLogin(q),
			("member/accessibility", _) => Text(Items("members").Any(x => S(x[q["field"]]) == q["value"]) ? "false" : "true"),
			("member/photo", _) => MemberPhoto(q),
			(_, "member") when q.Method == "GET" => BigMember(q),
			(_, "member") when q.Method == "PUT" => PutMember(q),
			(_, "is_gamekey") => GameKey(q),
			(_, "consume") => BigConsume(q),
			(_, "coin") or (_, "machineCheckCoin.php") => Coin(q),
			(_, "bundle") => Bundle(q),
			(_, "version") => Version(q),
			(_, "mileria.android.ver") => AppVersion(),
			(_, "echo.php") => Json(new JsonObject { ["cip"] = q.Ip, ["time"] = Now }),
			(_, "login.php") => Login(q),
			(_, "memberToken.php") => MemberToken(q),
			(_, "card") => Cards(q),
			(_, "gameRecordGetRanking2.php") => MemberRank(q),
			(_, "gameCalsatroRecord.php") => Record(q),
			(_, "vpointAdd.php") => VPointAdd(q),
			(_, "vpointGet.php") => VPointGet(q),
			(_, "gameRoundGet.php") => Json(new JsonObject { ["round"] = Machine(q["machine_mac"])?["rounds"]?.DeepClone() ?? new JsonObject() }),
			(_, "gamePriceGet.php") => Prices(),
			(_, "machineStatus.php") => MachineStatus(q),
			(_, "consume.php") => CoinPay(q),
			(_, "fxGetUsed.php") => FxUsed(q),
			(_, "memberGet.php") => MemberGet(q),
			(_, "rankingsList.php") => Rankings(q),
			(_, "announcement.php") => Announcements(q),
			(_, "announcementRead.php") => AnnouncementRead(q),
			(_, "advertising.php") => Ads(q),
			(_, "feedback.php") => Feedback(q),
			(_, "versionVPoint.php") => VersionVPoint(q),
			(_, "businessLogin.php") => BusinessLogin(q),
			(_, "businessRegistered.php") => BusinessRegistered(q),
			_ => More(end, q),
		};
	}

	// BIG_BOARD_SERVER_IP /member/login: a card, or an account and password. An unknown one is 401, the card error.
	static Reply BigLogin(Req q)
	{
		var m = q["card_no"].Length > 0 ? MemberByCard(q["card_no"])
			: Items("members").FirstOrDefault(x => S(x["account"]) == q["account"] && q["account"].Length > 0 && S(x["password"]) == q["password"]);
		if (m == null) return Json(new JsonObject { ["isValid"] = "false" }, 401);
		string token = Session(m);
		Save();
		return Json(new JsonObject { ["token"] = JavaToken(token), ["isValid"] = m["is_locked"]?.ToString() == "true" ? "false" : "true", ["member_id"] = S(m["member_id"]) });
	}

	// BIG /member?mac=&card= with the token in the header: the member's data.
	static Reply BigMember(Req q)
	{
		var m = MemberByToken(q.Token);
		return m == null ? Error(401, "invalid token") : Json(View(m, q));
	}

	// MemberPlatformWS PUT /member (nickname, address, phone, nation) with the token in the header: the member's data changes; 204.
	static Reply PutMember(Req q)
	{
		var m = MemberByToken(q.Token);
		if (m == null) return Error(401, "invalid token");
		foreach (var k in new[] { "nickname", "address", "phone", "nation" }.Where(q.F.ContainsKey)) m[k] = q[k];
		Save();
		return new Reply(204, "text/plain", new byte[0]);
	}

	// BIG /member/photo (photo, id) with the token in the header: the member's photo is kept; {filepath} is where it is served.
	static Reply MemberPhoto(Req q)
	{
		var m = MemberByToken(q.Token);
		if (m == null) return Error(401, "invalid token");
		m["photo"] = q["photo"];
		Save();
		return Json(new JsonObject { ["filepath"] = "http://" + q.Host + "/logo/" + S(m["member_id"]) + ".png" });
	}

	// BIG /is_gamekey?mac=&card=: result 1 when the card is a game key of that machine.
	static Reply GameKey(Req q)
	{
		bool key = Machine(q["mac"])?["gamekeys"] is JsonArray a && a.Any(c => S(c) == q["card"]);
		return Json(new JsonObject { ["result"] = key ? "1" : "0" });
	}

	// BIG /consume (game, members = the members' tokens, mac): each member pays the game's card price from the
	// gift balance, else the voucher balance. If any one cannot pay, nobody pays and the answer is 402.
	static Reply BigConsume(Req q)
	{
		int[] price = Price(I(q["game"]));
		var paying = new List<(JsonObject m, string kind)>();
		foreach (var t in q["members"].Split(',', StringSplitOptions.RemoveEmptyEntries))
		{
			var m = MemberByToken(t);
			if (m == null) return Error(401, "invalid token");
			string kind = Balance(m, "pay.gft") >= price[0] ? "pay.gft" : Balance(m, "pay.vch") >= price[1] ? "pay.vch" : null;
			if (kind == null) return Error(402, "balance not enough");
			paying.Add((m, kind));
		}
		if (paying.Count == 0) return Error(400, "no members");
		var done = new JsonArray();
		foreach (var (m, kind) in paying)
		{
			m["balance"] ??= new JsonObject();
			m["balance"][kind] = Balance(m, kind) - (kind == "pay.gft" ? price[0] : price[1]);
			List("consumes").Add(new JsonObject { ["member_id"] = S(m["member_id"]), ["game"] = I(q["game"]), ["pay"] = kind, ["mac"] = q["mac"], ["time"] = Now });
			done.Add(new JsonObject { ["member_id"] = S(m["member_id"]), ["balance"] = View(m, q)["balance"].DeepClone() });
		}
		Save();
		return Json(new JsonObject { ["result"] = "1", ["members"] = done });
	}

	// BIG /coin and /machineCheckCoin.php (mac, insert, consume): the machine's coin totals; each only grows.
	static Reply Coin(Req q)
	{
		var totals = Obj("coins");
		var t = (totals[q["mac"]] ??= new JsonObject()).AsObject();
		foreach (var k in new[] { "insert", "consume" })
			t[k] = Math.Max(long.TryParse(S(t[k]), out long a) ? a : 0, long.TryParse(q[k], out long b) ? b : 0);
		Save();
		return Json(new JsonObject { ["mac"] = q["mac"], ["insert"] = S(t["insert"]), ["consume"] = S(t["consume"]) });
	}

	// BIG /bundle: a new group id for a match, as plain text.
	static Reply Bundle(Req q)
	{
		if (MemberByToken(q.Token) == null) return Error(401, "invalid token");
		int id = NextId("group");
		Save();
		return Text(id.ToString());
	}

	// BIG /version?machine_type=&version_type=: the version kept for that machine type, as plain text.
	static Reply Version(Req q)
	{
		var v = Items("versions").LastOrDefault(x => S(x["machine_type"]) == q["machine_type"] && (S(x["version_type"]) == "" || S(x["version_type"]) == q["version_type"]));
		return v == null ? Text("", 404) : Text(S(v["version"]));
	}

	// The app's latest-version file: ver, date, url and the notes of the last kept app version.
	static Reply AppVersion()
	{
		var v = Items("app_versions").LastOrDefault();
		return v == null ? Text("", 404) : Json(v.DeepClone());
	}

	// /login.php: member_login (account, password), card_login (card_no, machine_mac) or a game token that a member
	// bound from the member app (game_token, machine_mac).
	static Reply Login(Req q)
	{
		if (q.F.ContainsKey("game_token"))
		{
			var bound = Items("game_tokens").LastOrDefault(x => S(x["game_token"]) == q["game_token"]);
			var bm = bound == null ? null : MemberById(S(bound["member_id"]));
			if (bm == null) return Text("{}");
			List("game_tokens").Remove(bound);
			Save();
			return Json(LoginAnswer(bm, "card_login", q));
		}
		if (q.F.ContainsKey("card_no"))
		{
			var cm = MemberByCard(q["card_no"]);
			if (cm == null) return Json(new JsonObject { ["error_msg"] = "card not found" });
			Save();
			return Json(LoginAnswer(cm, "card_login", q));
		}
		var m = Items("members").FirstOrDefault(x => S(x["account"]) == q["account"] && q["account"].Length > 0);
		if (m == null || S(m["password"]) != q["password"]) return Json(new JsonObject { ["error_msg"] = "login_fail" });
		if (S(m["email_state"]).Length > 0) return Json(new JsonObject { ["error_msg"] = S(m["email_state"]) });
		Save();
		return Json(LoginAnswer(m, "member_login", q));
	}

	// /memberToken.php: with a game_token the member of the token binds it (the member app's scan of the QR code);
	// without, the member's PHP token is given back.
	static Reply MemberToken(Req q)
	{
		var m = MemberByToken(q.Token);
		if (m == null) return Error(401, "invalid token");
		if (q["game_token"].Length > 0)
		{
			List("game_tokens").Add(new JsonObject { ["game_token"] = q["game_token"], ["member_id"] = S(m["member_id"]) });
			Save();
			return Json(new JsonObject { ["result"] = "1" });
		}
		return Json(new JsonObject { ["token"] = Session(m), ["member_id"] = S(m["member_id"]) });
	}

	// PHP_API's member cards (/MemberPlatformWS/card, token in the header): [{no}] of the member's cards.
	static Reply Cards(Req q)
	{
		var m = MemberByToken(q.Token);
		if (m == null) return Error(401, "invalid token");
		return Json(new JsonArray((m["cards"] as JsonArray ?? new JsonArray()).Select(c => (JsonNode)new JsonObject { ["no"] = S(c) }).ToArray()));
	}

	// /gameRecordGetRanking2.php (token, game): the member's place in that game's ranking.
	static Reply MemberRank(Req q)
	{
		var m = MemberByToken(q.Token);
		if (m == null) return Error(401, "invalid token");
		var list = Ranking(I(q["game"]));
		int place = list.FindIndex(x => x.id == S(m["member_id"]));
		return Json(new JsonObject { ["self"] = new JsonObject { ["rank"] = place < 0 ? "-" : (place + 1).ToString(), ["rating"] = place < 0 ? "" : list[place].best.ToString("0.00") }, ["count"] = list.Count });
	}

	// /gameCalsatroRecord.php (game_type, group_by, records = JSON array, league_*, winner): keeps each record of a kept
	// member (a guest seat's, member id "9", is no member's).
	static Reply Record(Req q)
	{
		var records = JsonNode.Parse(q["records"]) as JsonArray ?? new JsonArray();
		int kept = 0;
		foreach (var r in records.OfType<JsonObject>())
		{
			if (MemberById(S(r["member_id"])) == null) continue;
			var x = (JsonObject)r.DeepClone();
			x["game_type"] = I(q["game_type"]);
			x["group_by"] = q["group_by"];
			x["league_id"] = q["league_id"];
			x["winner"] = q["winner"];
			x["time"] = Now;
			List("records").Add(x);
			kept++;
		}
		Save();
		return Json(new JsonObject { ["result"] = kept > 0 ? "1" : "0", ["count"] = kept });
	}

	// /vpointAdd.php (token, action=game, mac, gameType): the game is noted; V points are a balance, which only the
	// stand-in's own credit path changes. /vpointGet.php (token): the member's V points.
	static Reply VPointAdd(Req q)
	{
		var m = MemberByToken(q.Token);
		if (m == null) return Error(401, "invalid token");
		List("vpoint_games").Add(new JsonObject { ["member_id"] = S(m["member_id"]), ["mac"] = q["mac"], ["game"] = q["gameType"], ["time"] = Now });
		Save();
		return VPointGet(q);
	}

	static Reply VPointGet(Req q)
	{
		var m = MemberByToken(q.Token);
		return m == null ? Error(401, "invalid token") : Json(new JsonObject { ["vpoint"] = I(m["vpoint"]).ToString(), ["member_id"] = S(m["member_id"]) });
	}

	// /gamePriceGet.php: [{game, cost: {pay.gft, pay.vch, pay.coi}}] of the kept prices, all as strings.
	static Reply Prices()
	{
		var a = new JsonArray();
		foreach (var p in Items("prices"))
			a.Add(new JsonObject { ["game"] = S(p["game"]), ["cost"] = new JsonObject { ["pay.gft"] = I(p["gift"]).ToString(), ["pay.vch"] = I(p["voucher"]).ToString(), ["pay.coi"] = I(p["coin"]).ToString() } });
		return Json(a);
	}

	// /machineStatus.php: the licence answer. It always refuses: a machine not kept is an invalid mac, a kept one is
	// locked with its lock date passed. No field, key or date of the data changes that.
	static Reply MachineStatus(Req q)
	{
		var m = q.F.ContainsKey("machine_name")
			? Items("machines").FirstOrDefault(x => S(x["name"]) == q["machine_name"] && S(x["password"]) == q["dealer_psw"])
			: Machine(q["mac"]);
		if (m == null) return Json(new JsonObject { ["error"] = q.F.ContainsKey("machine_name") ? "invalid account" : "invalid mac" });
		return Json(new JsonObject
		{
			["mac"] = S(m["mac"]),
			["company_name"] = S(m["company_name"]),
			["is_locked"] = "true",
			["server_time"] = Now,
			["lock_after"] = Now,
		});
	}

	// /consume.php (data = [{game, coin, member_id}]): the games that members paid with the machine's coins.
	static Reply CoinPay(Req q)
	{
		var rows = JsonNode.Parse(q["data"]) as JsonArray ?? new JsonArray();
		foreach (var r in rows.OfType<JsonObject>())
			List("consumes").Add(new JsonObject { ["member_id"] = S(r["member_id"]), ["game"] = I(r["game"]), ["pay"] = "pay.coi", ["coin"] = I(r["coin"]), ["time"] = Now });
		Save();
		return Json(new JsonObject { ["result"] = "1", ["count"] = rows.Count });
	}

	// /fxGetUsed.php (token, or card_no and machine_mac): the effects and backgrounds the member uses.
	static Reply FxUsed(Req q)
	{
		var m = q["card_no"].Length > 0 ? MemberByCard(q["card_no"]) : MemberByToken(q.Token);
		return m == null ? Error(401, "invalid member") : Json(m["fx"]?.DeepClone() ?? new JsonObject());
	}

	// memberGet.php?id=: an opponent's rank, consume rank and effects.
	static Reply MemberGet(Req q)
	{
		var m = MemberById(q["id"]);
		if (m == null) return Error(404, "no member");
		var v = View(m, q);
		return Json(new JsonObject { ["member_id"] = v["member_id"].DeepClone(), ["nickname"] = v["nickname"].DeepClone(), ["rank"] = v["rank"].DeepClone(), ["consume_rank"] = v["consume_rank"].DeepClone(), ["fx"] = v["fx"].DeepClone() });
	}

	/// <summary>Members ranked by their best rating in a game, then by their best score.</summary>
	static List<(string id, double best, int score, string mac)> Ranking(int game) =>
		Items("records").Where(x => I(x["game_type"]) == game)
			.GroupBy(x => S(x["member_id"]))
			.Select(g => { var b = g.OrderByDescending(x => D(S(x["rating"]))).ThenByDescending(x => I(x["score"])).First(); return (g.Key, D(S(b["rating"])), I(b["score"]), S(b["machine_mac"])); })
			.OrderByDescending(x => x.Item2).ThenByDescending(x => x.Item3).ToList();

	// RANKINGS_LIST_IP?game=: the game's top 100 [{rank, nickname, nation, score, dealer, time}].
	static Reply Rankings(Req q)
	{
		var a = new JsonArray();
		foreach (var (r, i) in Ranking(I(q["game"])).Take(100).Select((r, i) => (r, i)))
		{
			var m = MemberById(r.id);
			a.Add(new JsonObject
			{
				["rank"] = (i + 1).ToString(),
				["nickname"] = S(m?["nickname"]),
				["nation"] = S(m?["nation"]),
				["score"] = r.best.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture),
				["dealer"] = S(Machine(r.mac)?["company_name"]),
				["time"] = Now,
			});
		}
		return Json(a);
	}

	// Announcement_IP?lang=&source=&token=: {data: [{message_id, title, content, update_time, is_read}]} of the
	// language (an announcement without a language is for all); is_read follows the member of the token.
	static Reply Announcements(Req q)
	{
		var m = q.Token.Length > 0 ? MemberByToken(q.Token) : null;
		if (q.Token.Length > 0 && m == null) return Error(200, "invalid token");
		var a = new JsonArray();
		foreach (var n in Items("announcements").Where(x => S(x["lang"]) == "" || S(x["lang"]) == q["lang"]).Reverse())
		{
			string id = S(n["message_id"]);
			bool read = m != null && Items("reads").Any(x => S(x["message_id"]) == id && S(x["member_id"]) == S(m["member_id"]));
			a.Add(new JsonObject { ["message_id"] = id, ["title"] = S(n["title"]), ["content"] = S(n["content"]), ["update_time"] = S(n["update_time"]), ["is_read"] = read ? "1" : "0" });
		}
		return Json(new JsonObject { ["data"] = a });
	}

	// AnnouncementRead_IP?message_id=&source=&device=&token=: marks it read for the member; {status: "1"}.
	static Reply AnnouncementRead(Req q)
	{
		if (!Items("announcements").Any(x => S(x["message_id"]) == q["message_id"])) return Error(200, "no such message");
		var m = MemberByToken(q.Token);
		List("reads").Add(new JsonObject { ["message_id"] = q["message_id"], ["member_id"] = S(m?["member_id"]), ["device"] = q["device"], ["time"] = Now });
		Save();
		return Json(new JsonObject { ["status"] = "1" });
	}

	// ADVERTISING_IP?mac=: [{url}] of the ads for that machine (an ad without a mac is for all), each under /ads/;
	// a file is served from its kept content, or from its data (base64) when it is an image.
	static Reply Ads(Req q) =>
		Json(new JsonArray(Items("ads").Where(x => S(x["mac"]) == "" || S(x["mac"]) == q["mac"])
			.Select(x => (JsonNode)new JsonObject { ["url"] = "http://" + q.Host + "/ads/" + S(x["file"]) }).ToArray()));

	static Reply AdFile(string file)
	{
		var ad = Items("ads").LastOrDefault(x => S(x["file"]) == file);
		return ad == null ? Text("", 404) : new Reply(200, "application/octet-stream", ad["data"] != null ? Convert.FromBase64String(S(ad["data"])) : Encoding.UTF8.GetBytes(S(ad["content"])));
	}

	// SEND_FEEDBACK_IP (id, type, opinion, photo): keeps the feedback.
	static Reply Feedback(Req q)
	{
		if (q["opinion"].Length == 0) return Error(400, "no opinion");
		List("feedback").Add(new JsonObject { ["id"] = q["id"], ["type"] = q["type"], ["opinion"] = q["opinion"], ["photo_bytes"] = Convert.FromBase64String(q["photo"]).Length, ["time"] = Now });
		Save();
		return Json(new JsonObject { ["result"] = "1", ["count"] = List("feedback").Count });
	}

	// VersionVPoint_IP (token, platform, version): the claim of the new-version reward is noted once per member and
	// version; it credits nothing (only the stand-in's own credit path does). The answer gives the member's V points.
	static Reply VersionVPoint(Req q)
	{
		var m = MemberByToken(q.Token);
		if (m == null) return Error(200, "invalid token");
		var claims = (m["rewards"] ??= new JsonArray()).AsArray();
		if (claims.Any(x => S(x) == q["platform"] + "/" + q["version"])) return Error(200, "already claimed");
		claims.Add(q["platform"] + "/" + q["version"]);
		Save();
		return Json(new JsonObject { ["vpoint"] = I(m["vpoint"]).ToString() });
	}

	// BUSINESSLOGIN_IP (acc, pass, box_mac): the licence answer of the older business login. It always refuses:
	// error 1 for an unknown account, error 2 (the box is bound elsewhere) for a kept one.
	static Reply BusinessLogin(Req q) =>
		Json(new JsonObject { ["error"] = Items("machines").Any(x => S(x["name"]) == q["acc"] && S(x["password"]) == q["pass"] && q["acc"] != "") ? "2" : "1" });

	// BUSSINESSREGISTERED_IP (acc, pass, box_mac, email): the older business registration. It always refuses: error 1
	// for an account that is kept, 2 for a kept email, else 3 (the box cannot be registered here).
	static Reply BusinessRegistered(Req q) =>
		Json(new JsonObject { ["error"] = Items("machines").Any(x => S(x["name"]) == q["acc"]) ? "1" : Items("machines").Any(x => S(x["email"]) == q["email"] && q["email"] != "") ? "2" : "3" });

	// ---------------------------------------------------------------- the stand-in's own paths (tests only)

	// POST /_admin/<list> with a JSON object adds it to that list of the data (members, machines, prices,
	// announcements, ads, versions, app_versions, mall, leagues ...); a member's balance always starts at 0.
	// POST /_admin/credit (member_id or account, pay.gft, pay.vch, vpoint): credits a member's balances.
	// GET /_admin/data: the whole data.
	static Reply Admin(string what, Req q)
	{
		if (what == "data") return Json(data.DeepClone());
		if (q.Method != "POST") return Error(405, "POST only");
		if (what == "credit")
		{
			var m = q["member_id"].Length > 0 ? MemberById(q["member_id"]) : Items("members").FirstOrDefault(x => S(x["account"]) == q["account"]);
			if (m == null) return Error(404, "no member");
			m["balance"] ??= new JsonObject();
			foreach (var k in new[] { "pay.gft", "pay.vch" })
				m["balance"][k] = Balance(m, k) + I(JsonValue.Create(q[k]));
			m["vpoint"] = I(m["vpoint"]) + I(JsonValue.Create(q["vpoint"]));
			Save();
			return Json(View(m, q));
		}
		var o = new JsonObject();
		foreach (var kv in q.F) o[kv.Key] = kv.Value.StartsWith("[") || kv.Value.StartsWith("{") ? JsonNode.Parse(kv.Value) : kv.Value;
		if (what == "members")
		{
			foreach (var k in new[] { "balance", "vpoint", "token", "items", "used" }) o.Remove(k);
			int id = NextId("member");
			o["member_id"] = (id == 9 ? NextId("member") : id).ToString(); // the game uploads a guest seat as member "9"
			if (o["card"] != null) o["cards"] = new JsonArray(S(o["card"]));
		}
		if (what == "announcements") { o["message_id"] = NextId("message").ToString(); o["update_time"] ??= Now; }
		List(what).Add(o);
		Save();
		return Json(o.DeepClone());
	}

	public static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");
}
