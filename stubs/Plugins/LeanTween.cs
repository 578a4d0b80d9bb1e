// A small replacement for the LeanTween tweening plug-in: fades a GameObject's SpriteRenderer alpha on the frame loop (alpha, setLoopPingPong, cancel).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
    /// <summary>
    /// Fades the object's SpriteRenderer alpha from its current value to <paramref name="to"/> over
    /// <paramref name="time"/> seconds (scaled time), starting on the next frame.
    /// </summary>
    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        LTDescr tween = new LTDescr(to, time);
        SpriteRenderer spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        if (spriteRenderer == null)
        {
            Debug.LogWarning("LeanTween.alpha: '" + gameObject.name + "' has no SpriteRenderer.");
            tween.cancelled = true;
            return tween;
        }

        LeanTweenRunner runner = gameObject.GetComponent<LeanTweenRunner>();
        if (runner == null)
        {
            runner = gameObject.AddComponent<LeanTweenRunner>();
        }
        runner.Run(tween, spriteRenderer);
        return tween;
    }

    /// <summary>
    /// Stops the object's tweens where they are.
    /// </summary>
    public static void cancel(GameObject gameObject)
    {
        if (gameObject == null)
        {
            return;
        }
        LeanTweenRunner runner = gameObject.GetComponent<LeanTweenRunner>();
        if (runner != null)
        {
            runner.CancelAll();
        }
    }
}

public class LTDescr
{
    internal readonly float to;
    internal readonly float time;
    // How many one-way legs to run: 1 without ping-pong, -1 forever.
    internal int legs = 1;
    internal bool cancelled;

    internal LTDescr(float to, float time)
    {
        this.to = to;
        this.time = time;
    }

    /// <summary>
    /// Goes there and back <paramref name="loops"/> times (0 counts as once; a negative count loops until cancelled).
    /// </summary>
    public LTDescr setLoopPingPong(int loops)
    {
        legs = loops < 0 ? -1 : 2 * System.Math.Max(loops, 1);
        return this;
    }
}

/// <summary>
/// Runs an object's tweens as coroutines; added to the object by LeanTween.alpha.
/// </summary>
internal sealed class LeanTweenRunner : MonoBehaviour
{
    private readonly List<LTDescr> running = new List<LTDescr>();

    internal void Run(LTDescr tween, SpriteRenderer spriteRenderer)
    {
        running.Add(tween);
        StartCoroutine(Fade(tween, spriteRenderer));
    }

    internal void CancelAll()
    {
        foreach (LTDescr tween in running)
        {
            tween.cancelled = true;
        }
        running.Clear();
    }

    private IEnumerator Fade(LTDescr tween, SpriteRenderer spriteRenderer)
    {
        float from = spriteRenderer.color.a;
        for (int leg = 0; tween.legs < 0 || leg < tween.legs; leg++)
        {
            float start = leg % 2 == 0 ? from : tween.to;
            float end = leg % 2 == 0 ? tween.to : from;
            float elapsed = 0f;
            do
            {
                yield return null;
                if (tween.cancelled || spriteRenderer == null)
                {
                    yield break;
                }
                elapsed += Time.deltaTime;
                Color color = spriteRenderer.color;
                color.a = Mathf.Lerp(start, end, tween.time > 0f ? elapsed / tween.time : 1f);
                spriteRenderer.color = color;
            }
            while (elapsed < tween.time);
        }
        running.Remove(tween);
    }
}
