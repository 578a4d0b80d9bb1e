// A small replacement for the LeanTween tweening plug-in: fades a GameObject's SpriteRenderer alpha on
// the frame loop (alpha, setLoopPingPong, cancel).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class LeanTween
{
    /// <summary>Fades the object's SpriteRenderer alpha from its current value to `to` over `time` seconds, from the next frame on.</summary>
    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        LeanTweenRunner runner = gameObject.GetComponent<LeanTweenRunner>() ?? gameObject.AddComponent<LeanTweenRunner>();
        LTDescr tween = new LTDescr { to = to, time = time };
        runner.tweens.Add(tween);
        runner.StartCoroutine(runner.Fade(tween, gameObject.GetComponent<SpriteRenderer>()));
        return tween;
    }

    /// <summary>Stops the object's tweens where they are.</summary>
    public static void cancel(GameObject gameObject)
    {
        LeanTweenRunner runner = gameObject.GetComponent<LeanTweenRunner>();
        if (runner != null)
        {
            runner.tweens.ForEach(t => t.cancelled = true);
            runner.tweens.Clear();
        }
    }
}

public class LTDescr
{
    internal float to;
    internal float time;
    internal int legs = 1;
    internal bool cancelled;

    /// <summary>Goes there and back `loops` times.</summary>
    public LTDescr setLoopPingPong(int loops)
    {
        legs = 2 * loops;
        return this;
    }
}

/// <summary>Runs an object's tweens; added to the object by LeanTween.alpha.</summary>
internal sealed class LeanTweenRunner : MonoBehaviour
{
    internal readonly List<LTDescr> tweens = new List<LTDescr>();

    internal IEnumerator Fade(LTDescr tween, SpriteRenderer spriteRenderer)
    {
        float from = spriteRenderer.color.a;
        for (int leg = 0; leg < tween.legs; leg++)
        {
            for (float elapsed = 0; elapsed < tween.time;)
            {
                yield return null;
                if (tween.cancelled)
                {
                    yield break;
                }
                elapsed += Time.deltaTime;
                Color color = spriteRenderer.color;
                color.a = leg % 2 == 0 ? Mathf.Lerp(from, tween.to, elapsed / tween.time) : Mathf.Lerp(tween.to, from, elapsed / tween.time);
                spriteRenderer.color = color;
            }
        }
        tweens.Remove(tween);
    }
}
