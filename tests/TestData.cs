using System.IO;

static class TestData
{
    /// <summary>
    /// The data folder, emptied for each test. It is one folder for the whole run, because the
    /// game's singletons keep the path that they first read from Application.persistentDataPath.
    /// </summary>
    public static string NewFolder()
    {
        string path = Path.Combine(Path.GetTempPath(), "darts-tests", System.Environment.ProcessId.ToString());
        if (Directory.Exists(path)) Directory.Delete(path, true);
        Directory.CreateDirectory(path);
        return path;
    }
}
