// The start: what Unity does for scene 0 ("Init"). It points the engine stand-in at a data folder
// (DARTS_DATA, default ./darts-data), creates the Init scene's objects that the scripts look up,
// runs the player loop at 30 frames a second and turns typed lines into keys for Input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

public static class Program
{
    const int Fps = 30;

    public static void Main()
    {
        string data = Environment.GetEnvironmentVariable("DARTS_DATA") ?? Path.Combine(Directory.GetCurrentDirectory(), "darts-data");
        Run(Console.In, Console.Out, data, !Console.IsInputRedirected);
    }

    /// <summary>Boots Init, then reads lines until "quit" or the end of input.</summary>
    public static void Run(TextReader input, TextWriter output, string dataPath, bool realTime = false)
    {
        Directory.CreateDirectory(dataPath);
        Engine.Reset(dataPath);
        Engine.SetScenes(SceneMenu.sceneName);
        Engine.SceneLoaded = name =>
        {
            output.WriteLine("scene loaded: " + name);
            // The Loading scene's one script hands on to the scene that Loading.SceneIndex names.
            if (name == "Loading") new GameObject("Loading").AddComponent<Loading>();
        };
        Engine.Build(BuildInitScene);

        var lines = new Queue<string>();
        Thread reader = null;
        if (realTime)
        {
            // A person types while the game runs on.
            reader = new Thread(() => { string l; while ((l = input.ReadLine()) != null) lock (lines) lines.Enqueue(l); lock (lines) lines.Enqueue(null); }) { IsBackground = true };
            reader.Start();
        }
        Frames(Fps, realTime);
        while (true)
        {
            string line;
            if (realTime)
            {
                lock (lines) line = lines.Count > 0 ? lines.Dequeue() : "wait 0";
            }
            else
            {
                line = input.ReadLine();
            }
            if (line == null || line.Trim() == "quit" || Engine.QuitRequested)
            {
                break;
            }
            Command(line.Trim().ToLowerInvariant(), output, realTime);
        }
    }

