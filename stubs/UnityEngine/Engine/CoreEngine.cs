// Stand-in for the Unity engine's player loop; UnityStandIn.Engine is the host's handle on it (not a Unity type).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    public static class Engine
    {
        // ---- host API ----
        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static bool Verbose;
        public static bool QuitRequested;
        public static readonly List<string> LoadedScenes = new List<string>();
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static Action<string> SceneLoaded;
        public static Action<string, object[]> AndroidCall; // the board's side of the Android bridge: each void call made on it
        public static Func<string, object[], object> AndroidAnswer; // the device's answer to a call that returns one (null: none)
        public static readonly Dictionary<string, GameObject> Prefabs = new Dictionary<string, GameObject>();

        // takes an object built (active, inside Build) out of the scene: the prefab Resources.Load gives for the path
        public static GameObject AddPrefab(string path, GameObject template)
        {
            foreach (var g in Tree(template, true).ToArray()) { objects.Remove(g); foreach (var mb in g.comps.OfType<MonoBehaviour>()) behaviours.Remove(mb); }
            return Prefabs[path] = template;
        }

        public static void Reset(string dataPath)
        {
            foreach (var g in objects) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); startQueue.Clear(); routines.Clear(); invokes.Clear(); destroyQueue.Clear();
            LoadedScenes.Clear(); Exceptions.Clear(); reported.Clear(); scenes = new string[0]; activeScene = ""; activeIndex = -1;
            pendingLoad = null; SceneLoaded = null; AndroidCall = null; AndroidAnswer = null; Prefabs.Clear(); building = 0; SceneManager.ClearEvents(); QuitRequested = false;
            // Each Reset seeds Random with 0, so every run draws the same sequence; Unity seeds it
            // afresh at each start of the player.
            Time.Reset(); Input.Reset(); Screen.Reset(); Resources.cache.Clear(); UnityEngine.Random.InitState(0); Debug.unityLogger.logEnabled = true;
            Directory.CreateDirectory(dataPath);
            Application.persistentDataPath = dataPath;
            PlayerPrefs.Load();
        }

        public static void SetScenes(params string[] names)
        {
            scenes = names ?? new string[0];
            if (activeIndex < 0 && scenes.Length > 0) { activeScene = scenes[0]; activeIndex = 0; }
        }

        public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) Frame(); }

        public static void PressKey(KeyCode key) => Input.presses.Enqueue(key);
        public static void SetKey(KeyCode key, bool down) => Input.SetKey(key, down);
        public static void TypeText(string text) => Input.typed += text;

        public static void Click(GameObject target)
        {
            if (!target || !target.activeInHierarchy) return;
            // Unity sends these mouse messages only to an object with a collider under the
            // pointer, as the button goes down and later up; here the target's scripts get all
            // three in one call, with no collider or pointer check, as long as the object is
            // active in the hierarchy.
            foreach (var mb in target.comps.OfType<MonoBehaviour>().ToArray()) Send(mb, "OnMouseDown");
            foreach (var mb in target.comps.OfType<MonoBehaviour>().ToArray()) { Send(mb, "OnMouseUp"); Send(mb, "OnMouseUpAsButton"); }
        }

        // builds objects as a scene load does: Awake/OnEnable of everything built run once it is all there
        public static void Build(Action build)
        {
            building++;
            try { build(); } catch (Exception e) { Report(e); } finally { building--; }
            if (building == 0)
                foreach (var mb in behaviours.ToArray()) if (!mb.awoken && mb.Alive && mb.go.activeInHierarchy) AwakeEnable(mb);
        }

        public static List<T> FindAll<T>() => Live().OfType<T>().ToList();

        // ---- state ----
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        internal static string[] scenes = new string[0];
        internal static string activeScene = "";
        internal static int activeIndex = -1;
        internal static AsyncOperation pendingLoad;
        static string pendingName; static int pendingIndex; static LoadSceneMode pendingMode;
        static int phase, eofPhase, building;
        static readonly HashSet<string> reported = new HashSet<string>();

        internal sealed class Invocation { public MonoBehaviour mb; public string name; public float time, rate; }

        internal static IEnumerable<Object> Live(bool activeOnly = false) =>
            objects.Where(g => g.Alive && (!activeOnly || g.activeInHierarchy)).SelectMany(g => new Object[] { g }.Concat(g.comps)).ToArray();

        internal static IEnumerable<GameObject> Tree(GameObject g, bool includeInactive)
        {
            yield return g;
            foreach (var k in g.tr.kids.ToArray())
                if (includeInactive || k.go.self)
                    foreach (var d in Tree(k.go, includeInactive)) yield return d;
        }

        // ---- the player loop ----
        static void Frame()
        {
            Input.BeginFrame();
            RunStarts();
            int fixedSteps = Time.FixedSteps();
            for (int i = 0; i < fixedSteps; i++) { Each("FixedUpdate"); RunStarts(); }
            Each("Update");
            phase++;
            // A coroutine started during Start or Update records the phase from before the
            // increment above, so one that yields null is resumed later in this same frame; in
            // Unity, yield null resumes after the next frame's Update.
            foreach (var c in routines.ToArray()) if (!c.done && Ready(c)) Advance(c);
            foreach (var inv in invokes.Where(i => i.time <= Time.time).ToArray())
            {
                if (!invokes.Contains(inv)) continue;
                if (!inv.mb) { invokes.Remove(inv); continue; }
                if (inv.rate > 0) inv.time += inv.rate; else invokes.Remove(inv);
                var m = FindMethod(inv.mb.GetType(), inv.name, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.mb.GetType().Name + "." + inv.name + " couldn't be called.");
                else Run(inv.mb, m, null);
            }
            Each("LateUpdate");
            eofPhase++;
            foreach (var c in routines.ToArray()) if (!c.done && c.wait is WaitForEndOfFrame && c.phase < eofPhase) Advance(c);
            foreach (var d in destroyQueue.Where(d => d.Value <= Time.time).ToArray()) { destroyQueue.Remove(d); DestroyNow(d.Key); }
            if (pendingLoad != null && pendingLoad.allowSceneActivation) FinishLoad();
            Time.Advance();
        }

        static void Each(string message)
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.started && mb.isOn && mb.Alive) Send(mb, message);
        }

        static void RunStarts()
        {
            for (int guard = 0; startQueue.Count > 0 && guard < 100; guard++)
            {
                var list = startQueue.ToArray(); startQueue.Clear();
                foreach (var mb in list)
                {
                    mb.startQueued = false;
                    if (mb.started || !mb.isOn || !mb.Alive) continue;
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
        }

        static void QueueStart(MonoBehaviour mb)
        {
            if (mb.started || mb.startQueued) return;
            mb.startQueued = true; startQueue.Add(mb);
        }

        internal static void AwakeEnable(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (mb.enabled && !mb.isOn && mb.Alive && mb.go.activeInHierarchy)
            {
                mb.isOn = true; Send(mb, "OnEnable"); QueueStart(mb);
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.Alive || !mb.awoken || !mb.go.activeInHierarchy) return;
            if (mb.enabled && !mb.isOn) { mb.isOn = true; Send(mb, "OnEnable"); QueueStart(mb); }
            else if (!mb.enabled && mb.isOn) { mb.isOn = false; Send(mb, "OnDisable"); }
        }

        internal static void ActiveChanged(GameObject root, bool nowActive)
        {
            foreach (var g in Tree(root, false).ToArray())
                foreach (var mb in g.comps.OfType<MonoBehaviour>().ToArray())
                {
                    if (!mb.Alive) continue;
                    if (nowActive) { if (g.activeInHierarchy && building == 0) AwakeEnable(mb); }
                    else
                    {
                        StopRoutines(mb, c => true);
                        if (mb.isOn) { mb.isOn = false; Send(mb, "OnDisable"); }
                    }
                }
        }

        internal static Component AddComponent(GameObject g, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract) { Debug.LogError("AddComponent: bad type " + type); return null; }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (t != null && g.GetComponent(t) == null) AddComponent(g, t);
            Component c;
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(g.tr)) return g.tr;
                c = ReplaceTransform(g, (Transform)Activator.CreateInstance(type, true));
            }
            else
            {
                c = (Component)Activator.CreateInstance(type, true);
                c.go = g; g.comps.Add(c);
            }
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
                if (g.activeInHierarchy && building == 0) AwakeEnable(mb);
            }
            return c;
        }

        static Transform ReplaceTransform(GameObject g, Transform n)
        {
            var o = g.tr;
            n.go = g; n.p = o.p; n.lr = o.lr; n.ls = o.ls; n.LP = o.lp;
            n.kids.AddRange(o.kids); foreach (var k in n.kids) k.p = n;
            if (o.p != null) o.p.kids[o.p.kids.IndexOf(o)] = n;
            g.comps[g.comps.IndexOf(o)] = n; g.tr = n;
            o.destroyed = true;
            return n;
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out var m)) return m;
            const BindingFlags F = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                var cands = t.GetMethods(F).Where(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length <= 1).ToArray();
                m = cands.FirstOrDefault(x => x.GetParameters().Length == argc) ?? cands.FirstOrDefault();
            }
            return methods[(type, name, argc)] = m;
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
            catch (Exception e) when (e is ArgumentException || e is TargetParameterCountException) { Report(e); }
            return null;
        }

        // calls a method; one that gives an IEnumerator runs as a coroutine of the behaviour
        static void Run(Component c, MethodInfo m, object arg)
        {
            var r = Call(c, m, m.GetParameters().Length == 0 ? null : new[] { arg });
            if (r is IEnumerator it && c is MonoBehaviour mb) StartRoutine(mb, it, null);
        }

        internal static bool Send(Component c, string name, object arg = null, int argc = 0)
        {
            var m = FindMethod(c.GetType(), name, argc);
            if (m == null) return false;
            Run(c, m, arg);
            return true;
        }

        internal static bool Message(GameObject g, string name, object arg)
        {
            bool any = false;
            foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour && c.Alive) any |= Send(c, name, arg, arg == null ? 0 : 1);
            return any;
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            var key = e.GetType().Name + e.Message + e.StackTrace?.Split('\n').FirstOrDefault();
            // Every exception is kept in Exceptions, but one with the same type, message and first
            // stack line is printed only once, whereas Unity logs each occurrence.
            if (reported.Add(key)) Console.Error.WriteLine(e.GetType().FullName + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        // ---- coroutines ----
        internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator it, string method)
        {
            if (it == null) return null;
            if (!mb || !mb.go.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + mb?.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb, it = it, method = method };
            routines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopRoutines(MonoBehaviour mb, Func<Coroutine, bool> which)
        {
            foreach (var c in routines.Where(c => c.owner == (object)mb && !c.done && which(c)).ToArray()) { c.done = true; routines.Remove(c); }
        }

        static bool Ready(Coroutine c)
        {
            switch (c.wait)
            {
                case WaitForSeconds w: return Time.time >= c.until && c.phase < phase;
                case WaitForEndOfFrame _: return false;
                case WWW w: return w.isDone;
                case AsyncOperation a: return a.isDone;
                case Coroutine n: return n.done && c.phase < phase;
                default: return c.phase < phase;
            }
        }

        static void Advance(Coroutine c)
        {
            if (c.done) return;
            bool more = false;
            if (c.owner.Alive)
                try { more = c.it.MoveNext(); }
                catch (Exception e) { Report(e); }
            if (c.done) return;
            if (!more) { Finish(c); return; }
            c.wait = c.it.Current;
            c.phase = phase;
            if (c.wait is WaitForEndOfFrame) c.phase = eofPhase;
            if (c.wait is WaitForSeconds ws) c.until = Time.time + ws.seconds;
            if (c.wait is IEnumerator nested) c.wait = StartRoutine(c.owner, nested, null);
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            routines.Remove(c);
            foreach (var w in routines.Where(r => r.wait == c && !r.done).ToArray()) Advance(w);
        }

        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate) =>
            invokes.Add(new Invocation { mb = mb, name = name, time = Time.time + time, rate = rate });

        // ---- destruction ----
        internal static void ScheduleDestroy(Object o, float t) => destroyQueue.Add(new KeyValuePair<Object, float>(o, Time.time + t));

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject g) DestroyTree(g, true);
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb) { if (mb.isOn) { mb.isOn = false; Send(mb, "OnDisable"); } if (mb.awoken) Send(mb, "OnDestroy"); Drop(mb); }
                c.go.comps.Remove(c); c.destroyed = true;
            }
            else o.destroyed = true;
        }

        static void DestroyTree(GameObject g, bool messages)
        {
            var tree = Tree(g, true).ToArray();
            var mbs = tree.SelectMany(x => x.comps.OfType<MonoBehaviour>()).ToArray();
            if (messages)
            {
                foreach (var mb in mbs) if (mb.isOn && mb.Alive) { mb.isOn = false; Send(mb, "OnDisable"); }
                foreach (var mb in mbs) if (mb.awoken && mb.Alive) Send(mb, "OnDestroy");
            }
            g.tr.p?.kids.Remove(g.tr);
            foreach (var x in tree)
            {
                x.destroyed = true; objects.Remove(x);
                foreach (var c in x.comps) c.destroyed = true;
            }
            foreach (var mb in mbs) Drop(mb);
        }

        static void Drop(MonoBehaviour mb)
        {
            StopRoutines(mb, c => true);
            invokes.RemoveAll(i => i.mb == (object)mb);
            behaviours.Remove(mb);
        }

        // ---- find ----
        internal static GameObject Find(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            bool abs = path[0] == '/';
            var parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            foreach (var g in objects)
            {
                if (g.nm != parts[parts.Length - 1]) continue;
                var t = g.tr;
                int i = parts.Length - 2;
                for (; i >= 0; i--) { t = t.p; if (t == null || t.go.nm != parts[i]) break; }
                // Unity checks only the path's first object for being active: the rest is found as Transform.Find does
                if (i < 0 && (!abs || t.p == null) && t.go.activeInHierarchy) return g;
            }
            return null;
        }

        // ---- instantiate ----
        internal static Object Clone(Object original, Transform parent)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var copy = original.CloneAsset();
                CopyFields(original, copy, null, true);
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(src, map);
            root.nm = src.nm + "(Clone)";
            foreach (var kv in map) if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map, c.GetType().Assembly == typeof(Object).Assembly);
            if (parent != null) root.tr.SetParent(parent, false);
            foreach (var mb in Tree(root, true).SelectMany(x => x.comps.OfType<MonoBehaviour>())) behaviours.Add(mb);
            if (root.activeInHierarchy) ActiveChanged(root, true);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.nm) { self = src.self, layer = src.layer, tag = src.tag };
            map[src] = g;
            if (src.tr is RectTransform sr) { var r = (RectTransform)ReplaceTransform(g, new RectTransform()); r.CopyRect(sr); }
            g.tr.lp = src.tr.lp; g.tr.lr = src.tr.lr; g.tr.ls = src.tr.ls;
            map[src.tr] = g.tr;
            foreach (var c in src.comps)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g; g.comps.Add(n); map[c] = n;
            }
            foreach (var k in src.tr.kids)
            {
                var kg = CloneTree(k.go, map);
                kg.tr.p = g.tr; g.tr.kids.Add(kg.tr);
            }
            return g;
        }

        // Unity copies a script's serialized fields (public or [SerializeField] of a serializable type); engine components keep all their state.
        static void CopyFields(object from, object to, Dictionary<Object, Object> map, bool all, int depth = 0)
        {
            for (var t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!all && (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !Serial(f.FieldType))) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, all, depth));
                }
            if (from is Behaviour b) ((Behaviour)to).on = b.on;
        }

        static bool Serial(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Assembly == typeof(Object).Assembly ||
            t.IsArray && t.GetArrayRank() == 1 && Serial(t.GetElementType()) ||
            t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serial(t.GetGenericArguments()[0]) ||
            t.IsSerializable && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace?.StartsWith("System") != true;

        static object CopyValue(object v, Dictionary<Object, Object> map, bool all, int depth)
        {
            switch (v)
            {
                // A null field holding a serializable plain class stays null in the clone, whereas
                // Unity's serializer gives the clone a new instance of that class.
                case null: return null;
                case Object o: return map != null && map.TryGetValue(o, out var n) ? n : o;
                case string _: case ValueType _: return v;
                // Every UnityEvent field gets a newly constructed event of the same type, so
                // listeners set on the original are not carried over; Unity's Instantiate copies
                // the persistent, inspector-set listeners.
                case UnityEngine.Events.UnityEventBase e: return Activator.CreateInstance(e.GetType(), true);
                case Array a:
                    var na = (Array)a.Clone();
                    if (!a.GetType().GetElementType().IsValueType)
                        for (int i = 0; i < na.Length; i++) na.SetValue(CopyValue(na.GetValue(i), map, all, depth), i);
                    return na;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) nl.Add(CopyValue(x, map, all, depth));
                    return nl;
                default:
                    if (all || depth >= 7 || !Serial(v.GetType())) return all ? v : null;
                    var t = v.GetType();
                    var c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                        ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                    CopyFields(v, c, map, false, depth + 1);
                    return c;
            }
        }

        // ---- scenes ----
        internal static AsyncOperation RequestLoad(string name, int index, LoadSceneMode mode)
        {
            // When SetScenes has given no list, any name is accepted and the index stays -1; Unity
            // refuses to load a scene that is not in the build settings.
            if (index < 0 && scenes.Length > 0 && (index = Array.IndexOf(scenes, name)) < 0)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            if (name == null) name = index >= 0 && index < scenes.Length ? scenes[index] : null;
            if (name == null) { Debug.LogError("Scene with build index " + index + " couldn't be loaded"); return null; }
            pendingName = name; pendingIndex = index; pendingMode = mode;
            return pendingLoad = new AsyncOperation();
        }

        static void FinishLoad()
        {
            var op = pendingLoad; pendingLoad = null;
            if (pendingMode == LoadSceneMode.Single)
                foreach (var g in objects.Where(g => g.tr.p == null && !g.keep).ToArray()) if (!g.destroyed) DestroyTree(g, true);
            activeScene = pendingName; activeIndex = pendingIndex;
            LoadedScenes.Add(pendingName);
            var name = pendingName;
            // No scene file is read: the new scene holds only what the host's SceneLoaded handler
            // builds, and that content's Awake and OnEnable run once the handler returns, as in
            // Build.
            Build(() => SceneLoaded?.Invoke(name));
            op.isDone = true;
            SceneManager.RaiseLoaded(pendingMode);
        }
    }
}
