// Stand-in for the uTween components (UTweener, UTweenAlpha/Color/Position/Rotation/Scale): while enabled, play Form -> To over Duration, then stop.
using UnityEngine;
using UnityEngine.UI;

public abstract class UTweener : MonoBehaviour
{
    public float Duration = 1f;
    float elapsed;

    void OnEnable() { ReSetToStart(); }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = Duration > 0f ? Mathf.Clamp01(elapsed / Duration) : 1f;
        Sample(t);
        if (t >= 1f) enabled = false;
    }

    public void ReSetToStart() { elapsed = 0f; Sample(0f); }

    protected abstract void Sample(float t);
}

public class UTweenAlpha : UTweener
{
    public float Form = 0f, To = 1f;
    protected override void Sample(float t)
    {
        Graphic g = GetComponent<Graphic>();
        if (g != null) { Color c = g.color; c.a = Mathf.Lerp(Form, To, t); g.color = c; }
    }
}

public class UTweenColor : UTweener
{
    public Color Form = Color.white, To = Color.white;
    protected override void Sample(float t) { Graphic g = GetComponent<Graphic>(); if (g != null) g.color = Color.Lerp(Form, To, t); }
}

public class UTweenPosition : UTweener
{
    public Vector3 Form, To;
    protected override void Sample(float t) { transform.localPosition = Vector3.Lerp(Form, To, t); }
}

public class UTweenRotation : UTweener
{
    public Vector3 Form, To;
    protected override void Sample(float t) { transform.localEulerAngles = Vector3.Lerp(Form, To, t); }
}

public class UTweenScale : UTweener
{
    public Vector3 Form = Vector3.one, To = Vector3.one;
    protected override void Sample(float t) { transform.localScale = Vector3.Lerp(Form, To, t); }
}
