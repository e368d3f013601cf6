// Stand-in for the LeanTween tweening library: the few tweens the game uses, run over game time
// with linear easing by a hidden "~LeanTween" object's Update.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each tween reads its start value on the first advance after it is made, writes the end value and
/// completes at once when its time is zero or less, and ends without its completion calls once its
/// target is destroyed.
/// </summary>
public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static LeanTweenRunner runner;

    public static LTDescr alphaCanvas(CanvasGroup group, float to, float time)
    {
        return Add(group.gameObject, time,
            () => new Vector3(group.alpha, 0, 0),
            from => new Vector3(to, 0, 0),
            v => group.alpha = v.x);
    }

    public static LTDescr scale(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        return Add(go, time, () => t.localScale, from => to, v => t.localScale = v);
    }

    public static LTDescr moveLocal(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        return Add(go, time, () => t.localPosition, from => to, v => t.localPosition = v);
    }

    public static LTDescr moveLocalX(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        return Add(go, time,
            () => new Vector3(t.localPosition.x, 0, 0),
            from => new Vector3(to, 0, 0),
            v => { Vector3 p = t.localPosition; p.x = v.x; t.localPosition = p; });
    }

    public static LTDescr moveLocalY(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        return Add(go, time,
            () => new Vector3(t.localPosition.y, 0, 0),
            from => new Vector3(to, 0, 0),
            v => { Vector3 p = t.localPosition; p.y = v.x; t.localPosition = p; });
    }

    /// <summary>Turns the local Euler angles to these, each axis the short way round.</summary>
    public static LTDescr rotateLocal(GameObject go, Vector3 to, float time)
    {
        Transform t = go.transform;
        return Add(go, time,
            () => t.localEulerAngles,
            from => new Vector3(Closest(from.x, to.x), Closest(from.y, to.y), Closest(from.z, to.z)),
            v => t.localEulerAngles = v);
    }

    /// <summary>Turns the local Z angle to this one, the short way round.</summary>
    public static LTDescr rotateZ(GameObject go, float to, float time)
    {
        Transform t = go.transform;
        return Add(go, time,
            () => new Vector3(t.localEulerAngles.z, 0, 0),
            from => new Vector3(Closest(from.x, to), 0, 0),
            v => { Vector3 e = t.localEulerAngles; e.z = v.x; t.localEulerAngles = e; });
    }

    /// <summary>Stops this object's tweens where they are, without their completion calls.</summary>
    public static void cancel(GameObject go)
    {
        foreach (LTDescr tween in tweens)
        {
            if (tween.target == go)
                tween.done = true;
        }
        tweens.RemoveAll(tween => tween.done);
    }

    static float Closest(float from, float to)
    {
        return from + Mathf.DeltaAngle(from, to);
    }

    static LTDescr Add(GameObject go, float time, Func<Vector3> get, Func<Vector3, Vector3> target, Action<Vector3> set)
    {
        if (runner == null)
        {
            var holder = new GameObject("~LeanTween");
            UnityEngine.Object.DontDestroyOnLoad(holder);
            runner = holder.AddComponent<LeanTweenRunner>();
        }
        var tween = new LTDescr(go, time, get, target, set);
        tweens.Add(tween);
        return tween;
    }

    /// <summary>Advances every running tween; tweens started meanwhile begin next time.</summary>
    internal static void Advance(float deltaTime)
    {
        foreach (LTDescr tween in tweens.ToArray())
            tween.Advance(deltaTime);
        tweens.RemoveAll(tween => tween.done);
    }
}

/// <summary>One running tween.</summary>
public class LTDescr
{
    internal readonly GameObject target;
    internal bool done;

    readonly float time;
    readonly Func<Vector3> get;
    readonly Func<Vector3, Vector3> makeTo;
    readonly Action<Vector3> set;
    Vector3 from;
    Vector3 to;
    bool started;
    float elapsed;
    /// <summary>Legs still to run, counting the current one; -1 runs for ever.</summary>
    int legs = 1;
    bool forward = true;
    Action onComplete;
    Action<object> onCompleteWithParam;

    internal LTDescr(GameObject target, float time, Func<Vector3> get, Func<Vector3, Vector3> makeTo, Action<Vector3> set)
    {
        this.target = target;
        this.time = time;
        this.get = get;
        this.makeTo = makeTo;
        this.set = set;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setOnComplete(Action<object> onComplete)
    {
        onCompleteWithParam = onComplete;
        return this;
    }

    /// <summary>Goes to the end value and back again, for ever.</summary>
    public LTDescr setLoopPingPong()
    {
        legs = -1;
        return this;
    }

    /// <summary>Goes to the end value and back again, this many times.</summary>
    public LTDescr setLoopPingPong(int loops)
    {
        legs = loops > 0 ? loops * 2 : -1;
        return this;
    }

    internal void Advance(float deltaTime)
    {
        if (done)
            return;
        if (target == null)
        {
            done = true;
            return;
        }
        if (!started)
        {
            started = true;
            from = get();
            to = makeTo(from);
        }
        if (time <= 0)
        {
            set(to);
            Complete();
            return;
        }
        elapsed += deltaTime;
        while (elapsed >= time)
        {
            if (legs == 1)
            {
                set(forward ? to : from);
                Complete();
                return;
            }
            elapsed -= time;
            if (legs > 0)
                legs--;
            forward = !forward;
        }
        float k = elapsed / time;
        set(forward ? Vector3.Lerp(from, to, k) : Vector3.Lerp(to, from, k));
    }

    void Complete()
    {
        done = true;
        if (onComplete != null)
            onComplete();
        if (onCompleteWithParam != null)
            onCompleteWithParam(null);
    }
}

/// <summary>The hidden object's script that runs the tweens each frame.</summary>
internal class LeanTweenRunner : MonoBehaviour
{
    void Update()
    {
        LeanTween.Advance(Time.deltaTime);
    }
}
