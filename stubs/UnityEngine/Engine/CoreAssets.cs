// Stand-in for the Unity engine's Resources (blank art and sound, text assets from the Resources folder, prefabs a host adds), TextAsset, PlayerPrefs and JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using UnityStandIn;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text => Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
        public byte[] bytes => data;
        public override string ToString() => text;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] textExt = { ".txt", ".json", ".bytes", ".csv", ".xml", ".html", ".htm", ".yaml" };

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (Engine.Prefabs.TryGetValue(path, out var prefab) && systemTypeInstance.IsAssignableFrom(typeof(GameObject))) return prefab;
            var key = systemTypeInstance.FullName + "|" + path;
            if (cache.TryGetValue(key, out var o) && o) return o;
            string name = Path.GetFileName(path), file = textExt.Select(e => Path.Combine(Engine.ResourcesPath, path + e)).FirstOrDefault(File.Exists);
            var t = systemTypeInstance;
            // A missing path still gives a blank 1x1 texture or sprite, an 8000-sample silent clip
            // or a font, where Unity returns null for an asset that does not exist; only a text
            // asset needs a file.
            if (t == typeof(TextAsset) || t == typeof(Object) && file != null) o = file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = name };
            else if (t.IsAssignableFrom(typeof(Texture2D)) || t == typeof(Object)) o = new Texture2D(1, 1) { name = name };
            else if (t == typeof(Sprite)) { o = Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f)); o.name = name; }
            else if (t == typeof(AudioClip)) o = AudioClip.Create(name, 8000, 1, 8000, false);
            else if (t == typeof(Font)) o = new Font(name);
            else o = null;
            if (o != null) cache[key] = o;
            return o;
        }
        /// <summary>
        /// This always gives an empty array, unlike Unity, which returns every asset of that type
        /// under the path.
        /// </summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance) => new Object[0];
        public static T[] LoadAll<T>(string path) where T : Object => new T[0];
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
    }

    public static class PlayerPrefs
    {
        sealed class Store { public Dictionary<string, int> i = new(); public Dictionary<string, float> f = new(); public Dictionary<string, string> s = new(); }
        static Store store = new Store();
        static readonly JsonSerializerOptions opts = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        internal static void Load()
        {
            try { store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), opts) : new Store(); }
            catch (Exception) { store = new Store(); }
        }
        public static void Save() { Directory.CreateDirectory(Application.persistentDataPath); File.WriteAllText(FilePath, JsonSerializer.Serialize(store, opts)); }

        /// <summary>
        /// Each set writes the whole store to disk at once, whereas Unity keeps changes in memory
        /// until Save or quitting.
        /// </summary>
        static void Set<T>(Dictionary<string, T> d, string key, T value) { DeleteKey(key, false); d[key] = value; Save(); }
        public static void SetInt(string key, int value) => Set(store.i, key, value);
        public static void SetFloat(string key, float value) => Set(store.f, key, value);
        public static void SetString(string key, string value) => Set(store.s, key, value);
        public static int GetInt(string key, int defaultValue = 0) => store.i.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => store.s.TryGetValue(key, out var v) ? v : defaultValue;
        public static bool HasKey(string key) => store.i.ContainsKey(key) || store.f.ContainsKey(key) || store.s.ContainsKey(key);
        public static void DeleteKey(string key) => DeleteKey(key, true);
        static void DeleteKey(string key, bool save) { store.i.Remove(key); store.f.Remove(key); store.s.Remove(key); if (save) Save(); }
    }

    public static class JsonUtility
    {
        // Unity's rules: public fields and [SerializeField] private fields, no properties.
        static readonly JsonSerializerOptions opts = Options(false), pretty = Options(true);
        static JsonSerializerOptions Options(bool indent) => new JsonSerializerOptions
        {
            WriteIndented = indent,
            NumberHandling = JsonNumberHandling.AllowReadingFromString | JsonNumberHandling.AllowNamedFloatingPointLiterals,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { Fields } },
        };

        static void Fields(JsonTypeInfo ti)
        {
            if (ti.Kind != JsonTypeInfoKind.Object) return;
            var t = ti.Type;
            ti.Properties.Clear();
            if (!t.IsAbstract) ti.CreateObject = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? () => Activator.CreateInstance(t, true) : () => System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            for (var k = t; k != null && k != typeof(object); k = k.BaseType)
                foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || ti.Properties.Any(p => p.Name == f.Name)) continue;
                    var p = ti.CreateJsonPropertyInfo(f.FieldType, f.Name);
                    var fi = f;
                    p.Get = fi.GetValue;
                    p.Set = fi.SetValue;
                    ti.Properties.Add(p);
                }
        }

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : opts);
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrWhiteSpace(json)) throw new ArgumentException("JSON parse error: The document is empty.");
            try { return JsonSerializer.Deserialize(json, type, opts); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
        }
    }
}
