// Stand-in for the LeanTween plug-in (tweens): real tweens over the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
    internal GameObject target;
    internal float duration, elapsed;
    internal Action<float> apply;
    internal Func<float, float> ease = t => t;
    internal Action onComplete;
    internal bool ignoreTimeScale;

    public LTDescr setEaseOutBack() { ease = t => { const float c = 1.70158f; t -= 1; return 1 + (c + 1) * t * t * t + c * t * t; }; return this; }
    public LTDescr setEaseInBack() { ease = t => { const float c = 1.70158f; return (c + 1) * t * t * t - c * t * t; }; return this; }
    public LTDescr setEaseOutBounce() { ease = Bounce; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setIgnoreTimeScale(bool ignore) { ignoreTimeScale = ignore; return this; }

    static float Bounce(float t)
    {
        if (t < 1 / 2.75f) return 7.5625f * t * t;
        if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
        if (t < 2.5 / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return 7.5625f * t * t + 0.984375f;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LTDescr Add(GameObject target, float time, Action<float> apply)
    {
        Engine.OnFrame -= Update;
        Engine.OnFrame += Update;
        var d = new LTDescr { target = target, duration = time, apply = apply };
        tweens.Add(d);
        return d;
    }

    static Action<float> Between(Func<Vector3> from, Vector3 to, Action<Vector3> set)
    {
        Vector3? start = null;
        return t => { start ??= from(); set(Vector3.Lerp(start.Value, to, t)); };
    }
    static Action<float> Between(Func<float> from, float to, Action<float> set)
    {
        float? start = null;
        return t => { start ??= from(); set(start.Value + (to - start.Value) * t); };
    }

    public static LTDescr scale(GameObject go, Vector3 to, float time) => Add(go, time, Between(() => go.transform.localScale, to, v => go.transform.localScale = v));
    public static LTDescr moveX(GameObject go, float to, float time) => Add(go, time, Between(() => go.transform.position.x, to, x => { Vector3 p = go.transform.position; p.x = x; go.transform.position = p; }));
    public static LTDescr moveLocalX(GameObject go, float to, float time) => Add(go, time, Between(() => go.transform.localPosition.x, to, x => go.transform.localPosition.x = x));
    public static LTDescr alphaCanvas(CanvasGroup group, float to, float time) => Add(group.gameObject, time, Between(() => group.alpha, to, a => group.alpha = a));

    public static void cancel(GameObject go) => tweens.RemoveAll(d => d.target == go);

    static void Update(float dt)
    {
        foreach (LTDescr d in tweens.ToArray())
        {
            if (!tweens.Contains(d)) continue;
            if (d.target == null) { tweens.Remove(d); continue; }
            d.elapsed += d.ignoreTimeScale ? dt : dt * Time.timeScale;
            float t = d.duration <= 0 ? 1 : Math.Min(1, d.elapsed / d.duration);
            d.apply(t >= 1 ? 1 : d.ease(t));
            if (t < 1) continue;
            tweens.Remove(d);
            // An exception from onComplete is logged and the loop goes on to the other tweens;
            // real LeanTween does not catch it.
            try { d.onComplete?.Invoke(); }
            catch (Exception e) { Engine.LogException(e); }
        }
    }
}
