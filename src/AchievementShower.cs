using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AchievementShower : MonoBehaviour
{
    public LetterPrinter printer;
    public List<Sprite> letterSprites;

    public List<Achievement> shownAchievements = new List<Achievement>();
    public List<Achievement> clearedAchievements = new List<Achievement>();

    public bool showing;
    public Coroutine slomoCoroutine;

    [SerializeField]
    private float showTime = 3f;
    [SerializeField]
    private float slomoTimeScale = 0.3f;
    [SerializeField]
    private float slomoTime = 2f;

    public void AddAchievement(Achievement ach)
    {
        shownAchievements.Add(ach);
        if (!showing)
        {
            showing = true;
            slomoCoroutine = StartCoroutine(Slomo());
            StartCoroutine(ShowAchievements());
        }
    }

    IEnumerator ShowAchievements()
    {
        while (shownAchievements.Count > 0)
        {
            Achievement ach = shownAchievements[0];
            printer.CreateMessage(ach.NAME, true);

            yield return StartCoroutine(WaitForRealSeconds(showTime));

            printer.RemoveMessage();
            shownAchievements.Remove(ach);
            clearedAchievements.Add(ach);
        }
        showing = false;
    }

    IEnumerator Slomo()
    {
        Time.timeScale = slomoTimeScale;
        yield return StartCoroutine(WaitForRealSeconds(slomoTime));
        Time.timeScale = 1f;
    }

    public Sprite GetSpriteFromChar(char c)
    {
        string letter = char.ToUpper(c).ToString();
        foreach (Sprite sprite in letterSprites)
        {
            if (sprite.name == letter)
            {
                return sprite;
            }
        }
        return null;
    }

    /// <summary>
    /// Waits in unscaled time, so it still ends while the game is slowed or paused.
    /// </summary>
    public static IEnumerator WaitForRealSeconds(float time)
    {
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + time)
        {
            yield return null;
        }
    }
}
