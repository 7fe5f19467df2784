// Stands in for the game's mall server: the catalogue, buying with V points, and the effects, backgrounds and texts in use.
using System.Text.Json.Nodes;

/// <summary>
/// The catalogue is the data's "mall" list: {i18n_index, name, type, url, game_ver, addtion, price_array: [{time, price}]}.
/// A member keeps "vpoint" (credited only by /_admin/credit), "items" ([{fx, type, expiry_date, target}], what was
/// bought), "used" ([{fx, type, target, addtion}], the effects in use) and "fx" ({bak, dbg, mbg: {gam.01g: {url}}, txt}).
/// </summary>
public static partial class Server
{
	static readonly string[] MallPaths = { "fxPersonal.php", "fxGetAllBak2.php", "fxBuyBackground.php", "fxUseBackground.php", "fxDelBackground.php",
		"fxUsedDel.php", "fxSetCustomText.php", "fxDeleteCustomText.php", "customText.php" };

	static Reply Mall(string end, Req q)
	{
		if (!MallPaths.Contains(end)) return null;
		if (end == "fxPersonal.php" && q.Token == "" && q["member_id"] == "") return Catalogue(q);
		var m = end == "customText.php" ? MemberById(q["memberid"]) : q["member_id"] != "" ? MemberById(q["member_id"]) : MemberByToken(q.Token);
		if (m == null) return Error(200, "token error");
		m["fx"] ??= new JsonObject();
		switch (end)
		{
			case "fxGetAllBak2.php": return Backgrounds(m);
			case "fxBuyBackground.php": return Buy(m, q["img_index"], q["time_val"], true);
			case "fxUseBackground.php": return UseBackground(m, q["img_index"], q["gam_val"].Replace('_', '.'));
			case "fxDelBackground.php":
			case "fxUsedDel.php":
				foreach (var kind in new[] { "bak", "dbg", "mbg" }) (m["fx"][kind] as JsonObject)?.Remove(q["gam_val"].Replace('_', '.'));
				Save();
				return Json(new JsonObject { ["status"] = "1" });
			case "fxSetCustomText.php":
			case "fxDeleteCustomText.php":
				var txt = (m["fx"]["txt"] ??= new JsonObject()).AsObject();
				if (end == "fxSetCustomText.php") txt[q["type"]] = q["text"]; else txt.Remove(q["type"]);
				Save();
				return Json(new JsonObject { ["status"] = "1" });
			case "customText.php":
				var text = new JsonObject();
				foreach (var (key, name) in new[] { ("bul", "bull"), ("dbl", "double_bull"), ("ltn", "low_ton"), ("htn", "high_ton"), ("whs", "white_horse"),
					("htk", "hat_trick"), ("ton", "ton80"), ("bak", "three_in_the_black"), ("bed", "three_in_a_bed") })
					text[name] = S(m["fx"]["txt"]?["fx_.txt." + key]);
				return Json(new JsonObject { ["text"] = text });
		}
		// fxPersonal.php: the member's items and the effects in use; with an action, buying or using an effect or a sound.
		if (q["action"] == "") return Json(new JsonObject { ["personal"] = new JsonArray((m["items"] as JsonArray ?? new JsonArray()).Where(x => !IsBackground(S(x["fx"]))).Select(x => x.DeepClone()).ToArray()), ["used"] = m["used"]?.DeepClone() ?? new JsonArray(), ["fx"] = m["fx"].DeepClone() });
		if (q["action"] == "purchase") return Buy(m, q["i18n_index"], q["time_val"], false);
		return UseEffect(m, q["i18n_index"], q["gam_val"].Replace('_', '.'), q["used_type"]);
	}

	static bool IsBackground(string key) => key.StartsWith("fx_.bak") || key.StartsWith("fx_.dbg") || key.StartsWith("fx_.mbg");

	static JsonObject Owned(JsonObject m, string key) => (m["items"] as JsonArray)?.OfType<JsonObject>().FirstOrDefault(x => S(x["fx"]) == key);

	static bool Expired(JsonObject owned) => !DateTime.TryParse(S(owned?["expiry_date"]), out var d) || d <= DateTime.Now;

	// The catalogue: every item, or those of one type (fxPersonal.php?type=&language=).
	static Reply Catalogue(Req q) =>
		Json(new JsonArray(Items("mall").Where(x => q["type"] == "all" || S(x["type"]).StartsWith(q["type"]) || S(x["i18n_index"]).StartsWith(q["type"]))
			.Select(x => x.DeepClone()).ToArray()));

