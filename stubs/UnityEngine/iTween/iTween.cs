// Stand-in for the iTween tweening library (global iTween): Hash and the MoveTo/ScaleTo/RotateTo/FadeTo/ValueTo tweens, run by the player loop.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only these six curves exist here, and an easetype naming another of iTween's curves falls
    /// back through Parse to easeOutExpo, iTween's default; iTween itself would use the named
    /// curve.
    /// </summary>
    public enum EaseType { linear, easeInExpo, easeOutExpo, easeInBack, easeOutBack, easeOutElastic }
    public enum LoopType { none, loop, pingPong }

    string kind; Hashtable args; float time, delay, elapsed; EaseType ease; LoopType loopType; bool started;
    float[] from, to;

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }
    public static void FadeTo(GameObject target, Hashtable args) { Launch(target, "fade", args); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "value", args); }

    // Stops every running tween.
    public static void Stop() { foreach (iTween t in UnityStandIn.Engine.FindAll<iTween>()) End(t); }

    static void End(iTween t) { t.enabled = false; Destroy(t); }

    static void Launch(GameObject target, string kind, Hashtable args)
    {
        var h = new Hashtable();
        foreach (DictionaryEntry e in args) h[e.Key.ToString().ToLower()] = e.Value;
        // A new tween of the same kind replaces the running one (value tweens run side by side).
        if (kind != "value") foreach (iTween old in target.GetComponents<iTween>()) if (old.kind == kind) End(old);
        iTween t = target.AddComponent<iTween>();
        t.kind = kind; t.args = h;
        // A speed argument is not read here, so time stays 1 second unless given; iTween derives
        // the duration from speed when it is set.
        t.time = F(h["time"], 1f); t.delay = F(h["delay"], 0f);
        t.ease = Parse(h["easetype"], EaseType.easeOutExpo);
        t.loopType = Parse(h["looptype"], LoopType.none);
    }

    static float F(object o, float def) { return o == null ? def : Convert.ToSingle(o); }
    static T Parse<T>(object o, T def) where T : struct
    {
        T v;
        if (o is T) return (T)o;
        return o != null && Enum.TryParse(o.ToString(), true, out v) ? v : def;
    }

    void Update()
    {
        if (kind == null) return;
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        if (!started) { started = true; Begin(); Call("onstart", null); }
        float p = time > 0 ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
        if (p < 1f)
        {
            float e = Ease(p);
            var v = new float[from.Length];
            for (int i = 0; i < v.Length; i++) v[i] = from[i] + (to[i] - from[i]) * e;
            Apply(v);
            return;
        }
        Apply(to);
        if (loopType == LoopType.none) End(this);
        else { elapsed = 0; if (loopType == LoopType.pingPong) { var s = from; from = to; to = s; } }
        Call("oncomplete", null);
    }

    // Start values are taken when the tween starts (after its delay); absent axes keep their value.
    void Begin()
    {
        switch (kind)
        {
            // Moves in world space only: iTween's islocal and path arguments are not read here.
            case "move": from = Arr(transform.position); to = Target("position", from); break;
            case "scale": from = Arr(transform.localScale); to = Target("scale", from); break;
            case "rotate":
                from = Arr(transform.eulerAngles); to = Target("rotation", from);
                for (int i = 0; i < 3; i++) to[i] = from[i] + ((to[i] - from[i]) % 360f + 540f) % 360f - 180f; // shortest way round
                break;
            case "fade": from = new[] { Alpha() }; to = new[] { F(args["alpha"] ?? args["amount"], 0f) }; break;
            default: from = Arr(args["from"]); to = Arr(args["to"]); break;
        }
    }

    float[] Target(string key, float[] current)
    {
        object o = args[key];
        if (o is Transform) o = key == "position" ? ((Transform)o).position : key == "scale" ? ((Transform)o).localScale : ((Transform)o).eulerAngles;
        if (o != null) return Arr(o);
        return new[] { F(args["x"], current[0]), F(args["y"], current[1]), F(args["z"], current[2]) };
    }

    static float[] Arr(object o)
    {
        if (o is Vector3) { var v = (Vector3)o; return new[] { v.x, v.y, v.z }; }
        if (o is Vector2) { var v = (Vector2)o; return new[] { v.x, v.y }; }
        if (o is Color) { var c = (Color)o; return new[] { c.r, c.g, c.b, c.a }; }
        return new[] { F(o, 0f) };
    }

    void Apply(float[] v)
    {
        switch (kind)
        {
            case "move": transform.position = new Vector3(v[0], v[1], v[2]); break;
            case "scale": transform.localScale = new Vector3(v[0], v[1], v[2]); break;
            case "rotate": transform.eulerAngles = new Vector3(v[0], v[1], v[2]); break;
            case "fade": SetAlpha(v[0]); break;
            default:
                object f = args["from"];
                Call("onupdate", f is Vector3 ? new Vector3(v[0], v[1], v[2]) : f is Vector2 ? new Vector2(v[0], v[1])
                    : f is Color ? new Color(v[0], v[1], v[2], v[3]) : (object)v[0]);
                return;
        }
        Call("onupdate", null);
    }

    bool Children { get { return args["includechildren"] == null || (bool)args["includechildren"]; } }

    float Alpha()
    {
        Renderer[] r = Children ? GetComponentsInChildren<Renderer>() : GetComponents<Renderer>();
        if (r.Length > 0 && r[0].material != null) return r[0].material.color.a;
        Graphic g = GetComponent<Graphic>();
        return g != null ? g.color.a : 1f;
    }

    void SetAlpha(float a)
    {
        foreach (Renderer r in Children ? GetComponentsInChildren<Renderer>() : GetComponents<Renderer>())
            if (r.material != null) { Color c = r.material.color; c.a = a; r.material.color = c; }
        // UI Graphics are faded too, which iTween's FadeTo does not do; it works on renderers,
        // lights and legacy GUI elements.
        foreach (Graphic g in Children ? GetComponentsInChildren<Graphic>() : GetComponents<Graphic>()) { Color c = g.color; c.a = a; g.color = c; }
    }

    // Calls a method by name on "<name>target" (default: the tweened object) with the value or "<name>params".
    void Call(string name, object value)
    {
        var method = args[name] as string;
        if (method == null) return;
        GameObject target = args[name + "target"] as GameObject ?? gameObject;
        target.SendMessage(method, value ?? args[name + "params"], SendMessageOptions.DontRequireReceiver);
    }

    float Ease(float t)
    {
        const float s = 1.70158f;
        switch (ease)
        {
            case EaseType.linear: return t;
            case EaseType.easeInExpo: return Mathf.Pow(2f, 10f * (t - 1f));
            case EaseType.easeOutExpo: return 1f - Mathf.Pow(2f, -10f * t);
            case EaseType.easeInBack: return t * t * ((s + 1f) * t - s);
            case EaseType.easeOutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
            default: return t == 0f ? 0f : Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * (2f * Mathf.PI) / 0.3f) + 1f; // easeOutElastic
        }
    }
}
