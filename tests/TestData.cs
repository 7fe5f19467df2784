using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using MileRia.Assets.Script.Init.Network;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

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

    // ---- Unity's part of a scene: the objects that the scripts find, and the serialized fields ----

    // Every object made carries the parts that the scripts read from such objects.
    internal static readonly Type[] UI = { typeof(RectTransform), typeof(Image), typeof(RawImage), typeof(Text), typeof(TextMesh), typeof(MeshRenderer),
        typeof(SpriteRenderer), typeof(Button), typeof(CanvasGroup), typeof(GridLayoutGroup), typeof(Animator), typeof(Outline), typeof(BoxCollider) };

    // "a/b[0-2]/c" makes a/b0/c, a/b1/c and a/b2/c under root (or from the scene's root objects), each found or
    // made; gives the last objects of every path.
    internal static List<Transform> At(params string[] paths) => At(null, paths);

    internal static List<Transform> At(Transform root, params string[] paths)
    {
        var leaves = new List<Transform>();
        foreach (string path in paths) Expand(root, path.Trim('/').Split('/'), 0, leaves);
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

    internal static Transform Node(Transform parent, string name)
    {
        Transform t = parent != null ? parent.Find(name) : GameObject.Find("/" + name)?.transform;
        if (t != null) return t;
        t = new GameObject(name, UI).transform;
        t.SetParent(parent, false);
        return t;
    }

    // A component at the path's first object, its serialized fields filled.
    internal static T Add<T>(string path, params (string field, int length)[] sizes) where T : Component => Add<T>(null, path, sizes);

    internal static T Add<T>(Transform root, string path, params (string field, int length)[] sizes) where T : Component
    {
        T c = At(root, path)[0].gameObject.AddComponent<T>();
        Fill(c, sizes);
        return c;
    }

    // Sets the serialized fields that are empty as a scene would: a field of a project component's type takes the one on
    // the owner or in the scene, else (as each element of an array does) the component on a child named after the field
    // (arrays: children 0, 1..., ten of them or as sizes says), the project's own made two levels deep and filled in turn;
    // blank textures, events, empty lists, plain serialized records (their objects under a child named after them).
    internal static void Fill(object c, params (string field, int length)[] sizes) => Fill(c, ((Component)c).transform, 0, sizes);

    static void Fill(object c, Transform root, int depth, (string field, int length)[] sizes)
    {
        for (Type t = c.GetType(); t.Assembly == typeof(Game).Assembly; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly)
                    f.SetValue(c, Value(f.FieldType, f.GetValue(c), root, f.Name, depth, sizes));
    }

    static object Value(Type type, object v, Transform root, string name, int depth, (string field, int length)[] sizes)
    {
        if (type.IsArray && type.GetArrayRank() == 1)
        {
            Type e = type.GetElementType();
            Array a = (Array)v;
            if (a == null || a.Length == 0) a = Array.CreateInstance(e, sizes.FirstOrDefault(s => s.field == name).length is int n && n > 0 ? n : 10);
            for (int i = 0; i < a.Length; i++) a.SetValue(Value(e, a.GetValue(i), root, name + "/" + i, depth, sizes), i);
            return a;
        }
        if (v != null && !(v is UnityEngine.Object o && o == null)) return v;
        if (typeof(UnityEventBase).IsAssignableFrom(type) || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
        if (typeof(Texture).IsAssignableFrom(type)) return new Texture2D(4, 4);
        if (type == typeof(GameObject)) return At(root, name)[0].gameObject;
        bool own = type.Assembly == typeof(Game).Assembly;
        if (typeof(Component).IsAssignableFrom(type))
        {
            Component c = own && !name.Contains('/') ? root.GetComponent(type) ?? UnityEngine.Object.FindObjectOfType(type) as Component : null;
            if (c != null) return c;
            Transform n = At(root, name)[0];
            c = n.GetComponent(type);
            if (c != null || own && depth >= 2) return c;
            c = n.gameObject.AddComponent(type);
            if (own) Fill(c, n, depth + 1, sizes);
            return c;
        }
        if (!own || !type.IsSerializable || typeof(Delegate).IsAssignableFrom(type)) return v;
        object r = Activator.CreateInstance(type, true);
        Fill(r, At(root, name)[0], depth, sizes);
        return r;
    }
}