	// fxGetAllBak2.php: {list: {key: item with version and the member's expiry_date}} of the backgrounds.
	static Reply Backgrounds(JsonObject m)
	{
		var list = new JsonObject();
		foreach (var x in Items("mall").Where(x => IsBackground(S(x["i18n_index"]))))
		{
			var item = (JsonObject)x.DeepClone();
			item["version"] = S(x["game_ver"]);
			item["expiry_date"] = S(Owned(m, S(x["i18n_index"]))?["expiry_date"]);
			list[S(x["i18n_index"])] = item;
		}
		return Json(new JsonObject { ["list"] = list });
	}

	// Buying time_val days of an item: the price of that many days comes off the member's V points.
	static Reply Buy(JsonObject m, string key, string days, bool background)
	{
		var item = Items("mall").FirstOrDefault(x => S(x["i18n_index"]) == key);
		if (item == null) return Json(new JsonObject { ["info"] = "item null" });
		var price = (item["price_array"] as JsonArray)?.FirstOrDefault(p => S(p["time"]) == days);
		if (price == null) return Json(new JsonObject { ["info"] = "time_val error" });
		if (I(m["vpoint"]) < I(price["price"])) return Json(new JsonObject { ["info"] = "member vpoint insufficient" });
		m["vpoint"] = I(m["vpoint"]) - I(price["price"]);
		var owned = Owned(m, key);
		if (owned == null) (m["items"] ??= new JsonArray()).AsArray().Add(owned = new JsonObject { ["fx"] = key, ["type"] = S(item["type"]), ["target"] = "" });
		DateTime from = Expired(owned) ? DateTime.Now : DateTime.Parse(S(owned["expiry_date"]));
		owned["expiry_date"] = from.AddDays(int.Parse(days)).ToString("yyyy-MM-dd HH:mm:ss");
		Save();
		var answer = new JsonObject { ["expiry_date"] = S(owned["expiry_date"]), ["vpoint"] = I(m["vpoint"]).ToString() };
		if (background) answer["status"] = "1";
		return Json(answer);
	}

	// fxUseBackground.php: a bought background, not expired, becomes the member's background of that game.
	static Reply UseBackground(JsonObject m, string key, string game)
	{
		var owned = Owned(m, key);
		if (owned == null) return Json(new JsonObject { ["info"] = "img is null" });
		if (Expired(owned)) return Json(new JsonObject { ["info"] = "img time expired" });
		if (game != "gam.01g" && game != "gam.crk" && game != "gam.cup") return Json(new JsonObject { ["info"] = "game target error" });
		var kind = (m["fx"][key.Substring(4, 3)] ??= new JsonObject()).AsObject();
		kind[game] = new JsonObject { ["url"] = S(Items("mall").FirstOrDefault(x => S(x["i18n_index"]) == key)?["url"]), ["img_index"] = key };
		Save();
		return Json(new JsonObject { ["status"] = "1" });
	}

	// fxPersonal.php action=used: a bought effect or sound is used for a game (a sound for one kind of hit).
	static Reply UseEffect(JsonObject m, string key, string game, string usedType)
	{
		var owned = Owned(m, key);
		if (owned == null) return Json(new JsonObject { ["info"] = "no purchase" });
		if (Expired(owned)) return Json(new JsonObject { ["info"] = "passed its expiry_date" });
		if (game != "" && game != "gam.01g" && game != "gam.crk" && game != "gam.cup") return Json(new JsonObject { ["info"] = "game target error" });
		if (key.StartsWith("fx_.wav") && usedType == "") return Json(new JsonObject { ["info"] = "used_type null" });
		string type = key.StartsWith("fx_.wav") ? usedType : S(owned["type"]);
		var used = (m["used"] ??= new JsonArray()).AsArray();
		foreach (var old in used.OfType<JsonObject>().Where(x => S(x["type"]) == type && S(x["target"]) == game).ToList()) used.Remove(old);
		used.Add(new JsonObject { ["fx"] = key, ["type"] = type, ["target"] = game, ["addtion"] = S(Items("mall").FirstOrDefault(x => S(x["i18n_index"]) == key)?["addtion"]) });
		Save();
		return Json(new JsonObject { ["status"] = "1" });
	}
}
