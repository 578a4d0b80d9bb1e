/*
 * Singleton that shakes a GameObject by easing it toward random offsets and then back to where it
 * started. Awake keeps the first instance in INSTANCE and destroys the game object of any later
 * one. DoShake picks new targets within strength of the start until time is used up, then lerps
 * back; localSpace selects localPosition over world position. At a timeScale of exactly 1 it steps
 * on FixedUpdate with fixedDeltaTime; at any other scale it steps on 0.03-second real-time waits,
 * so shakes still run while the game is paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// A simple screen shake
/// </summary>
public class Screenshake : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; callers such as LetterPrinter.Shake reach MediumShake through it.
    /// </summary>
    public static Screenshake INSTANCE;
    void Awake()
    {
        if (INSTANCE == null)
        {
            INSTANCE = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// The coroutine runs on this component, so the shake stops if this object is disabled or
    /// destroyed.
    /// </summary>
    public void StartShake(GameObject obj, float time, float strength,bool localSpace = false)
    {
        StartCoroutine(DoShake(obj, time, strength,localSpace));
    }
    IEnumerator DoShake(GameObject obj, float time, float strength,bool localSpace)
    {
        if (!localSpace)
        {
            float timer = time;
            float change = 0f;
            // Captured once, so the object returns here even if something else moved it during the
            // shake.
            Vector3 start = obj.transform.position;
            Vector3 destination = start;
            // A do-while, so at least one shake step runs even when time is zero or negative.
            do
            {
                if (Time.timeScale == 1)
                {
                    // With the default 0.02 fixed step, change grows by 0.4 and passes 0.5 on the
                    // second step, so a new target comes every other step.
                    change += Time.fixedDeltaTime * 20f;
                }
                else
                {
                    // 0.6 per step is over 0.5 at once, so a new target is chosen on every
                    // real-time step.
                    change += 0.03f * 20f;
                }

                if (change > 0.5f)
                {
                    change = 0f;
                    // insideUnitCircle gives an x,y offset of length up to 1, scaled by strength;
                    // z stays at its start value.
                    destination = start + ((Vector3)UnityEngine.Random.insideUnitCircle * strength);
                }
                if (Time.timeScale == 1)
                {
                    timer -= Time.fixedDeltaTime;
                }
                else
                {
                    timer -= 0.03f;
                }
                // Both branches use fixedDeltaTime here; with 0.02 the object covers 16% of the
                // remaining distance per step.
                obj.transform.position = Vector3.Lerp(obj.transform.position, destination, Time.fixedDeltaTime * 8f);
                if (Time.timeScale == 1)
                {
                    yield return new WaitForFixedUpdate();
                }
                else
                {
                    yield return new WaitForSecondsRealtime(0.03f);
                }
                
            } while (timer > 0);
            // Return phase: lerp rises by 0.1 per fixed step at 0.02 or by 0.15 per real-time
            // step, reaching 1 after about 10 or 7 steps.
            float lerp = 0f;
            do
            {
                if (Time.timeScale == 1)
                {
                    lerp += Time.fixedDeltaTime * 5f;
                }
                else
                {
                    lerp += 0.03f * 5f;
                }
                // Lerp clamps t at 1, so the final step puts the object exactly on start.
                obj.transform.position = Vector3.Lerp(obj.transform.position, start, lerp);
                if (Time.timeScale == 1)
                {
                    yield return new WaitForFixedUpdate();
                }
                else
                {
                    yield return new WaitForSecondsRealtime(0.03f);
                }
            } while (lerp < 1f);

        }
        else
        {
            // Same procedure on localPosition, so the offsets are relative to the parent.
            float timer = time;
            float change = 0f;
            Vector3 start = obj.transform.localPosition;
            Vector3 destination = start;
            do
            {
                if (Time.timeScale == 1)
                {
                    change += Time.fixedDeltaTime * 20f;
                }
                else
                {
                    change += 0.03f * 20f;
                }

                if (change > 0.5f)
                {
                    change = 0f;
                    destination = start + ((Vector3)UnityEngine.Random.insideUnitCircle * strength);
                }
                if (Time.timeScale == 1)
                {
                    timer -= Time.fixedDeltaTime;
                }
                else
                {
                    timer -= 0.03f;
                }
                obj.transform.localPosition = Vector3.Lerp(obj.transform.localPosition, destination, Time.fixedDeltaTime * 8f);
                if (Time.timeScale == 1)
                {
                    yield return new WaitForFixedUpdate();
                }
                else
                {
                    yield return new WaitForSecondsRealtime(0.03f);
                }

            } while (timer > 0);
            float lerp = 0f;
            do
            {
                if (Time.timeScale == 1)
                {
                    lerp += Time.fixedDeltaTime * 5f;
                }
                else
                {
                    lerp += 0.03f * 5f;
                }
                obj.transform.localPosition = Vector3.Lerp(obj.transform.localPosition, start, lerp);
                if (Time.timeScale == 1)
                {
                    yield return new WaitForFixedUpdate();
                }
                else
                {
                    yield return new WaitForSecondsRealtime(0.03f);
                }
            } while (lerp < 1f);
        }
        
    }
    /// <summary>
    /// 0.1 seconds at strength 0.5 on this object's world position; at a 0.02 fixed step the shake
    /// phase is about 5 steps.
    /// </summary>
    public void MediumShake()
    {
        StartShake(this.gameObject, 0.1f, 0.5f,false);
    }
}
