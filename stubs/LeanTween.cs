// Stand-in for the LeanTween tween library: a small working replacement of the members that the
// game calls, run by the engine's frames.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LTDescr
{
    public int id;
    internal GameObject target;
    internal float duration, elapsed;
    internal int loops = 1;
    internal bool pingPong;
    internal Action<float> apply;
    internal Action onComplete;

    /// <summary>
    /// LeanTween's LTDescr also offers easing, delay and completion setters; only the loop count
    /// and ping-pong exist here.
    /// </summary>
    public LTDescr setLoopCount(int count)
    {
        loops = count;
        return this;
    }

    public LTDescr setLoopPingPong(int count)
    {
        pingPong = true;
        return setLoopCount(count);
    }
}

public static class LeanTween
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();
    private static int lastId;

    static LeanTween()
    {
        Engine.onFrame += Update;
    }

    public static void cancel(GameObject target) => tweens.RemoveAll(t => ReferenceEquals(t.target, target));
    public static void cancel(int id) => tweens.RemoveAll(t => t.id == id);

    public static LTDescr delayedCall(GameObject target, float delay, Action callback)
    {
        LTDescr tween = Add(target, delay, null);
        tween.onComplete = callback;
        return tween;
    }

    public static LTDescr rotateAroundLocal(GameObject target, Vector3 axis, float angle, float time)
    {
        float done = 0;
        return Add(target, time, progress =>
        {
            if (progress < done)
                done = 0;
            target.transform.Rotate(axis, angle * (progress - done));
            done = progress;
        });
    }

    public static LTDescr moveLocalX(GameObject target, float x, float time)
    {
        Transform t = target.transform;
        float from = t.localPosition.x;
        return Add(target, time, progress => t.localPosition = new Vector3(from + (x - from) * progress, t.localPosition.y, t.localPosition.z));
    }

    public static LTDescr scale(GameObject target, Vector3 to, float time)
    {
        Transform t = target.transform;
        Vector3 from = t.localScale;
        return Add(target, time, progress => t.localScale = from + (to - from) * progress);
    }

    private static LTDescr Add(GameObject target, float duration, Action<float> apply)
    {
        LTDescr tween = new LTDescr { id = ++lastId, target = target, duration = duration, apply = apply };
        tweens.Add(tween);
        return tween;
    }

    private static void Update()
    {
        foreach (LTDescr tween in tweens.ToList())
        {
            if (tween.target == null)
            {
                tweens.Remove(tween);
                continue;
            }
            tween.elapsed += Time.deltaTime;
            float pass = tween.pingPong ? 2 * tween.duration : tween.duration;
            float progress = Math.Min(tween.elapsed, pass) / tween.duration;
            if (progress > 1)
                progress = 2 - progress;
            tween.apply?.Invoke(progress);
            if (tween.elapsed < pass)
                continue;
            tween.elapsed -= pass;
            if (tween.loops == -1 || --tween.loops > 0)
                continue;
            tweens.Remove(tween);
            tween.onComplete?.Invoke();
        }
    }
}
