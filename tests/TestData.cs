using System.IO;
using System.Reflection;

static class TestData
{
    /// <summary>
    /// The data folder, emptied for each test. It is one folder for the whole run, because the
    /// game's singletons keep the path that they first read from Application.persistentDataPath.
    /// The key handlers and codes that an earlier test's objects left on Message are cleared too,
    /// as their scene is gone, and so are a lock screen's hold on the keyboard, the business mode
    /// and a pending rematch.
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
        LockGame.LOCKKEYBOARD = false;
        Game.isBusiness = GlobalData.IsBusiness = false;
        RematchPlugin.GetInstance().SetIsRematch(false);
        return path;
    }
}
