// Stand-in for the Google Play OBB Downloader (global GooglePlayDownloader): no Android here, expansion files looked up under persistentDataPath.
using System.IO;
using System.Linq;
using UnityEngine;

public class GooglePlayDownloader
{
    public static bool RunningOnAndroid() { return false; }

    public static string GetExpansionFilePath() { return Path.Combine(Application.persistentDataPath, "Android/obb"); }

    // The main expansion file (main.<version>.<package>.obb) in that folder, or null.
    public static string GetMainOBBPath(string expansionFilePath)
    {
        if (expansionFilePath == null || !Directory.Exists(expansionFilePath)) return null;
        return Directory.GetFiles(expansionFilePath, "main.*.obb").FirstOrDefault();
    }
}
