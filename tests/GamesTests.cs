using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using Engine = UnityStandIn.Engine;

// The main games in their own scenes (OI, Cricket, GameOver, CalsaTroPK, FinalTotalScore). The test
// boots the Init scene, builds each scene's objects when the code loads it (what the scripts find),
// and throws darts through Message.Recv with the codes keyboard gives: n single, 20+n treble,
// 40+n outer single, 60+n double, 81 bull, 82 double bull, 0 miss; 83 up, 84 down, 87 OK.
public class GamesTests
{
    const int Up = 83, Down = 84, OK = 87;
    static readonly Type[] UI = { typeof(Image), typeof(RawImage), typeof(Text), typeof(TextMesh), typeof(MeshRenderer), typeof(Button) };

    // ---- 1. An 01 game ----

    [Fact]
    public void Game301TakesEachDartOffBustsBackAndChecksOut()
    {
        Boot(GameType.Game201, 301, "A", "B");
        Load(SceneMenu.OI);
        Assert.True(Engine.Exceptions.Count == 0, string.Join("\n----\n", Engine.Exceptions.Select(e => e.ToString())) + string.Join(",", Engine.LoadedScenes));
        Darts(40, 40, 40);                      // A: 180, 121 left
        Assert.Equal("121", Txt("/UI/MainScore"));
        Next();
        Darts(20, 19);                          // B: 20 and a wrong 19...
        Assert.Equal("262", Txt("/UI/MainScore"));
        Message.Recv = Up;                      // ...taken back: the score before it returns
        Engine.Step(5);
        Assert.Equal("281", Txt("/UI/MainScore"));
        Darts(20, 0);                           // a miss is the third dart
        Assert.Equal(new[] { 20, 20, 0 }, Game.Player[1].getData(0).Select(d => d[1] * d[2]).ToArray());
        Next();
        Darts(40, 40, 5);                       // A: 121 - 120 - 5 < 0, bust: the turn counts nothing
        Assert.Equal("121", Txt("/UI/MainScore"));
        Assert.Equal(180, Game.Player[0].getTotalScore(0, 1));
        Next();
        Darts(0, 0, 0);
        Next();
        Darts(40, 39, 62);                      // A: 60 + 57 + D2 = 121, checkout
        Engine.Step(400);
        Assert.Equal(SceneMenu.GameOver, Loading.SceneIndex);
        Assert.Equal(new[] { 0, 1 }, new[] { Game.Player[0].rank, Game.Player[1].rank });
        Assert.Equal(0, Game.PlayerWinnerId);
        Assert.Equal(301, Game.Player[0].getTotalScore(0, Game.MaxRound - 1));
        Assert.Equal(1, Game.Player[0].getEffCount()[EffectType.Ton80]);
        Assert.Empty(Engine.Exceptions);
    }

    // ---- helpers: the run ----

