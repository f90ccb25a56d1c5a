// Stand-in for the LeanTween tween library (global namespace: LeanTween, LTDescr, LTSeq): the tweens
// move their target's local position, rotation or scale to the goal over their time (after their
// delay) on the frame loop, driven by one "~LeanTween" object as the library does; a sequence runs its
// steps one after another.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
    private static readonly List<LTDescr> running = new List<LTDescr>();
    private static LeanTweenDriver driver;

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) =>
        Add(new LTDescr(gameObject, LTDescr.Kind.MoveLocal, to, time));

    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time) =>
        Add(new LTDescr(gameObject, LTDescr.Kind.RotateLocal, to, time));

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) =>
        Add(new LTDescr(gameObject, LTDescr.Kind.Scale, to, time));

    public static LTSeq sequence(bool initSequence = true) => new LTSeq();

    internal static LTDescr Add(LTDescr tween)
    {
        if (driver == null)
        {
            // The frame loop was reset (or never had the driver): tweens of the old scene are gone.
            running.Clear();
            GameObject holder = new GameObject("~LeanTween");
            driver = holder.AddComponent<LeanTweenDriver>();
        }
        running.Add(tween);
        return tween;
    }

    internal static void Tick(float deltaTime)
    {
        foreach (LTDescr tween in running.ToArray())
        {
            if (tween.Advance(deltaTime))
            {
                running.Remove(tween);
            }
        }
    }
}

internal class LeanTweenDriver : MonoBehaviour
{
    private void Update()
    {
        LeanTween.Tick(Time.deltaTime);
    }
}

public class LTDescr
{
    internal enum Kind
    {
        MoveLocal,
        RotateLocal,
        Scale,
        Call
    }

    private readonly GameObject target;
    private readonly Kind kind;
    private readonly Vector3 to;
    private Vector3 from;
    private bool started;
    private float passed;
    private Func<float, float> ease = t => t;
    private readonly Action call;

    internal LTDescr(GameObject target, Kind kind, Vector3 to, float time)
    {
        this.target = target;
        this.kind = kind;
        this.to = to;
        this.time = time;
    }

    internal LTDescr(Action call, float delay)
    {
        kind = Kind.Call;
        this.call = call;
        this.delay = delay;
    }

    internal float time { get; }
    internal float delay { get; set; }

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    public LTDescr setEaseOutQuint()
    {
        ease = t => 1f - Mathf.Pow(1f - t, 5f);
        return this;
    }

    // One frame; true when the tween is over.
    internal bool Advance(float deltaTime)
    {
        if (kind != Kind.Call && target == null)
        {
            return true;
        }
        if (!started)
        {
            delay -= deltaTime;
            if (delay > 0f)
            {
                return false;
            }
            started = true;
            if (kind == Kind.Call)
            {
                call?.Invoke();
                return true;
            }
            from = Current();
        }
        else
        {
            passed += deltaTime;
        }
        float ratio = time <= 0f ? 1f : Mathf.Clamp01(passed / time);
        Set(Vector3.LerpUnclamped(from, to, ratio >= 1f ? 1f : ease(ratio)));
        return ratio >= 1f;
    }

    private Vector3 Current()
    {
        Transform t = target.transform;
        switch (kind)
        {
            case Kind.MoveLocal: return t.localPosition;
            case Kind.RotateLocal: return t.localEulerAngles;
            default: return t.localScale;
        }
    }

    private void Set(Vector3 value)
    {
        Transform t = target.transform;
        switch (kind)
        {
            case Kind.MoveLocal:
                t.localPosition = value;
                break;
            case Kind.RotateLocal:
                t.localEulerAngles = value;
                break;
            default:
                t.localScale = value;
                break;
        }
    }
}

public class LTSeq
{
    private float totalDelay;

    // A pause before the next step.
    public LTSeq append(float delay)
    {
        totalDelay += delay;
        return this;
    }

    // The tween starts once the steps before it are done.
    public LTSeq append(LTDescr tween)
    {
        tween.delay += totalDelay;
        totalDelay += tween.time;
        return this;
    }

    // The callback runs once the steps before it are done.
    public LTSeq append(Action callback)
    {
        LeanTween.Add(new LTDescr(callback, totalDelay));
        return this;
    }
}
