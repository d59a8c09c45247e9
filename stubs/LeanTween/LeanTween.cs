// Stand-in for LeanTween: value tweens of a Vector3, stepped each frame in scaled time.
using System;
using UnityEngine;

public class LTDescr
{
    internal bool loop;
    public LTDescr setLoopClamp() { loop = true; return this; }
}

public static class LeanTween
{
    /// <summary>
    /// Only this Vector3 overload of value exists, while LeanTween also tweens floats, colors and
    /// transforms.
    /// </summary>
    public static LTDescr value(GameObject gameObject, Action<Vector3> callback, Vector3 from, Vector3 to, float time)
    {
        LTDescr tween = new LTDescr();
        float passed = 0f;
        Player.tickers.Add(() =>
        {
            if (gameObject == null) return false;
            passed += Time.deltaTime;
            if (tween.loop && time > 0f && passed > time) passed %= time;
            callback(Vector3.Lerp(from, to, time > 0f ? passed / time : 1f));
            return tween.loop || passed < time;
        });
        return tween;
    }
}
