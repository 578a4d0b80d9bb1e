/*
 * Keeps the first instance as INSTANCE and destroys the objects of later duplicates, then briefly
 * freezes time. Stutter starts a coroutine that sets Time.timeScale to 0.001 for 0.03 real seconds
 * and then restores 1. A stutter is refused while one runs or the AchievementShower is showing,
 * and Update cancels a running stutter once the shower appears; pressing U also triggers one.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Collections;

public class TimeStutter : MonoBehaviour
{
    AchievementShower shower;
    public static TimeStutter INSTANCE;
    private void Awake()
    {
        if (TimeStutter.INSTANCE == null)
        {
            TimeStutter.INSTANCE = this;
        }
        else
            Destroy(gameObject);
    }
    
    private void Start()
    {
        coroutineStutter = null;

        shower = FindObjectOfType<AchievementShower>();
    }
    bool stutter;
    Coroutine coroutineStutter;
	void Update ()
	{
        if (stutter && shower.showing)
        {
            stutter = false;
            if (coroutineStutter != null)
            {
                StopCoroutine(coroutineStutter);

                coroutineStutter = null;
            }
            return;
        }
       

        if (Input.GetKeyDown(KeyCode.U))
            Stutter();
    }

    IEnumerator DoStutter()
    {
        stutter = true;
        Time.timeScale = 0.001f;
        // At a 0.001 time scale, a scaled 0.03-second wait would last 30 real seconds.
        yield return StartCoroutine(AchievementShower.WaitForRealSeconds(0.03f));
        Time.timeScale = 1f;
        stutter = false;

        // Clearing the handle lets Stutter accept the next request.
        coroutineStutter = null;
    }

    public void Stutter()
    {
        if(coroutineStutter == null && !stutter && !shower.showing)
            coroutineStutter = StartCoroutine(DoStutter());
    }
}
