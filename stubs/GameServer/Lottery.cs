// Stands in for the game's lottery server: the prizes drawn after a game (lottery.php) and their pictures.
using System.Text.Json.Nodes;

public static partial class Server
{
	/// <summary>lottery.php and /lottery/name; null for any other path. The data's "lottery" list keeps the prizes as
	/// {mac, item_name, image, type, prize_level_id}; a drawn one keeps the member_id of the member who drew it.</summary>
	static Reply Lottery(string end, Req q)
	{
		// A prize picture, blank, for a name that a kept prize gives.
		if (q.Path.StartsWith("/lottery/")) return Items("lottery").Any(x => S(x["image"]) == end) ? new Reply(200, "image/png", Png) : Text("", 404);
		if (end != "lottery.php") return null;
		// lottery.php (mac, token = JSON array of the players' tokens): {image_path, list: [{token, item_name, image, type,
		// prize_level_id}]}; each member draws the next prize kept for the machine, and anyone else or with none left gets "null".
		var list = new JsonArray();
		foreach (var token in (JsonNode.Parse(q["token"]) as JsonArray ?? new JsonArray()).Select(S))
		{
			var m = MemberByToken(token);
			var prize = m == null ? null : Items("lottery").FirstOrDefault(x => S(x["mac"]) == q["mac"] && x["member_id"] == null);
			if (prize != null) prize["member_id"] = S(m["member_id"]);
			list.Add(new JsonObject { ["token"] = token, ["item_name"] = prize == null ? "null" : S(prize["item_name"]), ["image"] = S(prize?["image"]),
				["type"] = S(prize?["type"]), ["prize_level_id"] = S(prize?["prize_level_id"]) });
		}
		Save();
		return Json(new JsonObject { ["image_path"] = "lottery/", ["list"] = list });
	}
}
