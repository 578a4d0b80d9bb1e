using System;
using UnityEngine;

public class PlayerScore : MonoBehaviour
{
    public static bool TimerPaused;
    public static bool IsActiveRunestoneDefault = true;
    public static string timeText;

    private float timer;

    public int CurrentScore
    {
        get
        {
            return PlayerPrefs.GetInt("currentscore", 0);
        }
    }

    void Start()
    {
        TimerPaused = false;
        timer = 0;
    }

    void Update()
    {
        if (!TimerPaused)
        {
            timer += Time.deltaTime;
            timeText = TimeSpan.FromSeconds(timer).ToString(@"mm\:ss");
        }
    }

    public float GetTimer()
    {
        return timer;
    }
}
