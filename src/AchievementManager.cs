/*
 * Counts player actions and kills, decides when achievements are earned, and stores both counters
 * and achievement flags in PlayerPrefs. One persistent instance gathers the Achievement components
 * under it in Awake, creates any missing save keys, loads saved totals and flags, and splits the
 * achievements into the full list and the list still in progress. Gameplay code calls the event
 * methods, which raise a per-level and a total counter and pass both to CheckAchievementMet with
 * an achievement type and a check time. That method filters the in-progress list and hands each
 * match to AchievementCompleted, which saves the flag at once but only queues the achievement for
 * removal. The queue is emptied by RemoveCompleted, totals are written back by SaveData, and
 * per-level counters are cleared by ResetTempCounters, or by ResetKills for kills only.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

/// <summary>
/// Singleton MonoBehaviour that owns all achievement state; its child objects carry the Achievement
/// components it evaluates, so the hierarchy under this object defines the achievement set and its
/// order.
/// </summary>
public class AchievementManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake; any later instance destroys its own game object, so
    /// this always points at the survivor that was kept across scene loads.
    /// </summary>
    public static AchievementManager INSTANCE;
    /// <summary>
    /// Every child Achievement in GetComponentsInChildren order; that order fixes each listNumber
    /// and is the order GetAllCompletedAchievements and GetStarAchievements return.
    /// </summary>
    public List<Achievement> achievements;
    /// <summary> Achievements How are shown in AchievementShower------------------------------------------------------------------------------------------------------------------------ </summary>
    public List<Achievement> achievementsInProgress;
    /// <summary>
    /// Achievements completed since the last RemoveCompleted call; they stay in
    /// achievementsInProgress until then so CheckAchievementMet can keep looping over that list by
    /// index while completions happen.
    /// </summary>
    List<Achievement> achievementsToRemove;
    /// <summary>
    /// internal values ---------------------------------------------------------------------------------------------------------------------
    /// </summary>
    List<int> temporary;
    /// <summary>
    /// Set by PlayerDied and cleared by Revived, so only the first scene load after a death is
    /// counted as a revive.
    /// </summary>
    bool recentDeath;
    #region Total killed values 
    //THIS IS ALSO ALL THE SAVE VALUES DOUBLECHECK BEFORE WIPING
    int wolfsKilledTotal = 0;
    /// <summary>
    /// The Total counters below are loaded from and written to PlayerPrefs under the keys used in
    /// LoadProgress and SaveData; a new counter has to be added to CreateSaveProgress,
    /// LoadProgress, SaveData and resetSavedProgress to persist.
    /// </summary>
    int werewolfsKilledTotal = 0;
    int boarsKilledTotal = 0;
    int crowsKilledTotal = 0;
    int draugrsKilledTotal = 0;
    int fireElementalsKilledTotal = 0;
    public int fireGiantsKilledTotal = 0;
    int hellHoundsKilledTotal = 0;
    int iceElementalsKilledTotal = 0;
    int iceGhostsKilledTotal = 0;
    int iceGiantsKilledTotal = 0;
    int iceTrollsKilledTotal = 0;
    int impsKilledTotal = 0;
    int skeletonsKilledTotal = 0;
    int skeletonCrowsKilledTotal = 0;
    int superDraugrsKilledTotal = 0;

    /// <summary>
    /// Boss kill counts live only for the session; they are neither loaded nor saved, and EnemyDied
    /// uses each as both the level and the total value.
    /// </summary>
    int FenrirsKilled = 0;
    int SurtsKilled = 0;
    int NidhoggsKilled = 0;
    int HelsKilled = 0;
    public int KilledWithLightning = 0;
    public int KilledWithLightningThisLevel = 0;
    int KilledWithThisLightning = 0;
    #endregion
    #region killed per level values
    /// <summary>
    /// Per-level counters mirror the totals above; ResetKills and ResetTempCounters set them back
    /// to zero, and nothing saves them.
    /// </summary>
    int wolfsKilledThisLevel = 0;
    int werewolfsKilledThisLevel = 0;
    int boarsKilledThisLevel = 0;
    int crowsKilledThisLevel = 0;
    int draugrsKilledThisLevel = 0;
    int fireElementalsKilledThisLevel = 0;
    public int fireGiantsKilledThisLevel = 0;
    int hellHoundsKilledThisLevel = 0;
    int iceElementalsKilledThisLevel = 0;
    int iceGhostsKilledThisLevel = 0;
    int iceGiantsKilledThisLevel = 0;
    int iceTrollsKilledThisLevel = 0;
    int impsKilledThisLevel = 0;
    int skeletonsKilledThisLevel = 0;
    int skeletonCrowsKilledThisLevel = 0;
    int superDraugrsKilledThisLevel = 0;
    #endregion
    #region wins and streaks
    /// <summary> Achievement based values, mostly info saved to own save location ------------------------------------------------------------------------------------------------ </summary>
    /// <summary> Kills total & per level </summary>
    public int KilledTotal = 0;
    /// <summary>
    /// Kills of every enemy type in the current level; EnemyDied raises it on every call, including
    /// for the None type, and LevelFinished passes it to the All-enemies kill check.
    /// </summary>
    public int killedTotalThisLevel = 0;

    public int meadsDrunkThisLevel = 0;
    public int meadsDrunkTotal = 0;

    public int checkpointsReachedThisLevel = 0;
    public int checkpointsReachedTotal = 0;

    /// <summary>
    /// Kills made while the hammer is thrown or returning without lightning in use; HammerReturned
    /// reports it and sets it back to zero.
    /// </summary>
    int killedSinceThrown = 0;
    public int hammersThrownThisLevel = 0;
    public int hammerThrownTotal = 0;

    public int thundersSummonedTotal = 0;
    public int thundersSummonedThisLevel = 0;

    public int playerDeadTotal = 0;
    public int playerDeadThisLevel = 0;

    int jumpsThisLevel = 0;
    int jumpsTotal = 0;
    int doubleJumpsTotal = 0;
    int doubleJumpsThisLevel = 0;

    public int achievementsCollected = 0;
    public int turnsThisLevel = 0;
    public int turnsTotal = 0;
    #endregion
    /// <summary>
    /// Month and day captured once by SetDate in Awake; the Date achievement check compares against
    /// these, not the clock at check time, so a session that runs past midnight keeps the start
    /// date.
    /// </summary>
    public int month;
    public int day;
    public int playerRevivedThisLevel = 0;
    public int playerRevivedTotal = 0;
    public int distanceTraveledTotal;
    /// <summary>
    /// Set by TakenDamage and cleared only by ResetTempCounters; CheckAchievementMet skips every
    /// neverTakenDamage achievement while it is true.
    /// </summary>
    public bool takenDamageThisLevel;
    #region Special Achievements
    /// <summary>
    /// Its amount is overwritten in Awake from the number of achievements found, so any value set
    /// on the component beforehand is replaced.
    /// </summary>
    public Achievement completedAllAchievement;
    #endregion
    /// <summary>
    /// Builds a new list each call by scanning the full list for the completed flag, so it reflects
    /// completions that are still waiting in the removal queue.
    /// </summary>
    public List<Achievement> GetAllCompletedAchievements()
    {
        List<Achievement> completedAchievements = new List<Achievement>();

        foreach (Achievement achievement in achievements)
        {
            if (achievement.completed)
            {
                completedAchievements.Add(achievement);
            }
        }
        return completedAchievements;
    }
    /// <summary>
    /// Returns the manager's own list object, so a caller that adds or removes entries changes the
    /// set the manager saves and evaluates.
    /// </summary>
    public List<Achievement> GetAllAchievements()
    {
        return achievements;
    }
    /// <summary>
    /// Also the live list; entries completed since the last RemoveCompleted call are still in it,
    /// with their completed flag set.
    /// </summary>
    public List<Achievement> GetAllAchievementsInProgress()
    {
        return achievementsInProgress;
    }
    /// <summary>
    /// An achievement is returned only if it is level specific, marked as a star achievement and
    /// its Level enum value, cast to int, equals levelId; for example levelId 3 matches only
    /// achievements whose Level has underlying value 3.
    /// </summary>
    public List<Achievement> GetStarAchievements(int levelId)
    {
        List<Achievement> ach = new List<Achievement>();
        for (int i = 0; i < achievements.Count; i++)
        {
            if (!achievements[i].isLevelSpecific)
            {
                continue;
            }
            if (!achievements[i].isStarAchievement)
            {
                continue;
            }
            if ((int)achievements[i].Level != levelId)
            {
                continue;
            }
            ach.Add(achievements[i]);
        }
        return ach;
    }
    /// <summary>
    /// Order matters here: save keys must exist before LoadProgress, because LoadProgress skips any
    /// achievement whose key is missing and such an achievement then lands in neither the
    /// in-progress list nor the completed set.
    /// </summary>
    void Awake()
    {
        if (INSTANCE == null)
        {
            INSTANCE = this;
            // Keeps the manager, its child achievements and its coroutines alive across scene
            // loads, so the counters carry over between levels.
            DontDestroyOnLoad(gameObject);
            achievements = new List<Achievement>();
            achievementsInProgress = new List<Achievement>();
            achievementsToRemove = new List<Achievement>();
            //Add all the actual achievement values to the list of all achievements and to the list of achievements in progress
            achievements.AddRange(GetComponentsInChildren<Achievement>());
            // Numbering happens right after collection so listNumber follows the same order as the
            // achievements list.
            GiveAchievementsListNumber();
            SetDate();
            CreateSaveForAchievements();
            CreateSaveProgress();
            LoadProgress();
            // Revived now runs on every scene load for the rest of the session; it does nothing
            // unless a death was recorded since the last revive.
            SceneManager.sceneLoaded += Revived;
            recentDeath = false;
            // With 40 achievements found the amount becomes 39, one less than the number of
            // achievements in the list.
            completedAllAchievement.amount = achievements.Count - 1;
            // Cross-checks the saved collected counter against the loaded flags: with 40
            // achievements and 32 still in progress the counter is expected to be 8. A mismatch is
            // only logged, and the saved counter is kept as is.
            if (achievementsCollected != (achievements.Count - achievementsInProgress.Count))
            {
                Debug.LogError("Not correct value on collected achievements");
                Debug.LogError(achievementsCollected);
                Debug.LogError(achievements.Count);
                Debug.Log(achievementsInProgress.Count);
            }
        }
        else
        {
            // Destroys the whole game object, children included, so duplicate Achievement
            // components from a second copy never reach the kept instance's lists.
            Destroy(gameObject);
        }
    }
    private void GiveAchievementsListNumber()
    {
        // Numbers start at 1, so the first child gets 1 and the third gets 3.
        for (int i = 0; i < achievements.Count; i++)
        {
            achievements[i].listNumber = i + 1;
        }
    }
    void Start()
    {
        // Runs the collected-count and collection checks once at startup, which completes meta
        // achievements whose conditions were already met by saved progress.
        checkProgressAndCollection();
    }
    /// <summary>
    /// Coroutine on this persistent object, so the wait survives a scene load; the check then uses
    /// the state at the time it fires, not at the time it was started.
    /// </summary>
    private IEnumerator CheckAchievementAfterTime(float time, Achievement.AchievementType type, EnemyType.Type enemy, Achievement.CheckTime timeToCheck, int thisLevelVal, int totalVal)
    {
        yield return new WaitForSeconds(time);
        CheckAchievementMet(type, enemy, timeToCheck, thisLevelVal, totalVal);
        yield break;
    }
    /// <summary>
    /// COMMMON ACHIEVEMENT CHECKS------------------------------------------------------------------------------------------------------
    /// </summary>
    public void purchasedGame()
    {
        // Waits 1.5 seconds before checking. Boar is passed as the enemy; the boughtGame branch
        // never reads the enemy or the two zero values and completes every matching in-progress
        // entry.
        StartCoroutine(CheckAchievementAfterTime(1.5f, Achievement.AchievementType.boughtGame, EnemyType.Type.Boar, Achievement.CheckTime.OnIncrease, 0, 0));
    }
    public void Muted()
    {
        // Checked at once; the Mute branch completes each in-progress Mute achievement that passes
        // the common filters, without any value compare.
        CheckAchievementMet(Achievement.AchievementType.Mute, EnemyType.Type.Boar, Achievement.CheckTime.OnIncrease, 0, 0);
    }
    /// <summary>
    /// PLAYERPREFS STUFF---------------------------------------------------------------------------------------------------------------
    /// </summary>
    public void resetSavedProgress()
    {
        // Only keys that already exist are set to zero, so a missing key stays missing until
        // CreateSaveProgress runs again; achievement flags are not touched here,
        // ResetAllAchievements clears those.
        if (PlayerPrefs.HasKey("deaths")) { PlayerPrefs.SetInt("deaths", 0); }
        if (PlayerPrefs.HasKey("jumps")) { PlayerPrefs.SetInt("jumps", 0); }
        if (PlayerPrefs.HasKey("doubleJumps")) { PlayerPrefs.SetInt("doubleJumps", 0); }
        if (PlayerPrefs.HasKey("meads")) { PlayerPrefs.SetInt("meads", 0); }
        if (PlayerPrefs.HasKey("turns")) { PlayerPrefs.SetInt("turns", 0); }
        if (PlayerPrefs.HasKey("achievementsCollected")) { PlayerPrefs.SetInt("achievementsCollected", 0); }
        if (PlayerPrefs.HasKey("hammersThrown")) { PlayerPrefs.SetInt("hammersThrown", 0); }
        if (PlayerPrefs.HasKey("thunders")) { PlayerPrefs.SetInt("thunders", 0); }
        if (PlayerPrefs.HasKey("checkpoints")) { PlayerPrefs.SetInt("checkpoints", 0); }
        if (PlayerPrefs.HasKey("wolfs")) { PlayerPrefs.SetInt("wolfs", 0); }
        if (PlayerPrefs.HasKey("werewolfs")) { PlayerPrefs.SetInt("werewolfs", 0); }
        if (PlayerPrefs.HasKey("boars")) { PlayerPrefs.SetInt("boars", 0); }
        if (PlayerPrefs.HasKey("crows")) { PlayerPrefs.SetInt("crows", 0); }
        if (PlayerPrefs.HasKey("draugrs")) { PlayerPrefs.SetInt("draugrs", 0); }
        if (PlayerPrefs.HasKey("fireElementals")) { PlayerPrefs.SetInt("fireElementals", 0); }
        if (PlayerPrefs.HasKey("fireGiants")) { PlayerPrefs.SetInt("fireGiants", 0); }
        if (PlayerPrefs.HasKey("hellhounds")) { PlayerPrefs.SetInt("hellhounds", 0); }
        if (PlayerPrefs.HasKey("iceElementals")) { PlayerPrefs.SetInt("iceElementals", 0); }
        if (PlayerPrefs.HasKey("iceGhosts")) { PlayerPrefs.SetInt("iceGhosts", 0); }
        if (PlayerPrefs.HasKey("iceGiants")) { PlayerPrefs.SetInt("iceGiants", 0); }
        if (PlayerPrefs.HasKey("iceTrolls")) { PlayerPrefs.SetInt("iceTrolls", 0); }
        if (PlayerPrefs.HasKey("imps")) { PlayerPrefs.SetInt("imps", 0); }
        if (PlayerPrefs.HasKey("skeletons")) { PlayerPrefs.SetInt("skeletons", 0); }
        if (PlayerPrefs.HasKey("skeletonCrows")) { PlayerPrefs.SetInt("skeletonCrows", 0); }
        if (PlayerPrefs.HasKey("superDraugrs")) { PlayerPrefs.SetInt("superDraugrs", 0); }
        if (PlayerPrefs.HasKey("kills")) { PlayerPrefs.SetInt("kills", 0); }
        if (PlayerPrefs.HasKey("revived")) { PlayerPrefs.SetInt("revived", 0); }
        if (PlayerPrefs.HasKey("distance")) { PlayerPrefs.SetInt("distance", 0); }
        if(PlayerPrefs.HasKey("lightningKills")) { PlayerPrefs.SetInt("lightningKills", 0); }
        if (PlayerPrefs.HasKey("hammersThrown")) { PlayerPrefs.SetInt("hammersThrown", 0); }

        // Reloading from PlayerPrefs right after zeroing sets each persisted total field to zero;
        // per-level counters, boss counts and lightning-per-level kills keep their values.
        boarsKilledTotal = PlayerPrefs.GetInt("boars");
        checkpointsReachedTotal = PlayerPrefs.GetInt("checkpoints");
        crowsKilledTotal = PlayerPrefs.GetInt("crows");
        doubleJumpsTotal = PlayerPrefs.GetInt("doubleJumps");
        draugrsKilledTotal = PlayerPrefs.GetInt("draugrs");
        fireElementalsKilledTotal = PlayerPrefs.GetInt("fireElementals");
        fireGiantsKilledTotal = PlayerPrefs.GetInt("fireGiants");
        hammerThrownTotal = PlayerPrefs.GetInt("hammersThrown");
        hellHoundsKilledTotal = PlayerPrefs.GetInt("hellhounds");
        iceElementalsKilledTotal = PlayerPrefs.GetInt("iceElementals");
        iceGhostsKilledTotal = PlayerPrefs.GetInt("iceGhosts");
        iceGiantsKilledTotal = PlayerPrefs.GetInt("iceGiants");
        iceTrollsKilledTotal = PlayerPrefs.GetInt("iceTrolls");
        impsKilledTotal = PlayerPrefs.GetInt("imps");
        jumpsTotal = PlayerPrefs.GetInt("jumps");
        KilledTotal = PlayerPrefs.GetInt("kills");
        meadsDrunkTotal = PlayerPrefs.GetInt("meads");
        playerDeadTotal = PlayerPrefs.GetInt("deaths");
        skeletonCrowsKilledTotal = PlayerPrefs.GetInt("skeletonCrows");
        skeletonsKilledTotal = PlayerPrefs.GetInt("skeletons");
        superDraugrsKilledTotal = PlayerPrefs.GetInt("superDraugrs");
        thundersSummonedTotal = PlayerPrefs.GetInt("thunders");
        turnsTotal = PlayerPrefs.GetInt("turns");
        werewolfsKilledTotal = PlayerPrefs.GetInt("werewolfs");
        wolfsKilledTotal = PlayerPrefs.GetInt("wolfs");
        playerRevivedTotal = PlayerPrefs.GetInt("revived");
        distanceTraveledTotal = PlayerPrefs.GetInt("distance");
        KilledWithLightning = PlayerPrefs.GetInt("lightningKills");
        achievementsCollected = PlayerPrefs.GetInt("achievementsCollected");
    }

    /// <summary>
    /// Creates each counter key with value zero only if it is absent, so existing progress is never
    /// overwritten; run before LoadProgress so every GetInt there finds a stored value.
    /// </summary>
    private void CreateSaveProgress()
    {
        if (!PlayerPrefs.HasKey("deaths")) { PlayerPrefs.SetInt("deaths", 0); }
        if (!PlayerPrefs.HasKey("jumps")) { PlayerPrefs.SetInt("jumps", 0); }
        if (!PlayerPrefs.HasKey("doubleJumps")) { PlayerPrefs.SetInt("doubleJumps", 0); }
        if (!PlayerPrefs.HasKey("meads")) { PlayerPrefs.SetInt("meads", 0); }
        if (!PlayerPrefs.HasKey("turns")) { PlayerPrefs.SetInt("turns", 0); }
        if (!PlayerPrefs.HasKey("achievementsCollected")) { PlayerPrefs.SetInt("achievementsCollected", 0); }
        if (!PlayerPrefs.HasKey("hammersThrown")) { PlayerPrefs.SetInt("hammersThrown", 0); }
        if (!PlayerPrefs.HasKey("thunders")) { PlayerPrefs.SetInt("thunders", 0); }
        if (!PlayerPrefs.HasKey("checkpoints")) { PlayerPrefs.SetInt("checkpoints", 0); }
        if (!PlayerPrefs.HasKey("wolfs")) { PlayerPrefs.SetInt("wolfs", 0); }
        if (!PlayerPrefs.HasKey("werewolfs")) { PlayerPrefs.SetInt("werewolfs", 0); }
        if (!PlayerPrefs.HasKey("boars")) { PlayerPrefs.SetInt("boars", 0); }
        if (!PlayerPrefs.HasKey("crows")) { PlayerPrefs.SetInt("crows", 0); }
        if (!PlayerPrefs.HasKey("draugrs")) { PlayerPrefs.SetInt("draugrs", 0); }
        if (!PlayerPrefs.HasKey("fireElementals")) { PlayerPrefs.SetInt("fireElementals", 0); }
        if (!PlayerPrefs.HasKey("fireGiants")) { PlayerPrefs.SetInt("fireGiants", 0); }
        if (!PlayerPrefs.HasKey("hellhounds")) { PlayerPrefs.SetInt("hellhounds", 0); }
        if (!PlayerPrefs.HasKey("iceElementals")) { PlayerPrefs.SetInt("iceElementals", 0); }
        if (!PlayerPrefs.HasKey("iceGhosts")) { PlayerPrefs.SetInt("iceGhosts", 0); }
        if (!PlayerPrefs.HasKey("iceGiants")) { PlayerPrefs.SetInt("iceGiants", 0); }
        if (!PlayerPrefs.HasKey("iceTrolls")) { PlayerPrefs.SetInt("iceTrolls", 0); }
        if (!PlayerPrefs.HasKey("imps")) { PlayerPrefs.SetInt("imps", 0); }
        if (!PlayerPrefs.HasKey("skeletons")) { PlayerPrefs.SetInt("skeletons", 0); }
        if (!PlayerPrefs.HasKey("skeletonCrows")) { PlayerPrefs.SetInt("skeletonCrows", 0); }
        if (!PlayerPrefs.HasKey("superDraugrs")) { PlayerPrefs.SetInt("superDraugrs", 0); }
        if (!PlayerPrefs.HasKey("kills")) { PlayerPrefs.SetInt("kills", 0); }
        if (!PlayerPrefs.HasKey("revived")) { PlayerPrefs.SetInt("revived", 0); }
        if (!PlayerPrefs.HasKey("distance")) { PlayerPrefs.SetInt("distance", 0); }
        if (!PlayerPrefs.HasKey("lightningKills")) { PlayerPrefs.SetInt("lightningKills", 0); }
        if (!PlayerPrefs.HasKey("hammersThrown")) { PlayerPrefs.SetInt("hammersThrown", 0); }
    }
    /// <summary>
    /// Loads the player save into the manager.
    /// </summary>
    private void LoadProgress()
    {
        //load achievements
        foreach (Achievement ach in achievements)
        {
            // An achievement without a save key is logged and skipped, leaving it out of the
            // in-progress list and with whatever completed flag it already had.
            if (!PlayerPrefs.HasKey(ach.GetSaveCode()))
            {
                Debug.LogError("KEY NOT FOUND");
                Debug.LogError(ach.NAME);
                continue;
            }
            // A stored zero means not yet earned and puts the achievement in the in-progress list;
            // any other stored value counts as completed.
            if (PlayerPrefs.GetInt(ach.GetSaveCode()) == 0)
            {
                achievementsInProgress.Add(ach);
                ach.completed = false;
            }
            else
            {
                ach.completed = true;
            }
        }
        // Totals are read after the achievement flags; they come from the same keys SaveData
        // writes, so values reflect the last SaveData call plus the achievementsCollected writes
        // made on each completion.
        boarsKilledTotal = PlayerPrefs.GetInt("boars");
        checkpointsReachedTotal = PlayerPrefs.GetInt("checkpoints");
        crowsKilledTotal = PlayerPrefs.GetInt("crows");
        doubleJumpsTotal = PlayerPrefs.GetInt("doubleJumps");
        draugrsKilledTotal = PlayerPrefs.GetInt("draugrs");
        fireElementalsKilledTotal = PlayerPrefs.GetInt("fireElementals");
        fireGiantsKilledTotal = PlayerPrefs.GetInt("fireGiants");
        hammerThrownTotal = PlayerPrefs.GetInt("hammersThrown");
        hellHoundsKilledTotal = PlayerPrefs.GetInt("hellhounds");
        iceElementalsKilledTotal = PlayerPrefs.GetInt("iceElementals");
        iceGhostsKilledTotal = PlayerPrefs.GetInt("iceGhosts");
        iceGiantsKilledTotal = PlayerPrefs.GetInt("iceGiants");
        iceTrollsKilledTotal = PlayerPrefs.GetInt("iceTrolls");
        impsKilledTotal = PlayerPrefs.GetInt("imps");
        jumpsTotal = PlayerPrefs.GetInt("jumps");
        KilledTotal = PlayerPrefs.GetInt("kills");
        meadsDrunkTotal = PlayerPrefs.GetInt("meads");
        playerDeadTotal = PlayerPrefs.GetInt("deaths");
        skeletonCrowsKilledTotal = PlayerPrefs.GetInt("skeletonCrows");
        skeletonsKilledTotal = PlayerPrefs.GetInt("skeletons");
        superDraugrsKilledTotal = PlayerPrefs.GetInt("superDraugrs");
        thundersSummonedTotal = PlayerPrefs.GetInt("thunders");
        turnsTotal = PlayerPrefs.GetInt("turns");
        werewolfsKilledTotal = PlayerPrefs.GetInt("werewolfs");
        wolfsKilledTotal = PlayerPrefs.GetInt("wolfs");
        playerRevivedTotal = PlayerPrefs.GetInt("revived");
        distanceTraveledTotal = PlayerPrefs.GetInt("distance");
        KilledWithLightning = PlayerPrefs.GetInt("lightningKills");
        achievementsCollected = PlayerPrefs.GetInt("achievementsCollected");
    }
    /// <summary>
    /// Totals reach PlayerPrefs through this quit hook or explicit SaveData calls; achievement
    /// flags and the collected count are already written when each achievement completes.
    /// </summary>
    private void OnApplicationQuit()
    {
        SaveData();
        Debug.Log("quit");
    }

    /// <summary>
    /// Writes only the persistent totals; per-level counters and boss kill counts are not stored,
    /// so they start from zero in a new session.
    /// </summary>
    public void SaveData()
    {
        PlayerPrefs.SetInt("boars", boarsKilledTotal);
        PlayerPrefs.SetInt("checkpoints", checkpointsReachedTotal);
        PlayerPrefs.SetInt("crows", crowsKilledTotal);
        PlayerPrefs.SetInt("doubleJumps", doubleJumpsTotal);
        PlayerPrefs.SetInt("draugrs", draugrsKilledTotal);
        PlayerPrefs.SetInt("fireElementals", fireElementalsKilledTotal);
        PlayerPrefs.SetInt("fireGiants", fireGiantsKilledTotal);
        PlayerPrefs.SetInt("hammersThrown", hammerThrownTotal);
        PlayerPrefs.SetInt("hellhounds", hellHoundsKilledTotal);
        PlayerPrefs.SetInt("iceElementals", iceElementalsKilledTotal);
        PlayerPrefs.SetInt("iceGhosts", iceGhostsKilledTotal);
        PlayerPrefs.SetInt("iceGiants", iceGiantsKilledTotal);
        PlayerPrefs.SetInt("iceTrolls", iceTrollsKilledTotal);
        PlayerPrefs.SetInt("imps", impsKilledTotal);
        PlayerPrefs.SetInt("jumps", jumpsTotal);
        PlayerPrefs.SetInt("kills", KilledTotal);
        PlayerPrefs.SetInt("meads", meadsDrunkTotal);
        PlayerPrefs.SetInt("deaths", playerDeadTotal);
        PlayerPrefs.SetInt("skeletonCrows", skeletonCrowsKilledTotal);
        PlayerPrefs.SetInt("skeletons", skeletonsKilledTotal);
        PlayerPrefs.SetInt("superDraugrs", superDraugrsKilledTotal);
        PlayerPrefs.SetInt("thunders", thundersSummonedTotal);
        PlayerPrefs.SetInt("turns", turnsTotal);
        PlayerPrefs.SetInt("werewolfs", werewolfsKilledTotal);
        PlayerPrefs.SetInt("wolfs", wolfsKilledTotal);
        PlayerPrefs.SetInt("revived", playerRevivedTotal);
        PlayerPrefs.SetInt("distance", distanceTraveledTotal);
        PlayerPrefs.SetInt("lightningKills", KilledWithLightning);
        PlayerPrefs.SetInt("achievementsCollected", achievementsCollected);
    }
    /// <summary>
    /// Both values come from the local clock; Date checks compare against these stored values.
    /// </summary>
    private void SetDate()
    {
        month = System.DateTime.Now.Month;
        day = System.DateTime.Now.Day;
    }
    //based on level
    public void Jumping(bool doubleJump)
    {
        jumpsThisLevel++;
        jumpsTotal++;
        CheckAchievementMet(Achievement.AchievementType.Jump, EnemyType.Type.Boar, Achievement.CheckTime.OnIncrease, jumpsThisLevel, jumpsTotal);
        if (doubleJump)
        {
            doubleJumpsThisLevel++;
            doubleJumpsTotal++;
            CheckAchievementMet(Achievement.AchievementType.DoubleJump, EnemyType.Type.Boar, Achievement.CheckTime.OnIncrease, doubleJumpsThisLevel, doubleJumpsTotal);
        }
    }
    /// <summary>
    /// Copy paste this for the three values to the new types of values.
    /// </summary>
    public void Turn()
    {
        // Unlike the every-tenth check below, the counters themselves rise on every turn.
        turnsThisLevel++;
        turnsTotal++;
        // The check runs only when either counter is a multiple of ten, so with turnsThisLevel 7
        // and turnsTotal 130 it runs, but with 7 and 131 it does not; a total threshold of 25 is
        // therefore first seen at 30, and an exact per-level amount is only compared at multiples
        // of ten.
        if (turnsThisLevel % 10 == 0 || turnsTotal % 10 == 0)
        {
            CheckAchievementMet(Achievement.AchievementType.TurnAround, EnemyType.Type.Boar, Achievement.CheckTime.OnIncrease, turnsThisLevel, turnsTotal);
        }
    }

    /// <summary>
    /// Logs achievements with an empty save code but still continues, then adds a zero entry for
    /// each code not yet in PlayerPrefs so new achievements start as not earned.
    /// </summary>
    private void CreateSaveForAchievements()
    {
        for (int i = 0; i < achievements.Count; i++)
        {
            if (string.IsNullOrEmpty(achievements[i].GetSaveCode()))
            {
                Debug.LogError("No save code found for achievement: " + achievements[i].name);
            }
            if (!PlayerPrefs.HasKey(achievements[i].GetSaveCode()))
            {
                Debug.Log("new achievement added to playerprefs: " + achievements[i].name);
                PlayerPrefs.SetInt(achievements[i].GetSaveCode(), 0);
            }
        }
    }

    /// <summary>
    /// resets all values that are used per level, for levels that dont have data like boss fights they are still added so the data saves in playerprefs for when the plater opens the game after the boss fight.
    /// </summary>
    public void ResetTempCounters()
    {
        boarsKilledThisLevel = 0;
        checkpointsReachedThisLevel = 0;
        crowsKilledThisLevel = 0;
        draugrsKilledThisLevel = 0;
        fireElementalsKilledThisLevel = 0;
        fireGiantsKilledThisLevel = 0;
        hellHoundsKilledThisLevel = 0;
        iceElementalsKilledThisLevel = 0;
        iceGhostsKilledThisLevel = 0;
        iceGiantsKilledThisLevel = 0;
        iceTrollsKilledThisLevel = 0;
        impsKilledThisLevel = 0;
        KilledWithLightningThisLevel = 0;
        meadsDrunkThisLevel = 0;
        skeletonCrowsKilledThisLevel = 0;
        skeletonsKilledThisLevel = 0;
        superDraugrsKilledThisLevel = 0;
        werewolfsKilledThisLevel = 0;
        wolfsKilledThisLevel = 0;
        playerDeadThisLevel = 0;
        hammersThrownThisLevel = 0;
        meadsDrunkThisLevel = 0;
        thundersSummonedThisLevel = 0;
        doubleJumpsThisLevel = 0;
        jumpsThisLevel = 0;
        killedTotalThisLevel = 0;
        turnsThisLevel = 0;
        playerRevivedThisLevel = 0;
        takenDamageThisLevel = false;
    }
    /// <summary>
    /// Raises the summon counters; per-level Thunder achievements compare the level count and the
    /// others compare the total.
    /// </summary>
    public void Lightning()
    {
        thundersSummonedTotal++;
        thundersSummonedThisLevel++;
        CheckAchievementMet(Achievement.AchievementType.Thunder, EnemyType.Type.Boar, Achievement.CheckTime.OnIncrease, thundersSummonedThisLevel, thundersSummonedTotal);
    }
    /// <summary>
    /// Only counts the death; the revive is recorded later by Revived on the next scene load, which
    /// also clears the per-level kill counters.
    /// </summary>
    public void PlayerDied()
    {
        playerDeadTotal++;
        playerDeadThisLevel++;
        recentDeath = true;
        CheckAchievementMet(Achievement.AchievementType.PlayerDeaths, EnemyType.Type.Boar, Achievement.CheckTime.OnIncrease, playerDeadThisLevel, playerDeadTotal);
        //check totals and dead with both level and total values
    }
    /// <summary>
    /// The Throw check runs only when either counter is a multiple of five, so per-level and total
    /// thresholds are compared at 5, 10, 15 and so on.
    /// </summary>
    public void ThrewHammer()
    {
        hammersThrownThisLevel++;
        hammerThrownTotal++;
        if (hammerThrownTotal % 5 == 0 || hammersThrownThisLevel %5==0)
        {
            CheckAchievementMet(Achievement.AchievementType.Throw, EnemyType.Type.Boar, Achievement.CheckTime.OnIncrease, hammersThrownThisLevel, hammerThrownTotal);
        }
        
    }
    /// <summary>
    /// A return with two or more kills since the throw is reported as the level value, with
    /// int.MinValue as total; KillsOneThrow achievements that are not level specific or resetting
    /// never complete from this call. The counter is cleared on every return, including returns
    /// with zero or one kill.
    /// </summary>
    public void HammerReturned()
    {
        if (killedSinceThrown > 1)
        {
            CheckAchievementMet(Achievement.AchievementType.KillsOneThrow, EnemyType.Type.Boar, Achievement.CheckTime.OnIncrease, killedSinceThrown, int.MinValue);
        }
        killedSinceThrown = 0;
    }
    /// <summary>
    /// Checked on every drink; LevelFinished repeats the Mead check with the OnLevelComplete check
    /// time and the level count.
    /// </summary>
    public void DrankMead()
    {
        meadsDrunkThisLevel++;
        meadsDrunkTotal++;
        CheckAchievementMet(Achievement.AchievementType.Mead, EnemyType.Type.Boar, Achievement.CheckTime.OnIncrease, meadsDrunkThisLevel, meadsDrunkTotal);
        //check totals and meadsdrunk
    }
    /// <summary>
    /// Each checkpoint is checked immediately against both counters; LevelFinished repeats the
    /// check with its own check time.
    /// </summary>
    public void ReachedCheckpoint()
    {
        //level and total values
        checkpointsReachedThisLevel++;
        checkpointsReachedTotal++;
        CheckAchievementMet(Achievement.AchievementType.Checkpoint, EnemyType.Type.Boar, Achievement.CheckTime.OnIncrease, checkpointsReachedThisLevel, checkpointsReachedTotal);

        //check totals and checkpointsReachedThisLevel.
    }

    /// <summary>
    /// Only achievements whose check time is OnScoreScreen are considered, and the score must be at
    /// least the achievement amount.
    /// </summary>
    public void Score(int score)
    {
        CheckAchievementMet(Achievement.AchievementType.Score, EnemyType.Type.Boar, Achievement.CheckTime.OnScoreScreen, score, int.MinValue);
    }

    /// <summary>
    /// Skipped entirely once Player.HasDiedOnce is set. The float time is truncated by the cast, so
    /// 59.9 becomes 59, and the Time branch completes only when that is strictly below the amount.
    /// </summary>
    public void CheckTime(float time)
    {
        if (!Player.HasDiedOnce)
        {
            CheckAchievementMet(Achievement.AchievementType.Time, EnemyType.Type.Boar, Achievement.CheckTime.OnScoreScreen, (int)time, int.MinValue);
        }
    }
    /// <summary>
    /// The caller picks the check time; Boar as the enemy sends the Health branch to its non-boss
    /// checks, compared against the player's current HP.
    /// </summary>
    public void Health(Achievement.CheckTime checkTime)
    {
        CheckAchievementMet(Achievement.AchievementType.Health, EnemyType.Type.Boar, checkTime, Singleton<Player>.Instance.GetComponent<CharacterHP>().CurrentHP, int.MinValue);
        //complicated no damage
    }
    /// <summary>
    /// Passing the boss type makes the Health branch compare it with each achievement's boss field,
    /// and only the OnBossKill check time matches; the player's current HP at the kill is the
    /// compared value.
    /// </summary>
    public void BossKill(EnemyType.Type type)
    {

        //boss health or special achievements
        CheckAchievementMet(Achievement.AchievementType.Health, type, Achievement.CheckTime.OnBossKill, Singleton<Player>.Instance.GetComponent<CharacterHP>().CurrentHP, int.MinValue);
    }
    public void TakenDamage()
    {
        takenDamageThisLevel = true;
    }

    /// <summary>
    /// Clears per-level kill counters only, so after a revive kill-based per-level achievements
    /// start counting again while jumps, meads and other level counters keep their values.
    /// </summary>
    public void ResetKills()
    {
        boarsKilledThisLevel = 0;
        crowsKilledThisLevel = 0;
        wolfsKilledThisLevel = 0;
        werewolfsKilledThisLevel = 0;
        impsKilledThisLevel = 0;
        fireElementalsKilledThisLevel = 0;
        hellHoundsKilledThisLevel = 0;
        fireGiantsKilledThisLevel = 0;
        iceElementalsKilledThisLevel = 0;
        iceGhostsKilledThisLevel = 0;
        iceGiantsKilledThisLevel = 0;
        iceTrollsKilledThisLevel = 0;
        skeletonsKilledThisLevel = 0;
        skeletonCrowsKilledThisLevel = 0;
        draugrsKilledThisLevel = 0;
        superDraugrsKilledThisLevel = 0;
        killedTotalThisLevel = 0;
    }
    /// <summary>
    /// Signature matches SceneManager.sceneLoaded; every scene load calls it, but only one after
    /// PlayerDied counts a revive, and the flag is cleared so further loads do not count again.
    /// </summary>
    public void Revived(Scene scene, LoadSceneMode mode)
    {
        if (recentDeath)
        {
            playerRevivedTotal++;
            playerRevivedThisLevel++;
            ResetKills();
            CheckAchievementMet(Achievement.AchievementType.Revive, EnemyType.Type.Boar, Achievement.CheckTime.OnIncrease, playerRevivedThisLevel, playerRevivedTotal);
            //check totals and revivesthislevel
            recentDeath = false;
        }

    }
    /// <summary>
    /// The total rises by one per call and is checked only at multiples of five; int.MinValue is
    /// passed as the level value because the distance branch compares only the total.
    /// </summary>
    public void Distance()
    {
        distanceTraveledTotal++;
        if (distanceTraveledTotal % 5 == 0)
        {
            CheckAchievementMet(Achievement.AchievementType.distance, EnemyType.Type.Boar, Achievement.CheckTime.OnIncrease, int.MinValue, distanceTraveledTotal);
        }
    }
    /// <summary>
    /// The level value passed is int.MinValue, so level-specific or resetting LightningKills
    /// achievements are only judged by LevelFinished, which passes KilledWithLightningThisLevel.
    /// </summary>
    public void LightningKill()
    {
        KilledWithLightning++;
        KilledWithLightningThisLevel++;
        CheckAchievementMet(Achievement.AchievementType.LightningKills, EnemyType.Type.Boar, Achievement.CheckTime.OnIncrease, int.MinValue, KilledWithLightning);
        //check lightningkills totalvalue and thislevel
    }
    /// <summary>
    /// Every call counts toward the overall kill counters before the type is known, so a None kill
    /// is still counted even though it returns before any check.
    /// </summary>
    public void EnemyDied(EnemyType.Type typeOfEnemy)
    {
        int killedThisLevel = 0;
        int totalKilled = 0;
        KilledTotal++;
        killedTotalThisLevel++;

        // Only a kill while the hammer is thrown or returning, and lightning is not in use at that
        // moment, counts toward the current throw.
        PlayerWeapon weapon = FindObjectOfType<PlayerWeapon>();
        if (weapon)
        {
            if (weapon.State == PlayerWeaponState.Thrown || weapon.State == PlayerWeaponState.Returning)
            {
                if (!Singleton<Player>.Instance.GetComponent<PlayerLightning>().UsingLightningNow)
                {
                    killedSinceThrown++;
                }

            }
        }



        // Pre-increment makes both values include this kill: with boarsKilledThisLevel at 2 and
        // boarsKilledTotal at 40, the check receives 3 and 41. A type not listed here leaves both
        // values at zero.
        switch (typeOfEnemy)
        {
            case EnemyType.Type.Boar:
                killedThisLevel = ++boarsKilledThisLevel;
                totalKilled = ++boarsKilledTotal;
                break;
            case EnemyType.Type.Crow:
                killedThisLevel = ++crowsKilledThisLevel;
                totalKilled = ++crowsKilledTotal;
                break;
            case EnemyType.Type.Draugr:
                killedThisLevel = ++draugrsKilledThisLevel;
                totalKilled = ++draugrsKilledTotal;
                break;
            case EnemyType.Type.FireElemental:
                killedThisLevel = ++fireElementalsKilledThisLevel;
                totalKilled = ++fireElementalsKilledTotal;
                break;
            case EnemyType.Type.FireGiant:
                killedThisLevel = ++fireGiantsKilledThisLevel;
                totalKilled = ++fireGiantsKilledTotal;
                break;
            case EnemyType.Type.HellHound:
                killedThisLevel = ++hellHoundsKilledThisLevel;
                totalKilled = ++hellHoundsKilledTotal;
                break;
            case EnemyType.Type.IceElemental:
                killedThisLevel = ++iceElementalsKilledThisLevel;
                totalKilled = ++iceElementalsKilledTotal;
                break;
            case EnemyType.Type.IceGhost:
                killedThisLevel = ++iceGhostsKilledThisLevel;
                totalKilled = ++iceGhostsKilledTotal;
                break;
            case EnemyType.Type.IceGiant:
                killedThisLevel = ++iceGiantsKilledThisLevel;
                totalKilled = ++iceGiantsKilledTotal;
                break;
            case EnemyType.Type.IceTroll:
                killedThisLevel = ++iceTrollsKilledThisLevel;
                totalKilled = ++iceTrollsKilledTotal;
                break;
            case EnemyType.Type.Imp:
                killedThisLevel = ++impsKilledThisLevel;
                totalKilled = ++impsKilledTotal;
                break;
            case EnemyType.Type.Skeleton:
                killedThisLevel = ++skeletonsKilledThisLevel;
                totalKilled = ++skeletonsKilledTotal;
                break;
            case EnemyType.Type.SkeletonCrow:
                killedThisLevel = ++skeletonCrowsKilledThisLevel;
                totalKilled = ++skeletonCrowsKilledTotal;
                break;
            case EnemyType.Type.SuperDraugr:
                killedThisLevel = ++superDraugrsKilledThisLevel;
                totalKilled = ++superDraugrsKilledTotal;
                break;
            case EnemyType.Type.Werewolf:
                killedThisLevel = ++werewolfsKilledThisLevel;
                totalKilled = ++werewolfsKilledTotal;
                break;
            case EnemyType.Type.Wolf:
                killedThisLevel = ++wolfsKilledThisLevel;
                totalKilled = ++wolfsKilledTotal;
                break;
            // Boss kills are session-only counters that also serve as the total; they are never
            // saved.
            case EnemyType.Type.Fenris:
                killedThisLevel = totalKilled = ++FenrirsKilled;
                break;
            case EnemyType.Type.Surt:
                killedThisLevel = totalKilled = ++SurtsKilled;
                break;
            case EnemyType.Type.Nidhogg:
                killedThisLevel = totalKilled = ++NidhoggsKilled;
                break;
            case EnemyType.Type.Hel:
                killedThisLevel = totalKilled = ++HelsKilled;
                break;
            case EnemyType.Type.None:
                return;
        }
        // The per-type check runs on every kill; the All-enemies check below runs only when the
        // overall total reaches a multiple of five, for example at kills 5, 10 and 15.
        CheckAchievementMet(Achievement.AchievementType.Kills, typeOfEnemy, Achievement.CheckTime.OnIncrease, killedThisLevel, totalKilled);
        if (KilledTotal % 5 == 0)
        {
            CheckAchievementMet(Achievement.AchievementType.Kills, EnemyType.Type.All, Achievement.CheckTime.OnIncrease, killedTotalThisLevel, KilledTotal);
        }
    }
    /// <summary>
    /// Every caller goes through here. An in-progress achievement is considered only if its type
    /// and check time match, it belongs to the current level when level specific, it is not already
    /// completed, and it is not a no-damage achievement while damage was taken this level.
    /// Completion only queues removal, so index iteration over the list stays valid.
    /// </summary>
    private void CheckAchievementMet(Achievement.AchievementType achievementType, EnemyType.Type enemy, Achievement.CheckTime checkTime, int valueThisStage, int valueTotal)
    {
        //inefficent could probably be made better
        for (int ach = 0; ach < achievementsInProgress.Count; ach++)
        {
            //check for wrong type
            if (achievementsInProgress[ach].typeOfAchievement != achievementType)
            {
                continue;
            }
            //if achievement is level specific, skip if not current scene
            if (achievementsInProgress[ach].isLevelSpecific)
            {
                if ((int)achievementsInProgress[ach].Level != LevelManager.LevelData.LevelID)
                {
                    continue;
                }
            }
            if (achievementsInProgress[ach].timeToGetChecked != checkTime)
            {
                continue;
            }
            // Completed achievements stay in the in-progress list until RemoveCompleted runs, so
            // this skip keeps a second call from counting the same achievement twice.
            if (achievementsInProgress[ach].completed)
            {
                continue;
            }
            if (achievementsInProgress[ach].neverTakenDamage)
            {
                if (takenDamageThisLevel)
                {
                    continue;
                }
            }




            switch (achievementType)
            {
                case Achievement.AchievementType.Mute:
                    AchievementCompleted(achievementsInProgress[ach]);
                    break;
                case Achievement.AchievementType.boughtGame:
                    AchievementCompleted(achievementsInProgress[ach]);
                    break;
                case Achievement.AchievementType.Kills:

                    // All-type kill achievements ignore the counters and look at the scene
                    // instead: they complete when no active enemy of the relevant kind is still
                    // alive, which is also the case when the scene holds none.
                    if (achievementsInProgress[ach].All)
                    {
                        bool completed = true;
                        if (achievementsInProgress[ach].TypeOfEnemy == EnemyType.Type.All)
                        {
                            // For the All enemy type every EnemyDeath in the scene counts; objects
                            // whose component is inactive or disabled are skipped.
                            EnemyDeath[] enemies = FindObjectsOfType<EnemyDeath>();
                            if (enemies != null)
                            {
                                for (int en = 0; en < enemies.Length; en++)
                                {
                                    if (!enemies[en].isActiveAndEnabled)
                                    {
                                        continue;

                                    }
                                    if (!enemies[en].dead)
                                    {
                                        completed = false;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // For one enemy type the scene's EnemyType components are first
                            // narrowed to that type, then each active one must have its EnemyDeath
                            // marked dead.
                            EnemyType[] enemies = FindObjectsOfType<EnemyType>();
                            List<EnemyType> enemiesToCheck = new List<EnemyType>();
                            for (int en = 0; en < enemies.Length; en++)
                            {
                                if (enemies[en].GetComponent<EnemyType>().GetMyType() == achievementsInProgress[ach].TypeOfEnemy)
                                {
                                    enemiesToCheck.Add(enemies[en]);
                                }
                            }
                            for (int en = 0; en < enemiesToCheck.Count; en++)
                            {
                                if (!enemiesToCheck[en].isActiveAndEnabled)
                                {
                                    continue;

                                }
                                if (!enemiesToCheck[en].GetComponent<EnemyDeath>().dead)
                                {
                                    completed = false;
                                    break;
                                }
                            }
                        }

                        if (completed)
                        {
                            AchievementCompleted(achievementsInProgress[ach]);
                        }
                        break;
                    }
                    if (achievementsInProgress[ach].TypeOfEnemy == enemy || achievementsInProgress[ach].TypeOfEnemy == EnemyType.Type.All)
                    {
                        //if level specific or resets per level use the _ThisLevel values to check);
                        if (achievementsInProgress[ach].isLevelSpecific == true || achievementsInProgress[ach].resetsOnLevelComplete == true)
                        {

                            if (achievementsInProgress[ach].exactly)
                            {
                                if (valueThisStage == achievementsInProgress[ach].amount)
                                {
                                    AchievementCompleted(achievementsInProgress[ach]);
                                }
                            }
                            else if (achievementsInProgress[ach].LessThan)
                            {
                                if (valueThisStage <= achievementsInProgress[ach].amount)
                                {
                                    AchievementCompleted(achievementsInProgress[ach]);
                                }
                            }
                            else if (valueThisStage >= achievementsInProgress[ach].amount)
                            {
                                AchievementCompleted(achievementsInProgress[ach]);
                            }

                        }
                        //else check the total value of the achievements. Averything there
                        else if (valueTotal >= achievementsInProgress[ach].amount)
                        {
                            AchievementCompleted(achievementsInProgress[ach]);
                        }
                    }
                    //kill of type "zero" specifically and the corresponding type has 0 killed we also complete
                    else
                    {
                        // An achievement for exactly zero kills of a type is evaluated when a kill
                        // of another type is checked, including the All check; it completes if
                        // that type's per-level counter is still zero at that moment. Boss types
                        // and All fall to the default and are logged.
                        if (achievementsInProgress[ach].amount == 0)
                        {
                            if (achievementsInProgress[ach].exactly)
                            {
                                bool complete = false;
                                switch (achievementsInProgress[ach].TypeOfEnemy)
                                {
                                    case EnemyType.Type.Boar:
                                        if (boarsKilledThisLevel == 0)
                                        {
                                            complete = true;
                                        }
                                        break;
                                    case EnemyType.Type.Crow:
                                        if (crowsKilledThisLevel == 0)
                                        {
                                            complete = true;
                                        }
                                        break;
                                    case EnemyType.Type.Draugr:
                                        if (draugrsKilledThisLevel == 0)
                                        {
                                            complete = true;
                                        }
                                        break;
                                    case EnemyType.Type.FireElemental:
                                        if (fireElementalsKilledThisLevel == 0)
                                        {
                                            complete = true;
                                        }
                                        break;
                                    case EnemyType.Type.FireGiant:
                                        if (fireGiantsKilledThisLevel == 0)
                                        {
                                            complete = true;
                                        }
                                        break;
                                    case EnemyType.Type.HellHound:
                                        if (hellHoundsKilledThisLevel == 0)
                                        {
                                            complete = true;
                                        }
                                        break;
                                    case EnemyType.Type.IceElemental:
                                        if (iceElementalsKilledThisLevel == 0)
                                        {
                                            complete = true;
                                        }
                                        break;
                                    case EnemyType.Type.IceGhost:
                                        if (iceGhostsKilledThisLevel == 0)
                                        {
                                            complete = true;
                                        }
                                        break;
                                    case EnemyType.Type.IceGiant:
                                        if (iceGiantsKilledThisLevel == 0)
                                        {
                                            complete = true;
                                        }
                                        break;
                                    case EnemyType.Type.IceTroll:
                                        if (iceTrollsKilledThisLevel == 0)
                                        {
                                            complete = true;
                                        }
                                        break;
                                    case EnemyType.Type.Imp:
                                        if (impsKilledThisLevel == 0)
                                        {
                                            complete = true;
                                        }
                                        break;
                                    case EnemyType.Type.Skeleton:
                                        if (skeletonsKilledThisLevel == 0)
                                        {
                                            complete = true;
                                        }
                                        break;
                                    case EnemyType.Type.SkeletonCrow:
                                        if (skeletonCrowsKilledThisLevel == 0)
                                        {
                                            complete = true;
                                        }
                                        break;
                                    case EnemyType.Type.SuperDraugr:
                                        if (superDraugrsKilledThisLevel == 0)
                                        {
                                            complete = true;
                                        }
                                        break;
                                    case EnemyType.Type.Werewolf:
                                        if (werewolfsKilledThisLevel == 0)
                                        {
                                            complete = true;
                                        }
                                        break;
                                    case EnemyType.Type.Wolf:
                                        if (wolfsKilledThisLevel == 0)
                                        {
                                            complete = true;
                                        }
                                        break;
                                    default:
                                        Debug.LogError("something went wrong with: " + achievementsInProgress[ach].NAME);
                                        break;
                                }
                                if (complete)
                                {
                                    AchievementCompleted(achievementsInProgress[ach]);
                                }
                            }
                        }
                    }

                    break;
                // Uses the strict less-than compare, so with amount 60 a time of 59 completes and
                // 60 does not.
                case Achievement.AchievementType.Time:
                    //time is based on level only
                    if (valueThisStage < achievementsInProgress[ach].amount)
                    {
                        AchievementCompleted(achievementsInProgress[ach]);
                    }
                    break;
                case Achievement.AchievementType.Health:
                    //Some achievements are checked at the end of the level and some when you finish the game.
                    //some are based on total and not this level.
                    //in which case they dont reset on level complete
                    if (achievementsInProgress[ach].isLevelSpecific == true || achievementsInProgress[ach].resetsOnLevelComplete == true)
                    {
                        //lets see what kind of health this is about
                        if (enemy != EnemyType.Type.Boar)
                        {
                            if (achievementsInProgress[ach].boss == enemy)
                            {
                                if (achievementsInProgress[ach].exactly)
                                {
                                    if (valueThisStage == achievementsInProgress[ach].amount)
                                    {
                                        AchievementCompleted(achievementsInProgress[ach]);
                                    }
                                }
                                else if (valueThisStage >= achievementsInProgress[ach].amount)
                                {
                                    AchievementCompleted(achievementsInProgress[ach]);
                                }
                            }
                        }
                        else
                        {
                            // A no-damage Health achievement completes on the damage flag alone
                            // and then stops, so its amount is never compared with HP.
                            if (achievementsInProgress[ach].neverTakenDamage)
                            {
                                if (!takenDamageThisLevel)
                                {
                                    AchievementCompleted(achievementsInProgress[ach]);
                                }
                                break;
                            }

                            if (achievementsInProgress[ach].exactly)
                            {
                                if (valueThisStage == achievementsInProgress[ach].amount)
                                {
                                    AchievementCompleted(achievementsInProgress[ach]);
                                }
                            }
                            else if (valueThisStage >= achievementsInProgress[ach].amount)
                            {
                                AchievementCompleted(achievementsInProgress[ach]);
                            }

                        }

                    }
                    break;
                case Achievement.AchievementType.Mead:
                    // Same pattern as the other counters: level value for level-specific or
                    // resetting achievements, total value otherwise.
                    if (achievementsInProgress[ach].isLevelSpecific == true || achievementsInProgress[ach].resetsOnLevelComplete == true)
                    {

                        if (achievementsInProgress[ach].exactly)
                        {
                            if (valueThisStage == achievementsInProgress[ach].amount)
                            {
                                AchievementCompleted(achievementsInProgress[ach]);
                            }
                        }
                        else if (valueThisStage >= achievementsInProgress[ach].amount)
                        {
                            AchievementCompleted(achievementsInProgress[ach]);
                        }

                    }
                    else if (valueTotal >= achievementsInProgress[ach].amount)
                    {
                        AchievementCompleted(achievementsInProgress[ach]);
                    }
                    break;
                case Achievement.AchievementType.PlayerDeaths:
                    //level and total values
                    if (achievementsInProgress[ach].isLevelSpecific == true || achievementsInProgress[ach].resetsOnLevelComplete == true)
                    {
                        if (achievementsInProgress[ach].exactly)
                        {
                            if (valueThisStage == achievementsInProgress[ach].amount)
                            {
                                AchievementCompleted(achievementsInProgress[ach]);
                            }
                        }
                        else if (valueThisStage >= achievementsInProgress[ach].amount)
                        {
                            AchievementCompleted(achievementsInProgress[ach]);
                        }

                    }
                    else if (valueTotal >= achievementsInProgress[ach].amount)
                    {
                        AchievementCompleted(achievementsInProgress[ach]);
                    }

                    break;
                // Score achievements always compare the passed score, whatever their level or
                // reset settings.
                case Achievement.AchievementType.Score:
                    if (valueThisStage >= achievementsInProgress[ach].amount)
                    {
                        AchievementCompleted(achievementsInProgress[ach]);
                    }
                    break;
                // No completion logic exists for Clear or Undamaged here, so such achievements are
                // never completed by this method.
                case Achievement.AchievementType.Clear:
                    break;
                case Achievement.AchievementType.Undamaged:
                    break;
                case Achievement.AchievementType.Jump:
                    // Jump is the only counter branch besides Kills with a LessThan option, so a
                    // level-specific jump limit is judged at or below the amount.
                    if (achievementsInProgress[ach].isLevelSpecific == true || achievementsInProgress[ach].resetsOnLevelComplete == true)
                    {
                        if (achievementsInProgress[ach].exactly)
                        {
                            if (valueThisStage == achievementsInProgress[ach].amount)
                            {
                                AchievementCompleted(achievementsInProgress[ach]);
                            }
                        }
                        else if (achievementsInProgress[ach].LessThan)
                        {
                            if (valueThisStage <= achievementsInProgress[ach].amount)
                            {
                                AchievementCompleted(achievementsInProgress[ach]);
                            }
                        }
                        else if (valueThisStage >= achievementsInProgress[ach].amount)
                        {
                            AchievementCompleted(achievementsInProgress[ach]);
                        }

                    }
                    else if (valueTotal >= achievementsInProgress[ach].amount)
                    {
                        AchievementCompleted(achievementsInProgress[ach]);
                    }
                    break;
                case Achievement.AchievementType.DoubleJump:
                    if (achievementsInProgress[ach].isLevelSpecific == true || achievementsInProgress[ach].resetsOnLevelComplete == true)
                    {
                        if (achievementsInProgress[ach].exactly)
                        {
                            if (valueThisStage == achievementsInProgress[ach].amount)
                            {
                                AchievementCompleted(achievementsInProgress[ach]);
                            }
                        }
                        else if (valueThisStage >= achievementsInProgress[ach].amount)
                        {
                            AchievementCompleted(achievementsInProgress[ach]);
                        }
                    }
                    else if (valueTotal >= achievementsInProgress[ach].amount)
                    {
                        AchievementCompleted(achievementsInProgress[ach]);
                    }
                    break;
                case Achievement.AchievementType.Thunder:
                    if (achievementsInProgress[ach].isLevelSpecific == true || achievementsInProgress[ach].resetsOnLevelComplete == true)
                    {
                        if (achievementsInProgress[ach].exactly)
                        {
                            if (valueThisStage == achievementsInProgress[ach].amount)
                            {
                                AchievementCompleted(achievementsInProgress[ach]);
                            }
                        }
                        else if (valueThisStage >= achievementsInProgress[ach].amount)
                        {
                            AchievementCompleted(achievementsInProgress[ach]);
                        }
                    }
                    else if (valueTotal >= achievementsInProgress[ach].amount)
                    {
                        AchievementCompleted(achievementsInProgress[ach]);
                    }
                    break;
                case Achievement.AchievementType.Throw:
                    if (achievementsInProgress[ach].isLevelSpecific == true || achievementsInProgress[ach].resetsOnLevelComplete == true)
                    {
                        if (achievementsInProgress[ach].exactly)
                        {
                            if (valueThisStage == achievementsInProgress[ach].amount)
                            {
                                AchievementCompleted(achievementsInProgress[ach]);
                            }
                        }
                        else if (valueThisStage >= achievementsInProgress[ach].amount)
                        {
                            AchievementCompleted(achievementsInProgress[ach]);
                        }
                    }
                    else if (valueTotal >= achievementsInProgress[ach].amount)
                    {
                        AchievementCompleted(achievementsInProgress[ach]);
                    }
                    break;
                case Achievement.AchievementType.Checkpoint:
                    if (achievementsInProgress[ach].isLevelSpecific == true || achievementsInProgress[ach].resetsOnLevelComplete == true)
                    {
                        if (achievementsInProgress[ach].exactly)
                        {
                            if (valueThisStage == achievementsInProgress[ach].amount)
                            {
                                AchievementCompleted(achievementsInProgress[ach]);
                            }
                        }
                        else if (valueThisStage >= achievementsInProgress[ach].amount)
                        {
                            AchievementCompleted(achievementsInProgress[ach]);
                        }
                    }
                    else if (valueTotal >= achievementsInProgress[ach].amount)
                    {
                        AchievementCompleted(achievementsInProgress[ach]);
                    }
                    break;
                // Only level-specific or resetting achievements can complete here; the other kind
                // falls through to the break without a check.
                case Achievement.AchievementType.KillsOneThrow:
                    if (achievementsInProgress[ach].isLevelSpecific == true || achievementsInProgress[ach].resetsOnLevelComplete == true)
                    {
                        if (valueThisStage >= achievementsInProgress[ach].amount)
                        {
                            AchievementCompleted(achievementsInProgress[ach]);
                        }
                        break;
                    }
                    break;
                // Compares the manager's collected count and ignores the passed values; since
                // completions raise that count as they happen, a later call can complete an
                // achievement that an earlier call in the same pass could not.
                case Achievement.AchievementType.Achievements:
                    if (achievementsCollected >= achievementsInProgress[ach].amount)
                    {
                        AchievementCompleted(achievementsInProgress[ach]);
                    }
                    break;
                case Achievement.AchievementType.TurnAround:


                    if (achievementsInProgress[ach].isLevelSpecific == true || achievementsInProgress[ach].resetsOnLevelComplete == true)
                    {

                        if (achievementsInProgress[ach].exactly)
                        {
                            if (valueThisStage == achievementsInProgress[ach].amount)
                            {
                                AchievementCompleted(achievementsInProgress[ach]);
                            }
                        }
                        else if (valueThisStage >= achievementsInProgress[ach].amount)
                        {
                            AchievementCompleted(achievementsInProgress[ach]);
                        }
                    }
                    else if (valueTotal >= achievementsInProgress[ach].amount)
                    {
                        AchievementCompleted(achievementsInProgress[ach]);
                    }
                    break;
                case Achievement.AchievementType.Date:
                    // Months.Any matches every month; the day must match exactly. Both compare
                    // against the date stored in Awake.
                    if (month == (int)achievementsInProgress[ach].month || achievementsInProgress[ach].month == Achievement.Months.Any)
                    {
                        if (day == achievementsInProgress[ach].day)
                        {

                            AchievementCompleted(achievementsInProgress[ach]);

                        }
                    }


                    break;
                case Achievement.AchievementType.Collection:
                    //check if collection exists check all achievements in colleciton for completion
                    if (achievementsInProgress[ach].AchievementCollection != null && achievementsInProgress[ach].AchievementCollection.Count > 0)
                    {
                        bool complete = true;
                        for (int i = 0; i < achievementsInProgress[ach].AchievementCollection.Count; i++)
                        {
                            if (!PlayerPrefs.HasKey(achievementsInProgress[ach].AchievementCollection[i].GetSaveCode()))
                            {
                                Debug.LogError("achievement not in list:" + achievementsInProgress[ach].AchievementCollection[i].NAME);
                                continue;
                            }

                            if (PlayerPrefs.GetInt(achievementsInProgress[ach].AchievementCollection[i].GetSaveCode()) == 0)
                            {
                                complete = false;
                                break;
                            }


                        }
                        if (complete)
                        {
                            AchievementCompleted(achievementsInProgress[ach]);
                        }
                    }
                    break;
                // Revive has no exactly option: the level or total value only needs to reach the
                // amount.
                case Achievement.AchievementType.Revive:
                    if (achievementsInProgress[ach].isLevelSpecific == true || achievementsInProgress[ach].resetsOnLevelComplete == true)
                    {
                        if (valueThisStage >= achievementsInProgress[ach].amount)
                        {
                            AchievementCompleted(achievementsInProgress[ach]);
                        }
                    }
                    else if (valueTotal >= achievementsInProgress[ach].amount)
                    {
                        AchievementCompleted(achievementsInProgress[ach]);
                    }
                    break;
                // Distance compares only the total, so level-specific settings on a distance
                // achievement are not used here.
                case Achievement.AchievementType.distance:
                    if (valueTotal >= achievementsInProgress[ach].amount)
                    {
                        AchievementCompleted(achievementsInProgress[ach]);
                    }
                    break;
                case Achievement.AchievementType.LightningKills:
                    if (achievementsInProgress[ach].isLevelSpecific == true || achievementsInProgress[ach].resetsOnLevelComplete == true)
                    {
                        if (valueThisStage >= achievementsInProgress[ach].amount)
                        {
                            AchievementCompleted(achievementsInProgress[ach]);
                        }
                    }
                    else if (valueTotal >= achievementsInProgress[ach].amount)
                    {
                        AchievementCompleted(achievementsInProgress[ach]);
                    }
                    break;
                default:
                    break;

            }

        }

    }
    /// <summary>
    /// Applies the removals queued by AchievementCompleted; run outside the CheckAchievementMet
    /// loop so the list is not changed while being indexed.
    /// </summary>
    void RemoveCompleted()
    {
        if (achievementsToRemove.Count > 0)
        {
            foreach (Achievement ach in achievementsToRemove)
            {
                achievementsInProgress.Remove(ach);
            }
            achievementsToRemove.Clear();
        }

    }
    /// <summary>
    /// Raises the collected count, marks the achievement, queues it for removal, shows it through
    /// an AchievementShower if one is in the scene, and saves both its flag and the new count at
    /// once. An achievement whose key is missing is still counted and marked but its flag is not
    /// stored.
    /// </summary>
    private void AchievementCompleted(Achievement ach)
    {
        achievementsCollected++;
        ach.completed = true;
        achievementsToRemove.Add(ach);
        if (FindObjectOfType<AchievementShower>())
        {
            FindObjectOfType<AchievementShower>().AddAchievement(ach);
        }
        if (PlayerPrefs.HasKey(ach.GetSaveCode()))
        {
            PlayerPrefs.SetInt(ach.GetSaveCode(), 1);
        }
        else
        {
            Debug.LogError("achievement code not part of playerprefs");
        }

        PlayerPrefs.SetInt("achievementsCollected", achievementsCollected);

    }

    /// <summary>
    /// Both meta checks use the OnAchievementGet check time; the Achievements branch reads the
    /// collected count and the Collection branch reads saved flags, so neither needs the values
    /// passed here.
    /// </summary>
    public void checkProgressAndCollection()
    {
        CheckAchievementMet(Achievement.AchievementType.Achievements, EnemyType.Type.Boar, Achievement.CheckTime.OnAchievementGet, int.MinValue, achievementsCollected);
        CheckAchievementMet(Achievement.AchievementType.Collection, EnemyType.Type.Boar, Achievement.CheckTime.OnAchievementGet, int.MinValue, int.MinValue);
    }
    /// <summary>
    /// Runs all end-of-level checks with per-level values, then the meta checks, so achievements
    /// earned in this pass already count toward collected totals and collections, and only then
    /// applies the queued removals.
    /// </summary>
    public void LevelFinished()
    {
        // Uses FindObjectOfType for the player instead of the Singleton used by Health and
        // BossKill; the current HP is the value compared.
        CheckAchievementMet(Achievement.AchievementType.Health, EnemyType.Type.Boar, Achievement.CheckTime.OnLevelComplete, FindObjectOfType<Player>().GetComponent<CharacterHP>().CurrentHP, int.MinValue);
        CheckAchievementMet(Achievement.AchievementType.Kills, EnemyType.Type.All, Achievement.CheckTime.OnLevelComplete, killedTotalThisLevel, int.MinValue);
        CheckAchievementMet(Achievement.AchievementType.DoubleJump, EnemyType.Type.None, Achievement.CheckTime.OnLevelComplete, doubleJumpsThisLevel, int.MinValue);
        CheckAchievementMet(Achievement.AchievementType.Jump, EnemyType.Type.None, Achievement.CheckTime.OnLevelComplete, jumpsThisLevel, int.MinValue);
        CheckAchievementMet(Achievement.AchievementType.TurnAround, EnemyType.Type.None, Achievement.CheckTime.OnLevelComplete, turnsThisLevel, int.MinValue);
        CheckAchievementMet(Achievement.AchievementType.PlayerDeaths, EnemyType.Type.None, Achievement.CheckTime.OnLevelComplete, playerDeadThisLevel, int.MinValue);
        CheckAchievementMet(Achievement.AchievementType.Thunder, EnemyType.Type.Boar, Achievement.CheckTime.OnLevelComplete, thundersSummonedThisLevel, int.MinValue);
        CheckAchievementMet(Achievement.AchievementType.LightningKills, EnemyType.Type.Boar, Achievement.CheckTime.OnLevelComplete, KilledWithLightningThisLevel, int.MinValue);
        CheckAchievementMet(Achievement.AchievementType.Checkpoint, EnemyType.Type.Boar, Achievement.CheckTime.OnLevelComplete, checkpointsReachedThisLevel, int.MinValue);
        CheckAchievementMet(Achievement.AchievementType.Mead, EnemyType.Type.Boar, Achievement.CheckTime.OnLevelComplete, meadsDrunkThisLevel, int.MinValue);
        checkProgressAndCollection();
        RemoveCompleted();

    }

    /// <summary>
    /// Public entry point for callers that need the queued removals applied outside LevelFinished.
    /// </summary>
    public void RemoveCompletedAchievements()
    {
        RemoveCompleted();
    }

    /// <summary>
    /// Returns the running total for persistent achievements and -1 when there is none:
    /// level-specific or resetting achievements, and types without a stored total such as Time,
    /// Score, Health or Date.
    /// </summary>
    public int GetCurrentValueOfPersistantAchievement(Achievement ach)
    {
        if (ach.isLevelSpecific == true || ach.resetsOnLevelComplete == true)
        {
            //persistant achievements are not specific to one level and dont reset per level.
            return -1;
        }
        switch (ach.typeOfAchievement)
        {
            case Achievement.AchievementType.Kills:
                switch (ach.TypeOfEnemy)
                {
                    case EnemyType.Type.Boar:
                        return boarsKilledTotal;
                    case EnemyType.Type.Crow:
                        return crowsKilledTotal;
                    case EnemyType.Type.Draugr:
                        return draugrsKilledTotal;
                    case EnemyType.Type.FireElemental:
                        return fireElementalsKilledTotal;
                    case EnemyType.Type.FireGiant:
                        return fireGiantsKilledTotal;
                    case EnemyType.Type.HellHound:
                        return hellHoundsKilledTotal;
                    case EnemyType.Type.IceElemental:
                        return iceElementalsKilledTotal;
                    case EnemyType.Type.IceGhost:
                        return iceGhostsKilledTotal;
                    case EnemyType.Type.IceGiant:
                        return iceGiantsKilledTotal;
                    case EnemyType.Type.IceTroll:
                        return iceTrollsKilledTotal;
                    case EnemyType.Type.Imp:
                        return impsKilledTotal;
                    case EnemyType.Type.Skeleton:
                        return skeletonsKilledTotal;
                    case EnemyType.Type.SkeletonCrow:
                        return skeletonCrowsKilledTotal;
                    case EnemyType.Type.SuperDraugr:
                        return superDraugrsKilledTotal;
                    case EnemyType.Type.Werewolf:
                        return werewolfsKilledTotal;
                    case EnemyType.Type.Wolf:
                        return wolfsKilledTotal;
                    // Boss counts are session values, so these totals start from zero in each new
                    // session.
                    case EnemyType.Type.Fenris:
                        return FenrirsKilled;
                    case EnemyType.Type.Surt:
                        return SurtsKilled;
                    case EnemyType.Type.Nidhogg:
                        return NidhoggsKilled;
                    case EnemyType.Type.Hel:
                        return HelsKilled;
                    case EnemyType.Type.None:
                        return -1;
                    case EnemyType.Type.All:
                        return KilledTotal;
                }
                break;
            case Achievement.AchievementType.Time:
                break;
            case Achievement.AchievementType.Health:
                break;
            case Achievement.AchievementType.Mead:
                return meadsDrunkTotal;

            case Achievement.AchievementType.PlayerDeaths:
                return playerDeadTotal;

            case Achievement.AchievementType.Score:
                break;
            case Achievement.AchievementType.Clear:
                break;
            case Achievement.AchievementType.Undamaged:
                break;
            case Achievement.AchievementType.Jump:
                return jumpsTotal;
            case Achievement.AchievementType.DoubleJump:
                return doubleJumpsTotal;
            case Achievement.AchievementType.Thunder:
                return thundersSummonedTotal;

            case Achievement.AchievementType.Throw:
                return hammerThrownTotal;

            case Achievement.AchievementType.Checkpoint:
                return checkpointsReachedTotal;

            case Achievement.AchievementType.KillsOneThrow:
                break;
            case Achievement.AchievementType.Achievements:
                return achievementsCollected;

            case Achievement.AchievementType.TurnAround:
                return turnsTotal;

            case Achievement.AchievementType.Date:
                break;
            case Achievement.AchievementType.Collection:
                break;
            case Achievement.AchievementType.Revive:
                return playerRevivedTotal;
            case Achievement.AchievementType.distance:
                return distanceTraveledTotal;
            case Achievement.AchievementType.LightningKills:
                return KilledWithLightning;
            case Achievement.AchievementType.boughtGame:
                break;
            case Achievement.AchievementType.Mute:
                break;
            default:
                break;
        }
        return -1;
    }
    /// <summary>
    /// Delays the Date check by one second; only Date achievements whose check time is
    /// OnTitleScreen are considered.
    /// </summary>
    public void Date()
    {
        StartCoroutine(CheckAchievementAfterTime(1f, Achievement.AchievementType.Date, EnemyType.Type.Boar, Achievement.CheckTime.OnTitleScreen, int.MinValue, int.MinValue));
    }


    /// <summary>
    /// Clears saved flags, star display state and completed flags on the Achievement objects found
    /// in the scene, zeroes the saved counters and per-level values, then rebuilds the in-progress
    /// list from the full list. An AchievementShower must be present, because its shown and cleared
    /// lists are replaced directly.
    /// </summary>
    public void ResetAllAchievements()
    {
        List<Achievement> list = new List<Achievement>();
        list.AddRange(FindObjectsOfType<Achievement>());
        for (int i = 0; i < list.Count; i++)
        {
            if (PlayerPrefs.HasKey(list[i].GetSaveCode()))
            {
                // Only flags stored as one are rewritten; keys already at zero and missing keys
                // are left unchanged.
                if (PlayerPrefs.GetInt(list[i].GetSaveCode()) == 1)
                {
                    Debug.Log("reset: " + list[i].name);
                    PlayerPrefs.SetInt(list[i].GetSaveCode(), 0);
                }
            }
            if (list[i].isStarAchievement)
            {
                list[i].starShown = false;
            }
            list[i].completed = false;
        }
        resetSavedProgress();
        ResetTempCounters();
        // Dropping the removal queue means achievements completed before the reset are not later
        // removed from the rebuilt in-progress list.
        achievementsToRemove = new List<Achievement>();
        achievementsInProgress = new List<Achievement>();
        achievementsInProgress.AddRange(achievements);
        AchievementShower show = FindObjectOfType<AchievementShower>();
        show.clearedAchievements = new List<Achievement>();
        show.shownAchievements = new List<Achievement>();
    }
}
