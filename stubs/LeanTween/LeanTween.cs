// Working replacement for LeanTween: the tweens the game's scripts start, advanced on the engine stand-in's frames; not the real LeanTween.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType { linear, easeOutBack, easeOutElastic, easeShake, once }

public class LTDescr
{
    internal enum Kind { Move, MoveRect, MoveLocalX, MoveLocalY, Rotate, RotateRect, RotateZ, Scale, Value, AlphaText, Delayed }

    public float delay;

    internal Kind kind;
    internal GameObject owner;          // null for delayedCall
    internal Transform trans;
    internal Vector3 from, to, diff;    // one-value tweens use x
    internal float time, passed;
    internal int frame;
    internal bool started, done, backwards, pingPong, local, ignoreTimeScale;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal AnimationCurve curve;
    internal Action onComplete;
    internal Action<object> onCompleteObj;
    internal Action<float> onValue;
    internal Text text;

    internal LTDescr(Kind kind, GameObject owner, float time) { this.kind = kind; this.owner = owner; this.time = time; if (owner != null) trans = owner.transform; }

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; curve = null; return this; }
    public LTDescr setEase(AnimationCurve easeCurve) { if (easeCurve != null) curve = easeCurve; return this; }
    public LTDescr setLoopPingPong() { pingPong = true; return this; }
    /// <summary>
    /// The argument is ignored, so any loop type only turns ping-pong off and the tween plays once;
    /// LeanTween stores the given type, so clamp or pingPong there keep looping.
    /// </summary>
    public LTDescr setLoopType(LeanTweenType loopType) { pingPong = false; return this; }
    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setMoveLocal() { local = true; return this; }
    public LTDescr setRotateLocal() { local = true; return this; }
    public LTDescr setIgnoreTimeScale(bool useUnScaledTime) { ignoreTimeScale = useUnScaledTime; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

    static float DeltaAngle(float a, float b) { float d = (b - a) % 360f; if (d > 180f) d -= 360f; else if (d < -180f) d += 360f; return d; }

    void Init()
    {
        switch (kind)
        {
            case Kind.Move: from = local ? trans.localPosition : trans.position; break;
            case Kind.MoveRect: from = ((RectTransform)trans).anchoredPosition3D; break;
            case Kind.MoveLocalX: from.x = trans.localPosition.x; break;
            case Kind.MoveLocalY: from.x = trans.localPosition.y; break;
            case Kind.Rotate: from = local ? trans.localEulerAngles : trans.eulerAngles; break;
            case Kind.RotateRect: from = trans.localEulerAngles; break;
            case Kind.RotateZ: from.x = (local ? trans.localEulerAngles : trans.eulerAngles).z; break;
            case Kind.Scale: from = trans.localScale; break;
            case Kind.AlphaText: text = trans.GetComponent<Text>(); if (text != null) from.x = text.color.a; break;
        }
        diff = to - from;
        if (kind == Kind.Rotate || kind == Kind.RotateRect || kind == Kind.RotateZ)
            diff = new Vector3(DeltaAngle(from.x, to.x), DeltaAngle(from.y, to.y), DeltaAngle(from.z, to.z));
    }

    float Ease(float t)
    {
        if (curve != null) return curve.Evaluate(t);
        switch (ease)
        {
            case LeanTweenType.easeOutBack:
                { const float s = 1.70158f; t -= 1f; return t * t * ((s + 1f) * t + s) + 1f; }
            case LeanTweenType.easeOutElastic:
                if (t <= 0f) return 0f;
                if (t >= 1f) return 1f;
                return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075) * 2 * Math.PI / 0.3) + 1);
            case LeanTweenType.easeShake: // swings to +diff, to -diff and back to the start
                return (float)Math.Sin(2 * Math.PI * t);
            default: return t;
        }
    }

    void Apply(float r)
    {
        Vector3 v = r == 1f ? to : r == 0f ? from : from + diff * r;
        switch (kind)
        {
            case Kind.Move: if (local) trans.localPosition = v; else trans.position = v; break;
            case Kind.MoveRect: ((RectTransform)trans).anchoredPosition3D = v; break;
            case Kind.MoveLocalX: { Vector3 p = trans.localPosition; p.x = v.x; trans.localPosition = p; break; }
            case Kind.MoveLocalY: { Vector3 p = trans.localPosition; p.y = v.x; trans.localPosition = p; break; }
            case Kind.Rotate: if (local) trans.localEulerAngles = v; else trans.eulerAngles = v; break;
            case Kind.RotateRect: trans.localEulerAngles = v; break;
            case Kind.RotateZ:
                {
                    Vector3 e = local ? trans.localEulerAngles : trans.eulerAngles; e.z = v.x;
                    if (local) trans.localEulerAngles = e; else trans.eulerAngles = e;
                    break;
                }
            case Kind.Scale: trans.localScale = v; break;
            case Kind.Value: if (onValue != null) onValue(v.x); break;
            case Kind.AlphaText: if (text != null) { Color c = text.color; c.a = v.x; text.color = c; } break;
        }
    }

    internal void Step(float dt)
    {
        if (owner == null && kind != Kind.Delayed) { done = true; return; } // its object was destroyed
        if (delay > 0f)
        {
            delay -= dt;
            if (delay > 0f) return;
            dt = -delay;
            delay = 0f;
        }
        if (!started) { started = true; Init(); }
        passed += dt;
        if (passed >= time)
        {
            if (!pingPong || time <= 0f)
            {
                float end = curve != null ? curve.Evaluate(1f) : ease == LeanTweenType.easeShake ? 0f : 1f;
                Apply(end);
                done = true;
                if (onComplete != null) onComplete();
                if (onCompleteObj != null) onCompleteObj(null);
                return;
            }
            int flips = (int)(passed / time);
            passed = Math.Max(0f, passed - flips * time);
            if (flips % 2 == 1) backwards = !backwards;
        }
        float t = passed / time;
        Apply(Ease(backwards ? 1f - t : t));
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static LeanTweenDriver driver;

    static LTDescr Add(LTDescr d, Vector3 to)
    {
        if (driver == null) // first use, or the engine was reset: start afresh
        {
            tweens.Clear();
            GameObject go = new GameObject("~LeanTween");
            UnityEngine.Object.DontDestroyOnLoad(go);
            driver = go.AddComponent<LeanTweenDriver>();
        }
        d.to = to;
        d.frame = Time.frameCount;
        tweens.Add(d);
        return d;
    }

    internal static void Advance()
    {
        // Tweens started this frame (also from callbacks below) begin on the next one.
        for (int i = 0; i < tweens.Count; i++)
        {
            LTDescr d = tweens[i];
            if (d.done || d.frame == Time.frameCount) continue;
            // An exception from a tween or its callbacks is logged and ends only that tween while
            // the rest go on; LeanTween's own update loop does not catch it.
            try { d.Step(d.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime); }
            catch (Exception e) { d.done = true; Debug.LogError("LeanTween: " + e); }
        }
        tweens.RemoveAll(d => d.done);
    }

    static Vector3 X(float v) { return new Vector3(v, 0f, 0f); }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time) { return Add(new LTDescr(LTDescr.Kind.Move, gameObject, time), to); }
    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time) { return Add(new LTDescr(LTDescr.Kind.MoveRect, rectTrans.gameObject, time), to); }
    public static LTDescr moveLocalX(GameObject gameObject, float to, float time) { return Add(new LTDescr(LTDescr.Kind.MoveLocalX, gameObject, time), X(to)); }
    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) { return Add(new LTDescr(LTDescr.Kind.MoveLocalY, gameObject, time), X(to)); }
    public static LTDescr rotate(GameObject gameObject, Vector3 to, float time) { return Add(new LTDescr(LTDescr.Kind.Rotate, gameObject, time), to); }
    public static LTDescr rotate(RectTransform rectTrans, Vector3 to, float time) { return Add(new LTDescr(LTDescr.Kind.RotateRect, rectTrans.gameObject, time), to); }
    public static LTDescr rotateZ(GameObject gameObject, float to, float time) { return Add(new LTDescr(LTDescr.Kind.RotateZ, gameObject, time), X(to)); }
    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) { return Add(new LTDescr(LTDescr.Kind.Scale, gameObject, time), to); }
    public static LTDescr scale(RectTransform rectTrans, Vector3 to, float time) { return Add(new LTDescr(LTDescr.Kind.Scale, rectTrans.gameObject, time), to); }
    public static LTDescr alphaText(RectTransform rectTransform, float to, float time) { return Add(new LTDescr(LTDescr.Kind.AlphaText, rectTransform.gameObject, time), X(to)); }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        LTDescr d = new LTDescr(LTDescr.Kind.Value, gameObject, time) { onValue = callOnUpdate };
        d.from = X(from);
        return Add(d, X(to));
    }

    public static LTDescr delayedCall(float delayTime, Action<object> callback)
    {
        return Add(new LTDescr(LTDescr.Kind.Delayed, null, delayTime) { onCompleteObj = callback }, Vector3.zero);
    }

    public static void cancel(GameObject gameObject)
    {
        if (ReferenceEquals(gameObject, null)) return;
        foreach (LTDescr d in tweens) if (ReferenceEquals(d.owner, gameObject)) d.done = true;
    }

    public static bool isTweening(GameObject gameObject)
    {
        if (ReferenceEquals(gameObject, null)) return false;
        foreach (LTDescr d in tweens) if (!d.done && ReferenceEquals(d.owner, gameObject)) return true;
        return false;
    }
}

// Hidden driver: advances every tween once per engine frame.
internal sealed class LeanTweenDriver : MonoBehaviour
{
    void Update() { LeanTween.Advance(); }
}
