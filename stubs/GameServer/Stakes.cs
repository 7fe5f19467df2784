// Stands in for the game's V point stake server (vpointBet.php) that the online lobby's menu reads.
using System.Text.Json.Nodes;

public static partial class Server
{
	// vpointBet.php?type=bet: {data: [the kept stake steps]}; type=fee: {data: {fee}} of the last kept fee. Placing or
	// settling a stake (invite, deposit, settlement) is refused: V points move only by the stand-in's own credit path.
	static Reply Stakes(string end, Req q)
	{
		if (end != "vpointBet.php") return null;
		if (q["type"] == "bet") return Json(new JsonObject { ["data"] = new JsonArray(Items("stake_bets").Select(x => (JsonNode)I(x["vpoint"])).ToArray()) });
		if (q["type"] == "fee") return Json(new JsonObject { ["data"] = new JsonObject { ["fee"] = S(Items("stake_fees").LastOrDefault()?["fee"]) } });
		return Json(new JsonObject { ["error"] = "vpoint not enough" });
	}
}
