using System.Collections.Generic;
using UnityEngine;

public class Achievement : MonoBehaviour
{
    public enum AchievementType
    {
        Kills, Time, Health, Mead, PlayerDeaths, Score, Clear, Undamaged, Jump, DoubleJump, Thunder, Throw, Checkpoint, KillsOneThrow, Achievements, TurnAround, Date, Collection, Revive, distance, LightningKills, boughtGame, Mute
    }

    public enum CheckTime
    {
        OnIncrease, OnLevelComplete, OnScoreScreen, OnBossKill, OnAchievementGet, OnTitleScreen
    }

    // January is 1 so the values match DateTime.Month.
    public enum Months
    {
        Any, January = 1, February, March, April, May, June, July, August, September, October, November, December
    }

    // The values are the level ids.
    public enum Levels
    {
        None = 0, Level1 = 1, Level2, Level3, Level4, Level5, Level6, Level7, Level8, Level9, Level10, Level11, Level12
    }

    public string NAME;
    [SerializeField]
    private string saveCode;

    public bool completed;
    public bool isLevelSpecific;
    public bool isStarAchievement;
    public bool neverTakenDamage;
    public bool All;
    public bool resetsOnLevelComplete;
    public bool exactly;
    public bool LessThan;
    public bool starShown;

    public int listNumber;
    public int amount;
    public int day;

    public AchievementType typeOfAchievement;
    public CheckTime timeToGetChecked;
    public EnemyType.Type TypeOfEnemy;
    public EnemyType.Type boss;
    public Months month;
    public Levels Level;

    public List<Achievement> AchievementCollection;

    public string GetSaveCode()
    {
        return saveCode;
    }
}
