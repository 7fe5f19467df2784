// Stands in for the game's league and SuperV servers: the paths of the league match lists, results and team ranks.
using System.Text.Json.Nodes;

public static partial class Server
{
	/// <summary>The paths that Route does not name: leagues and SuperV.</summary>
	static Reply More(string end, Req q)
	{
		if (FxFiles(end, q) is Reply fx) return fx;
		switch (end)
		{
			case "leagueMatchList.php": return LeagueList(q);
			case "leagueMatch.php": return q.F.ContainsKey("data") ? LeagueResult(q) : League(q);
			case "leagueTeamRank.php": return LeagueRank(q);
			case "supervMachineSchedule.php": return q.F.ContainsKey("jsonData") ? SuperVResult(q) : SuperV(q);
		}
		return Mall(end, q) ?? Stakes(end, q) ?? Lottery(end, q);
	}

	/// <summary>A league is kept as its detail (season, name, win, scores, team1, team2, match_detail) with its id and
	/// the machine (mac) it is played on; a league without a mac is played on every machine.</summary>
	static IEnumerable<JsonObject> Leagues(string mac) => Items("leagues").Where(x => S(x["mac"]) == "" || S(x["mac"]) == mac);

	// leagueMatchList.php?mac=: [{id, seaon, name, team_name1, team_name2}] of the machine's leagues.
	static Reply LeagueList(Req q) =>
		Json(new JsonArray(Leagues(q["mac"]).Select(x => (JsonNode)new JsonObject
		{
			["id"] = S(x["id"]), ["seaon"] = S(x["season"]), ["name"] = S(x["name"]),
			["team_name1"] = S(x["team1"]?["name"]), ["team_name2"] = S(x["team2"]?["name"]),
		}).ToArray()));

	// leagueMatch.php?mac=&id=: the league's detail as the game reads it.
	static Reply League(Req q)
	{
		var l = Leagues(q["mac"]).FirstOrDefault(x => S(x["id"]) == q["id"]);
		return l == null ? Error(404, "no such league") : Json(l.DeepClone());
	}

	// leagueMatch.php POST (mac, id, data): the league's detail as the machine played it; it replaces the kept one.
	static Reply LeagueResult(Req q)
	{
		var l = Leagues(q["mac"]).FirstOrDefault(x => S(x["id"]) == q["id"]);
		if (l == null) return Error(200, "no such league");
		var d = JsonNode.Parse(q["data"]).AsObject();
		foreach (var kv in d.ToList()) l[kv.Key] = kv.Value?.DeepClone();
		l["id"] = q["id"];
		l["result_time"] = Now;
		Save();
		return Json(new JsonObject { ["result"] = "1", ["id"] = q["id"] });
	}

	// leagueTeamRank.php?mac=: {list: [{season, rankings: [{order, team, score, nation}]}]}; a team's score is the sum
	// of the legs it won in the kept results of that season.
	static Reply LeagueRank(Req q)
	{
		var list = new JsonArray();
		foreach (var season in Leagues(q["mac"]).GroupBy(x => S(x["season"])))
		{
			var teams = season.SelectMany(x => new[] { (x["team1"], I(x["score1"])), (x["team2"], I(x["score2"])) })
				.GroupBy(t => S(t.Item1?["name"])).Where(g => g.Key != "")
				.Select(g => (team: g.Key, score: g.Sum(t => t.Item2), nation: S(g.First().Item1?["nation"])))
				.OrderByDescending(t => t.score).ToList();
			list.Add(new JsonObject
			{
				["season"] = season.Key,
				["rankings"] = new JsonArray(teams.Select((t, i) => (JsonNode)new JsonObject { ["order"] = i + 1, ["team"] = t.team, ["score"] = t.score, ["nation"] = t.nation }).ToArray()),
			});
		}
		return Json(new JsonObject { ["list"] = list });
	}

	// supervMachineSchedule.php?mac=: the machine's SuperV match, the last kept one whose mac names it ({} when none):
	// with the detail of its last kept result (the legs played so far), and {} once a final result is kept.
	static Reply SuperV(Req q)
	{
		var m = Items("superv").LastOrDefault(x => q["mac"] != "" && S(x["mac"]).Contains(q["mac"]));
		var r = m == null ? null : Items("superv_results").LastOrDefault(x => S(x["mac"]) == q["mac"] && S(x["result"]?["title"]) == S(m["title"]))?["result"];
		if (m == null || (r != null && S(r["win"]) != "0")) return Json(new JsonObject());
		var a = (JsonObject)m.DeepClone();
		if (r != null) a["detail"] = S(r["detail"]);
		return Json(a);
	}

	// supervMachineSchedule.php POST (mac, jsonData): keeps a SuperV match result; {info: "success"}.
	static Reply SuperVResult(Req q)
	{
		var r = JsonNode.Parse(q["jsonData"]);
		List("superv_results").Add(new JsonObject { ["mac"] = q["mac"], ["result"] = r, ["time"] = Now });
		Save();
		return Json(new JsonObject { ["info"] = "success" });
	}
}
