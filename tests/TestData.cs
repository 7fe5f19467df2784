using System.Collections.Generic;
using System.IO;
using System.Reflection;
using MileRia.Assets.Script.Init.Network;

static class TestData
{
    /// <summary>
    /// The data folder, emptied for each test. It is one folder for the whole run, because the
    /// game's singletons keep the path that they first read from Application.persistentDataPath.
    /// The key handlers and codes that an earlier test's objects left on Message are cleared too,
    /// as their scene is gone, and so are an ad or panel still open, a lock's hold on the keys, the
    /// business mode and a pending rematch; the menu opens on the announcements again, as at a
    /// start. As in a new process, API's request pool is new (an earlier test's request answered
    /// after its scene was gone would answer the same request again, out of date), the LED queue
    /// holds no earlier command and no seat is taken, in a game or a match (an online seat left would make the game online).
    /// </summary>
    public static string NewFolder()
    {
        string path = Path.Combine(Path.GetTempPath(), "darts-tests", System.Environment.ProcessId.ToString());
        if (Directory.Exists(path)) Directory.Delete(path, true);
        Directory.CreateDirectory(path);
        foreach (FieldInfo f in typeof(Message).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            if (typeof(System.Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
        Message.ClearRecv();
        PlayerInfoPool.ClearAll();
        AdvertisingSystem.isPlayAdvertising = LastScoreUI.isOpenLastScoreUI = LockGame.LOCKKEYBOARD = Game.isLocked = false;
        Game.isBusiness = GlobalData.IsBusiness = false;
        RematchPlugin.GetInstance().SetIsRematch(false);
        PopupSystem.StartOpenAnnouncement = true;
        typeof(API).GetField("s_apiCore", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new APICore());
        ((Queue<string>)typeof(ledctrl).GetField("ledQueue", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
        ledctrl.delayTime = 0;
        Game.Player = new PlayerObject[4];
        GamePK.Player = new PlayerObject[4];
        return path;
    }
}