    static void Command(string line, TextWriter output, bool realTime)
    {
        if (line == "show")
        {
            foreach (Text t in UnityEngine.Object.FindObjectsOfType(typeof(Text))) Show(output, t.name, t.text);
            foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType(typeof(TextMesh))) Show(output, t.name, t.text);
            foreach (GUIText t in UnityEngine.Object.FindObjectsOfType(typeof(GUIText))) Show(output, t.name, t.text);
            return;
        }
        if (line.StartsWith("wait ") && float.TryParse(line.Substring(5), out float seconds))
        {
            Frames(Math.Max(1, (int)(seconds * Fps)), realTime);
            return;
        }
        var keys = new List<KeyCode>();
        if (line == "enter")
        {
            keys.Add(KeyCode.Return);
        }
        else
        {
            foreach (char c in line)
            {
                if (c >= '0' && c <= '9') keys.Add(KeyCode.Alpha0 + (c - '0'));
                else if ("wsadcoi".IndexOf(c) >= 0) keys.Add(KeyCode.A + (c - 'a'));
                else if (c == '\\') keys.Add(KeyCode.Backslash);
                else return; // not a key line: passed over
            }
        }
        // One key a frame, with a frame between, as the keyboard component reads one key per Update.
        foreach (KeyCode k in keys)
        {
            Engine.PressKey(k);
            Frames(2, realTime);
        }
        Frames(Fps / 6, realTime);
    }

    static void Show(TextWriter output, string name, string text)
    {
        if (!string.IsNullOrEmpty(text)) output.WriteLine(name + ": " + text);
    }

    static void Frames(int n, bool realTime)
    {
        for (int i = 0; i < n; i++)
        {
            Engine.Step();
            if (realTime) Thread.Sleep(1000 / Fps);
        }
    }

    /// <summary>The Init scene's objects that the scripts find there.</summary>
    public static void BuildInitScene()
    {
        var init = new GameObject("initObject");
        init.AddComponent<AudioSource>();
        init.AddComponent<IdleSystem>();
        init.AddComponent<BusinessLockSystem>();
        init.AddComponent<AddOfflineTimeCounter>();
        init.AddComponent<keyboard>();
        init.AddComponent<AllYouCanPlayManger>();
        init.AddComponent<LeagueDataCtrl>();
        init.AddComponent<MileRia.Assets.Script.Init.Common.SuperVManager>();
        init.AddComponent<initSystem>();

        new GameObject("BackGroundSound").AddComponent<AudioSource>();

        var message = new GameObject("MessageObject");
        var menu = Child(message, "MessageMenu");
        Child(Child(menu, "Main"), "Text").AddComponent<TextMesh>();
        Child(Child(menu, "LeftButton"), "Text").AddComponent<TextMesh>();
        Child(Child(menu, "RightButton"), "Text").AddComponent<TextMesh>();
        // The online menu's dialog: children 3 and 4 are the buttons that onlineMenuKey presses, 5 the Canvas whose
        // Text shows the stake; 1 and 2 are pictures that no script reads.
        var game = Child(message, "MessageGame");
        Child(Child(game, "Main"), "Text").AddComponent<TextMesh>();
        Child(game, "Background");
        Child(game, "Frame");
        Child(game, "LeftButton", typeof(onlineMenuEvent));
        Child(Child(game, "RightButton", typeof(onlineMenuEvent)), "Text").AddComponent<TextMesh>();
        Child(Child(game, "Canvas"), "Text", typeof(Text));
        var quit = Child(message, "MessageQuitGame");
        Child(quit, "YesButton").AddComponent<MessageQuitGameButtonEvent>();
        Child(quit, "NoButton").AddComponent<MessageQuitGameButtonEvent>();
        foreach (Transform t in message.transform) t.gameObject.SetActive(false);

        // The board's component is in the scene: initSystem calls it right after its "add if absent".
        var bluetooth = new GameObject("bluetoothObject");
        bluetooth.AddComponent<bluetoothAndroid>();
        Child(bluetooth, "bluetoothStatus");
        Child(Child(bluetooth, "bluetoothCoverGame"), "mainText").AddComponent<TextMesh>();
        bluetooth.transform.GetChild(1).gameObject.SetActive(false);

        var popup = new GameObject("PopupManager");
        Child(popup, "HintMessage", typeof(Text)).AddComponent<Animator>();
        var mask = Child(popup, "BlackMask");
        mask.AddComponent<RawImage>();
        mask.AddComponent<Button>();
        Child(popup, "Loading").AddComponent<Image>();
        YesNo(Child(popup, "YesNoMessage", typeof(Image)));
        var online = YesNo(Child(popup, "YesNoMessageOnline", typeof(Image)));
        Child(online, "Name", typeof(Text));
        Child(online, "isHomeDarts", typeof(Text));
        Child(online, "isSteelBoard", typeof(Image));
        foreach (string type in new[] { "InvalidMac", "ConnectFee" })
        {
            var panel = Child(popup, "LockGameMessage_" + type);
            Child(panel, "Text", typeof(Text));
            FieldInfo lockType = typeof(LockGame).GetField("lockType", BindingFlags.NonPublic | BindingFlags.Instance);
            lockType.SetValue(panel.AddComponent<LockGame>(), Enum.Parse(lockType.FieldType, type));
            panel.SetActive(false);
        }
        popup.AddComponent<PopupSystem>();
    }

    static GameObject YesNo(GameObject panel)
    {
        panel.AddComponent<Animator>();
        Child(panel, "Text", typeof(Text));
        Child(Child(panel, "BtnYes", typeof(Button)), "Text", typeof(Text));
        Child(Child(panel, "BtnNo", typeof(Button)), "Text", typeof(Text));
        return panel;
    }

    static GameObject Child(GameObject parent, string name, Type component = null)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        if (component != null) go.AddComponent(component);
        return go;
    }
}
