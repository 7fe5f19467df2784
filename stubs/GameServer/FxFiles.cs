// Stands in for the game's effect-file server: the list of background files and the files under /download/fx/.
using System.Text.Json.Nodes;

public static partial class Server
{
	/// <summary>fxGetAllBak.php and /download/fx/{bak,preview}/name.ext; null for any other path.</summary>
	static Reply FxFiles(string end, Req q)
	{
		// fxGetAllBak.php: {i18n_index: url} of the catalogue's image backgrounds (bak, mbg), the files a machine keeps.
		if (end == "fxGetAllBak.php")
		{
			var list = new JsonObject();
			foreach (var x in Items("mall").Where(x => S(x["i18n_index"]).StartsWith("fx_.bak") || S(x["i18n_index"]).StartsWith("fx_.mbg")))
				list[S(x["i18n_index"])] = S(x["url"]);
			return Json(list);
		}
		if (!q.Path.Contains("/download/fx/")) return null;
		// The file of the catalogue item with that url: its kept image data (base64), else a blank image.
		string url = end.Contains('.') ? end.Substring(0, end.LastIndexOf('.')) : end;
		var item = Items("mall").LastOrDefault(x => S(x["url"]) == url && url.Length > 0);
		if (item == null) return Text("", 404);
		return new Reply(200, end.EndsWith(".png") ? "image/png" : "image/jpeg", item["data"] != null ? Convert.FromBase64String(S(item["data"])) : Png);
	}
}
