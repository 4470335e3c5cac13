// Part of the stand-in for the Unity engine: the LeanTween tweening library (scale, colour, alpha on the engine clock) and the DG.Tweening namespace.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only completion callbacks and ping-pong loops can be set here, and progress is always linear;
/// LeanTween's LTDescr also has setters such as setEase and setDelay.
/// </summary>
public class LTDescr
{
    internal GameObject target;
    internal int kind;
    internal Vector3 fromScale;
    internal Vector3 toScale;
    internal Color fromColor;
    internal Color toColor;
    internal double start;
    internal float time;
    internal int loops;
    internal bool back;
    internal Action onComplete;

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    // Back and forth `loops` times (int.MaxValue or less than 1: until cancelled).
    public LTDescr setLoopPingPong(int loops)
    {
        this.loops = loops < 1 ? int.MaxValue : loops;
        return this;
    }

    internal void Apply(float t)
    {
        if (back)
        {
            t = 1f - t;
        }
        if (kind == LeanTween.Scale)
        {
            target.transform.localScale = Vector3.Lerp(fromScale, toScale, t);
            return;
        }
        Graphic g = target.GetComponent<Graphic>();
        if (g != null)
        {
            Color c = Color.Lerp(fromColor, toColor, t);
            if (kind == LeanTween.Alpha)
            {
                c = g.color;
                c.a = fromColor.a + (toColor.a - fromColor.a) * t;
            }
            g.color = c;
        }
    }
}

public class LeanTween
{
    internal const int Scale = 0;
    internal const int Tint = 1;
    internal const int Alpha = 2;
    static List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        LTDescr d = Add(gameObject, Scale, time);
        d.fromScale = gameObject.transform.localScale;
        d.toScale = to;
        return d;
    }

    public static LTDescr color(RectTransform rectTrans, Color to, float time)
    {
        LTDescr d = Add(rectTrans.gameObject, Tint, time);
        d.toColor = to;
        return d;
    }

    public static LTDescr alpha(RectTransform rectTrans, float to, float time)
    {
        LTDescr d = Add(rectTrans.gameObject, Alpha, time);
        d.toColor = d.fromColor;
        d.toColor.a = to;
        return d;
    }

    public static void cancel(GameObject gameObject)
    {
        tweens.RemoveAll(delegate(LTDescr d) { return ReferenceEquals(d.target, gameObject); });
    }

    public static void cancel(RectTransform rectTrans)
    {
        cancel(rectTrans.gameObject);
    }

    static LTDescr Add(GameObject target, int kind, float time)
    {
        LTDescr d = new LTDescr();
        d.target = target;
        d.kind = kind;
        d.time = time;
        d.start = Engine.clock;
        d.loops = 0;
        Graphic g = target.GetComponent<Graphic>();
        d.fromColor = g != null ? g.color : Color.white;
        tweens.Add(d);
        return d;
    }

    internal static void Clear()
    {
        tweens.Clear();
    }

    // Each frame: moves every tween; a finished one calls its OnComplete (a ping-pong turns back until its loops are used).
    internal static void Run()
    {
        foreach (LTDescr d in tweens.ToArray())
        {
            if (!tweens.Contains(d))
            {
                continue;
            }
            if (d.target == null)
            {
                tweens.Remove(d);
                continue;
            }
            float t = d.time <= 0f ? 1f : Mathf.Clamp01((float)((Engine.clock - d.start) / d.time + 1e-6));
            d.Apply(t);
            if (t < 1f)
            {
                continue;
            }
            if (d.loops > 0)
            {
                d.start = d.time <= 0f ? Engine.clock : d.start + d.time;
                if (d.back && d.loops != int.MaxValue)
                {
                    d.loops--;
                }
                d.back = !d.back;
                if (d.loops > 0 || d.back)
                {
                    continue;
                }
            }
            tweens.Remove(d);
            if (d.onComplete != null)
            {
                try
                {
                    d.onComplete();
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                }
            }
        }
    }
}

namespace DG.Tweening
{
    // Only `using DG.Tweening;` appears in the sources; this keeps the namespace in existence.
    internal static class Placeholder
    {
    }
}