    void Boot(GameType type, int maxScore, params string[] names)
    {
        Engine.Reset(TestData.NewFolder());
        Engine.SetScenes(SceneMenu.sceneName);
        Engine.SceneLoaded = BuildScene;
        foreach (FieldInfo f in typeof(Message).GetFields(BindingFlags.Static | BindingFlags.NonPublic).Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType)))
            f.SetValue(null, null);             // handlers of scenes that an earlier test left
        Engine.Build(Program.BuildInitScene);
        Engine.Step(10);                        // initSystem boots and loads the menu
        Game.Type = type;
        Game.MaxScore = maxScore;
        Game.MaxPlayer = names.Length;
        Game.IsTeam = Game.IsLeague = Game.Online_Robot = false;
        Game.Player = new PlayerObject[4];
        for (int i = 0; i < names.Length; i++)
        {
            Game.Player[i] = new PlayerObject(Game.MaxRound, PlayerType.Player, names[i]);
            Game.Player[i].photoMaterial.mainTexture = new Texture2D(4, 4);
        }
    }

    static void Load(int scene)
    {
        Game.LoadLevel(scene);
        Engine.Step(90);                        // the scene loads, the round and player tips pass
    }

    // Each dart lands after the board's hit block; a miss after its longer block.
    static void Darts(params int[] codes)
    {
        foreach (int code in codes)
        {
            Engine.Step(code == 0 ? 60 : 25);
            Message.Recv = code;
            Engine.Step(2);
        }
    }

    // OK ends the turn; the next one starts after the tips and the start delay.
    static void Next()
    {
        Engine.Step(10);
        Message.Recv = OK;
        Engine.Step(90);
    }

    static string Txt(string path) => GameObject.Find(path).GetComponent<Text>().text;

    // ---- helpers: the scenes (what the scripts find) ----

    void BuildScene(string name)
    {
        switch (name)
        {
            case "Loading": new GameObject("Loading").AddComponent<Loading>(); break;
            case "OI": OIScene(); break;
        }
    }

    static void GameScene()
    {
        Add<WebCamTest>("WebCamera");
        Add<DartFly>("DartFlyEff");
        At("Earth/Earth", "Earth/[1-3]");
        Add<Earth>("Earth");
        At("UI/CPlayerRating", "UI/WebCamFrame", "UI/settingBtn/ReturnBtn");
        foreach (Transform t in At("UI/dartsScore/DartWhirl[0-2]")) Fill(t.gameObject.AddComponent<DartWhirl>());
    }

    static void OIScene()
    {
        GameScene();
        At("MainCamera/GameSence/PlayerList/[0-3]/Score", "MainCamera/GameSence/PlayerList/[0-3]/Name", "MainCamera/GameSence/PlayerList/[0-3]/PlayImage",
            "MainCamera/GameSence/PlayerList/[0-3]/Black", "MainCamera/GameSence/MainFrame/Frame/Round/Current",
            "UI/PPD/PPDtext", "UI/Round/RoundText[1-2]", "UI/GameTitle", "UI/CPlayerName", "UI/HistoryRound/Round[0-4]", "UI/HistoryRound/Score[0-4]",
            "UI/FreezeFrame/Frame", "roundPlane/roundNumber", "roundPlane/roundTxt", "roundPlane/FinalRoundNumber");
        Add<TextToTextTextture>("UI/MainScore");
        Transform cam = At("MainCamera")[0];
        Fill(cam.gameObject.AddComponent<CustomBG>());
        OISystem oi = cam.gameObject.AddComponent<OISystem>();
        Fill(oi);
        At(cam, "m_EndDartTipsTransform/Text", "OpenButton/Text", "CloseButton/Text", "teamView/[0-3]", "freezingEffect_Behine/[0-2]", "freezingEffect_front/[0-2]",
            "m_WinnerShow/Image", "m_WinnerShow/Frame", "m_WinnerShow/Name", "m_WinnerShow/ReturnBtn", "LastDartsObj/0/[0-2]");
        oi.Setting.SetActive(false);
        Fill(oi.m_gametips.AddComponent<GameTips>());
        oi.WebCamLocal.AddComponent<LocalCamera>();
        Conversations(oi.onlineConversationsSystem.transform);
    }

    static void Conversations(Transform t)
    {
        At(t, "OnlineConversationsUI/BG", "OnlineConversationsUI/Title", "OnlineConversationsUI/Description", "OnlineConversationsUI/ConversationsGroup/Conversations_[1-7]/Select",
            "OnlineConversationsUI/ConversationsGroup/Conversations_[1-7]/Text", "OnlineConversationsUI/ConversationsGroup/CloseBack/Select", "ReceiveOnlineConversationsUI/Text");
    }

    static T Add<T>(string path) where T : Component
    {
        T c = At(path)[0].gameObject.AddComponent<T>();
        Fill(c);
        return c;
    }

    // "a/b[0-2]/c" makes a/b0/c, a/b1/c and a/b2/c; gives the last objects of every path.
    static List<Transform> At(params string[] paths) => At(null, paths);

    static List<Transform> At(Transform root, params string[] paths)
    {
        var leaves = new List<Transform>();
        foreach (string path in paths) Expand(root, path.Split('/'), 0, leaves);
        return leaves;
    }

    static void Expand(Transform t, string[] parts, int i, List<Transform> leaves)
    {
        if (i == parts.Length) { leaves.Add(t); return; }
        Match m = Regex.Match(parts[i], @"^(.*)\[(\d+)-(\d+)\](.*)$");
        if (!m.Success) { Expand(Node(t, parts[i]), parts, i + 1, leaves); return; }
        for (int n = int.Parse(m.Groups[2].Value); n <= int.Parse(m.Groups[3].Value); n++)
            Expand(Node(t, m.Groups[1].Value + n + m.Groups[4].Value), parts, i + 1, leaves);
    }

    static Transform Node(Transform parent, string name)
    {
        Transform t = parent != null ? parent.Find(name) : GameObject.Find("/" + name)?.transform;
        if (t != null) return t;
        GameObject g = new GameObject(name, UI);
        if (parent != null) g.transform.SetParent(parent, false);
        return g.transform;
    }

    // Sets the serialized fields as the scene would: objects and components on children named after
    // the field (arrays: children 0, 1...), the game's own components filled the same way, blank
    // art, events and plain serialized records.
    static void Fill(object c, int depth = 0)
    {
        for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly)
                    f.SetValue(c, Value(f.FieldType, f.GetValue(c), (c as Component)?.transform, f.Name, depth));
    }

    static object Value(Type type, object v, Transform root, string name, int depth)
    {
        if (typeof(Delegate).IsAssignableFrom(type)) return v;
        if (type.IsArray)
        {
            Type e = type.GetElementType();
            Array a = (Array)v;
            if (a == null || a.Length == 0) a = Array.CreateInstance(e, 10);
            for (int i = 0; i < a.Length; i++) a.SetValue(Value(e, a.GetValue(i), root, name + "/" + i, depth), i);
            return a;
        }
        if (v != null && !(v is UnityEngine.Object o && o == null)) return v;
        if (root != null && type == typeof(GameObject)) return At(root, name)[0].gameObject;
        if (root != null && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && (type.Assembly == typeof(GameObject).Assembly || depth < 2))
        {
            Transform n = At(root, name)[0];
            Component c = n.GetComponent(type);
            if (c != null) return c;
            c = n.gameObject.AddComponent(type);
            if (type.Assembly != typeof(GameObject).Assembly) Fill(c, depth + 1);
            return c;
        }
        if (typeof(Texture).IsAssignableFrom(type)) return new Texture2D(4, 4);
        if (type == typeof(Sprite)) return Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
        if (typeof(UnityEventBase).IsAssignableFrom(type)) return Activator.CreateInstance(type);
        if (type.IsClass && type.IsSerializable && type.Assembly == typeof(OISystem).Assembly)
        {
            object x = Activator.CreateInstance(type, true);
            Fill(x);
            return x;
        }
        return v;
    }
}
