/*
 * Drives the achievement system through a built level. Each test adds Achievement objects under a
 * fresh manager object, wakes it, then fires game events, either as trigger messages between scene
 * objects or as direct calls to the manager's counters. It then checks completed flags, saved
 * PlayerPrefs keys and the popups that show them. In every test that wakes the manager,
 * achievements are added and set up before Wake. Time moves only through Engine.Run and
 * Engine.Frame, so delays such as the shower's display time are tested by stepping past them.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using T = Achievement.AchievementType;

public class AchievementTests : GameTest
{
    /// <summary>
    /// Holds the AchievementManager that Add puts achievements under; NewManager replaces it.
    /// </summary>
    GameObject root;
    LevelScene scene;

    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from its own manager object.
    /// </summary>
    public AchievementTests()
    {
        NewManager();
    }

    /// <summary>
    /// Every manager gets an Achievements-type achievement with amount 0, checked when another is
    /// got, as completedAllAchievement. CollectionReadsSavedKeysAndTheLastOneNeedsAllOthers expects
    /// its amount to read 3 after waking with three others, so the 0 set here does not last.
    /// </summary>
    void NewManager()
    {
        root = LevelScene.Make("Achievements", null, typeof(AchievementManager));
        Achievement all = Add(T.Achievements, 0);
        all.timeToGetChecked = Achievement.CheckTime.OnAchievementGet;
        root.GetComponent<AchievementManager>().completedAllAchievement = all;
    }

    Achievement Add(T type, int amount, string name = "")
    {
        // The third argument is "a" plus root's child count at the call. The same Adds in the same
        // order after NewManager therefore repeat the same strings, which ProgressSurvivesARestart
        // depends on.
        return LevelScene.AddAchievement(root, name, "a" + root.transform.childCount, type, amount);
    }

    AchievementManager Wake()
    {
        // Root is activated before the level is built. One frame then runs, so the scene has
        // started before the test acts, and the manager is read from the static INSTANCE.
        root.SetActive(true);
        scene = LevelScene.Build();
        Engine.Frame();
        return AchievementManager.INSTANCE;
    }

    [Fact]
    public void JumpingAwardsOnceAndTheShowerShowsIt()
    {
        Achievement jump = Add(T.Jump, 1, "JUMPER");
        AchievementManager m = Wake();
        Engine.Run(0.5f);
        // The two Jump commands go through the player's PlayerDispatcher, and the second must not
        // award again: the counter and the saved achievementsCollected stay at 1.
        scene.Player.GetComponent<PlayerDispatcher>().CommandRequested.Invoke(Command.Jump);
        scene.Player.GetComponent<PlayerDispatcher>().CommandRequested.Invoke(Command.Jump);
        AchievementShower shower = scene.Shower;
        Assert.True(jump.completed);
        Assert.Equal(1, m.achievementsCollected);
        Assert.Equal(1, PlayerPrefs.GetInt("achievementsCollected"));
        Assert.Equal(1, PlayerPrefs.GetInt(jump.GetSaveCode()));
        // While the shower shows the new achievement the game runs at timeScale 0.3. After 3.1
        // more seconds it is expected hidden, with time back at 1 and the achievement in
        // clearedAchievements.
        Assert.True(shower.showing);
        Assert.Equal(0.3f, Time.timeScale);
        // The printer spells the name with letter images whose sprite names are the characters, so
        // the first six read JUMPER.
        Assert.Equal("JUMPER", string.Concat(shower.printer.letters.Take(6).Select(l => l.img.sprite.name)));
        Assert.True(shower.printer.letters[0].active);
        Engine.Run(3.1f);
        Assert.False(shower.showing);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(shower.printer.letters[0].active);
        Assert.Equal(new[] { jump }, shower.clearedAchievements);
    }

    [Fact]
    public void HitsDeathsKillsAndCheckpointsFromPlayAward()
    {
        Achievement boar = Add(T.Kills, 1), lightning = Add(T.LightningKills, 1), stone = Add(T.Checkpoint, 1), died = Add(T.PlayerDeaths, 1);
        Achievement hel = Add(T.Health, 0);
        hel.timeToGetChecked = Achievement.CheckTime.OnBossKill;
        hel.boss = EnemyType.Type.Hel;
        hel.resetsOnLevelComplete = true;
        AchievementManager m = Wake();
        // The player touching the enemy's collider counts as a hit taken this level.
        scene.Player.SendMessage("OnTriggerEnter2D", scene.Enemy.GetComponent<Collider2D>());
        Assert.True(m.takenDamageThisLevel);
        Engine.Run(1.5f);
        scene.Hammer.GetComponent<DamageSource>().isLightning = true;
        // One hammer hit flagged isLightning is expected to complete both the Kills and the
        // LightningKills achievement, each needing 1.
        scene.Enemy.SendMessage("OnTriggerEnter2D", scene.Hammer.GetComponent<Collider2D>());
        Assert.True(boar.completed && lightning.completed);
        GameObject rune = LevelScene.Make("Stone", null, typeof(BoxCollider2D), typeof(Runestone));
        rune.tag = "Runestone";
        rune.SetActive(true);
        scene.Player.SendMessage("OnTriggerEnter2D", rune.GetComponent<Collider2D>());
        Assert.True(stone.completed);
        GameObject spear = LevelScene.Make("Spear", null, typeof(BoxCollider2D), typeof(DamageSource));
        // A damage of 500 makes one touch kill the player, and later the boss. hel, checked only
        // on a Hel boss kill, must ignore the player's death and complete on the boss's.
        LevelScene.Set(spear.GetComponent<DamageSource>(), "damage", 500);
        spear.SetActive(true);
        scene.Player.SendMessage("OnTriggerEnter2D", spear.GetComponent<Collider2D>());
        Assert.True(died.completed);
        Assert.False(hel.completed);
        scene.Boss.SendMessage("OnTriggerEnter2D", spear.GetComponent<Collider2D>());
        Assert.True(hel.completed);
    }

    [Fact]
    public void PublicCountersAwardSomeOnlyOnEveryFifthOrTenth()
    {
        Achievement mead = Add(T.Mead, 2), thunder = Add(T.Thunder, 1), health = Add(T.Health, 70), oneThrow = Add(T.KillsOneThrow, 2);
        Achievement thrown = Add(T.Throw, 3), distance = Add(T.distance, 2), turn = Add(T.TurnAround, 1);
        health.resetsOnLevelComplete = oneThrow.resetsOnLevelComplete = true;
        AchievementManager m = Wake();
        m.DrankMead();
        Assert.False(mead.completed);
        m.DrankMead();
        m.Lightning();
        m.Health(Achievement.CheckTime.OnIncrease);
        Assert.True(mead.completed && thunder.completed && health.completed);
        // With the weapon marked Thrown, kills between HammerReturned calls count as one throw.
        // Two throws of one kill each leave oneThrow (amount 2) open; a throw with two kills
        // completes it.
        scene.Player.AddComponent<PlayerWeapon>().State = PlayerWeaponState.Thrown;
        m.EnemyDied(EnemyType.Type.Crow);
        m.HammerReturned();
        m.EnemyDied(EnemyType.Type.Crow);
        m.HammerReturned();
        Assert.False(oneThrow.completed);
        m.EnemyDied(EnemyType.Type.Crow);
        m.EnemyDied(EnemyType.Type.Crow);
        m.HammerReturned();
        Assert.True(oneThrow.completed);
        // Throw and distance counts are judged only at every fifth call, and TurnAround at every
        // tenth. thrown reaches its 3 at i = 3 and distance its 2 at i = 2, yet both stay open
        // until i = 5; turn stays open until i = 10.
        for (int i = 1; i <= 10; i++)
        {
            m.ThrewHammer();
            m.Distance();
            m.Turn();
            Assert.Equal(i >= 5, thrown.completed);
            Assert.Equal(i >= 5, distance.completed);
            Assert.Equal(i == 10, turn.completed);
        }
    }

    [Fact]
    public void LevelSpecificAchievementsCountThisLevelOthersTheTotal()
    {
        Achievement level1 = Add(T.Jump, 2), level2 = Add(T.Jump, 1), perLevel = Add(T.Jump, 3), total = Add(T.Jump, 3);
        level1.isLevelSpecific = level2.isLevelSpecific = true;
        level1.Level = Achievement.Levels.Level1;
        level2.Level = Achievement.Levels.Level2;
        perLevel.resetsOnLevelComplete = true;
        AchievementManager m = Wake();
        // Two jumps meet level1's 2 in this level, while level2 belongs to another level and total
        // has 2 of 3. After ResetTempCounters, one jump brings total's lifetime count to 3, but
        // perLevel has only 1 of 3.
        m.Jumping(false);
        m.Jumping(false);
        Assert.True(level1.completed);
        Assert.False(level2.completed || total.completed);
        m.ResetTempCounters();
        m.Jumping(false);
        Assert.True(total.completed);
        Assert.False(perLevel.completed);
    }

    [Fact]
    public void ExactlyLessThanAndAtLeastAreJudgedAtTheirCheckTime()
    {
        // exactly 2, exactly 3, LessThan 2, LessThan 1, at least 2, at least 3; two jumps made
        int[] amounts = { 2, 3, 2, 1, 2, 3 };
        Achievement[] a = amounts.Select(n => Add(T.Jump, n)).ToArray();
        for (int i = 0; i < a.Length; i++)
        {
            a[i].resetsOnLevelComplete = true;
            // All six are judged only at level completion. With two jumps, LessThan with amount 2
            // is expected to pass and with amount 1 to fail, so reaching the amount still counts
            // as within it.
            a[i].timeToGetChecked = Achievement.CheckTime.OnLevelComplete;
            a[i].exactly = i < 2;
            a[i].LessThan = i == 2 || i == 3;
        }
        AchievementManager m = Wake();
        m.Jumping(false);
        m.Jumping(false);
        Assert.DoesNotContain(a, x => x.completed);
        m.LevelFinished();
        Assert.Equal(new[] { true, false, true, false, true, false }, a.Select(x => x.completed));
    }

    [Fact]
    public void NeverTakenDamageDropsOutAfterAHitUntilTheLevelResets()
    {
        Achievement unhurt = Add(T.Health, 999), jump = Add(T.Jump, 1);
        // neverTakenDamage blocks both, even jump, which does not reset with the level. After
        // TakenDamage neither completes; once ResetTempCounters clears the hit, the same jump and
        // finish complete them.
        unhurt.resetsOnLevelComplete = unhurt.neverTakenDamage = jump.neverTakenDamage = true;
        unhurt.timeToGetChecked = Achievement.CheckTime.OnLevelComplete;
        AchievementManager m = Wake();
        m.TakenDamage();
        m.Jumping(false);
        m.LevelFinished();
        Assert.False(unhurt.completed || jump.completed);
        m.ResetTempCounters();
        m.Jumping(false);
        m.LevelFinished();
        Assert.True(unhurt.completed && jump.completed);
    }

    [Fact]
    public void KillAchievementsByTypeAllEnemiesAndZeroKills()
    {
        Achievement allBoars = Add(T.Kills, 0), allEnemies = Add(T.Kills, 0), noWolf = Add(T.Kills, 0), noBoar = Add(T.Kills, 0), crow = Add(T.Kills, 1);
        allBoars.All = allEnemies.All = true;
        allEnemies.TypeOfEnemy = EnemyType.Type.All;
        noWolf.TypeOfEnemy = EnemyType.Type.Wolf;
        crow.TypeOfEnemy = EnemyType.Type.Crow;
        noWolf.exactly = noBoar.exactly = noWolf.resetsOnLevelComplete = noBoar.resetsOnLevelComplete = true;
        AchievementManager m = Wake();
        // noWolf and noBoar want exactly zero kills of their type, so after one boar from
        // EnemyDied only noWolf is done. The All achievements wait until the scene's own enemy
        // dies to the hammer; a bare EnemyDied call does not complete them.
        m.EnemyDied(EnemyType.Type.Boar);
        Assert.True(noWolf.completed);
        Assert.False(noBoar.completed || crow.completed || allBoars.completed || allEnemies.completed);
        scene.Enemy.SendMessage("OnTriggerEnter2D", scene.Hammer.GetComponent<Collider2D>());
        Assert.True(allBoars.completed && allEnemies.completed);
    }

    [Fact]
    public void CollectionReadsSavedKeysAndTheLastOneNeedsAllOthers()
    {
        Achievement thunder = Add(T.Thunder, 1), mead = Add(T.Mead, 1), collection = Add(T.Collection, 0);
        collection.timeToGetChecked = Achievement.CheckTime.OnAchievementGet;
        collection.AchievementCollection.AddRange(new[] { thunder, mead });
        AchievementManager m = Wake();
        Achievement all = m.completedAllAchievement;
        Assert.Equal(3, all.amount);
        m.Lightning();
        m.checkProgressAndCollection();
        Assert.False(collection.completed);
        // Collection is judged from saved keys: writing mead's key to 1 completes it, though mead
        // itself is not done, so the completed-all one still waits.
        PlayerPrefs.SetInt(mead.GetSaveCode(), 1);
        m.checkProgressAndCollection();
        Assert.True(collection.completed);
        Assert.False(all.completed);
        m.DrankMead();
        m.checkProgressAndCollection();
        Assert.True(all.completed);
        // The count of 4 is thunder, mead, collection and the completed-all one.
        Assert.Equal(4, PlayerPrefs.GetInt("achievementsCollected"));
    }

    [Fact]
    public void ProgressSurvivesARestart()
    {
        Add(T.Jump, 1);
        Add(T.Jump, 5);
        AchievementManager m = Wake();
        m.Jumping(false);
        m.Jumping(false);
        // The stub's Application.Quit writes PlayerPrefs to the file. The rebuilt manager, with
        // the same Add order and so the same save strings, must restore the completed jump, the
        // 2-jump counter and the collected count.
        Application.Quit();
        Engine.Reset();
        NewManager();
        Achievement jump = Add(T.Jump, 1), jumps = Add(T.Jump, 5), added = Add(T.Mead, 1);
        m = Wake();
        Assert.True(jump.completed);
        Assert.DoesNotContain(jump, m.achievementsInProgress);
        Assert.Equal(2, m.GetCurrentValueOfPersistantAchievement(jumps));
        Assert.Equal(1, m.achievementsCollected);
        // Completed achievements leave achievementsInProgress, so the collected count equals all
        // achievements minus those still in progress.
        Assert.Equal(m.achievements.Count - m.achievementsInProgress.Count, m.achievementsCollected);
        // An achievement with no saved entry is expected to get its key written as 0.
        Assert.True(PlayerPrefs.HasKey(added.GetSaveCode()));
        Assert.Equal(0, PlayerPrefs.GetInt(added.GetSaveCode()));
    }

    [Fact]
    public void ResetAchievementsPressedWipesProgress()
    {
        Achievement jump = Add(T.Jump, 1), jumps = Add(T.Jump, 9);
        jump.isStarAchievement = jump.starShown = true;
        AchievementManager m = Wake();
        m.Jumping(false);
        m.Jumping(false);
        m.SaveData();
        // The 3.1 seconds let the shower finish, so jump is in clearedAchievements before Pressed
        // must empty it.
        Engine.Run(3.1f);
        new GameObject("Reset").AddComponent<ResetAchievements>().Pressed();
        Assert.False(jump.completed || jump.starShown);
        Assert.Equal(0, PlayerPrefs.GetInt(jump.GetSaveCode()));
        // The jump counter is saved under the key jumps, which the wipe also zeroes.
        Assert.Equal(0, PlayerPrefs.GetInt("jumps"));
        Assert.Equal(0, m.GetCurrentValueOfPersistantAchievement(jumps));
        Assert.Equal(0, m.achievementsCollected);
        Assert.Equal(m.achievements, m.achievementsInProgress);
        Assert.Empty(scene.Shower.clearedAchievements);
        m.Jumping(false);
        Assert.True(jump.completed);
    }

    [Fact]
    public void MuteButtonCompletesMute()
    {
        Achievement mute = Add(T.Mute, 0);
        Wake();
        new GameObject("Mute").AddComponent<muteButton>().Pressed();
        Assert.True(mute.completed);
    }

    [Fact]
    public void DateAndPurchaseAreCheckedAfterTheirDelays()
    {
        Achievement bought = Add(T.boughtGame, 0), date = Add(T.Date, 0);
        date.timeToGetChecked = Achievement.CheckTime.OnTitleScreen;
        date.month = Achievement.Months.March;
        date.day = 14;
        AchievementManager m = Wake();
        Assert.Equal(DateTime.Now.Month, m.month);
        // month comes from the system clock; the test overrides month and day to match date's
        // March 14.
        m.month = 3;
        m.day = 14;
        m.purchasedGame();
        // both due at 1.5 s
        Engine.Run(0.5f);
        m.Date();
        // purchasedGame ran at 0 s and Date at 0.5 s. At 1.45 s neither is due, but at 1.55 s both
        // are, which puts Date's delay at 1 s after its call.
        Engine.Run(0.95f);
        Assert.False(bought.completed || date.completed);
        Engine.Run(0.1f);
        Assert.True(bought.completed && date.completed);
    }

    [Fact]
    public void DateNeedsItsMonthOrAnyAndItsDay()
    {
        Achievement any = Add(T.Date, 0), otherMonth = Add(T.Date, 0), otherDay = Add(T.Date, 0);
        any.timeToGetChecked = otherMonth.timeToGetChecked = otherDay.timeToGetChecked = Achievement.CheckTime.OnTitleScreen;
        any.day = otherMonth.day = 14;
        otherDay.day = 15;
        otherMonth.month = Achievement.Months.April;
        otherDay.month = Achievement.Months.March;
        AchievementManager m = Wake();
        m.month = 3;
        m.day = 14;
        m.Date();
        // 1.1 s passes Date's delay. any, left at its default month, is expected to pass on day
        // 14; otherMonth fails on April and otherDay on day 15.
        Engine.Run(1.1f);
        Assert.True(any.completed);
        Assert.False(otherMonth.completed || otherDay.completed);
    }

    [Fact]
    public void ASceneLoadAfterDeathCountsOneReviveAndClearsTheLevelsKills()
    {
        Achievement revive = Add(T.Revive, 1), twoBoars = Add(T.Kills, 2), boars = Add(T.Kills, 9);
        twoBoars.resetsOnLevelComplete = true;
        AchievementManager m = Wake();
        m.EnemyDied(EnemyType.Type.Boar);
        SceneManager.LoadScene(1);
        Engine.Frame();
        Assert.False(revive.completed);
        m.PlayerDied();
        // The earlier reload had no death and counted nothing. After one PlayerDied, two reloads
        // count one revive, not two.
        SceneManager.LoadScene(1);
        Engine.Frame();
        SceneManager.LoadScene(1);
        Engine.Frame();
        Assert.True(revive.completed);
        Assert.Equal(1, m.GetCurrentValueOfPersistantAchievement(revive));
        m.EnemyDied(EnemyType.Type.Boar);
        // The reloads cleared this level's kills, so twoBoars has 1 of 2, while boars keeps its
        // lifetime 2.
        Assert.False(twoBoars.completed);
        Assert.Equal(2, m.GetCurrentValueOfPersistantAchievement(boars));
    }

    LevelSelectAchievementShower Popup()
    {
        // Builds the popup by hand: a fade image left inactive so ShowInfo's activation shows,
        // world and stage texts, a grey material, and three visualizers each with a name text and
        // an icon image. The popup is activated only once all parts are set.
        GameObject go = LevelScene.Make("Popup", null, typeof(RectTransform), typeof(LevelSelectAchievementShower));
        LevelSelectAchievementShower p = go.GetComponent<LevelSelectAchievementShower>();
        p.PopUpBgrFade = LevelScene.Make("Fade", go, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        p.PopUpBgrFade.gameObject.SetActive(false);
        p.worldName = LevelScene.Make("World", go, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        p.StageName = LevelScene.Make("Stage", go, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        p.greyScaleMaterial = new Material(Shader.Find("Grey"));
        for (int i = 0; i < 3; i++)
        {
            AchievementVisualization v = LevelScene.Make("V", go, typeof(RectTransform), typeof(Text), typeof(Image), typeof(AchievementVisualization)).GetComponent<AchievementVisualization>();
            v.NameText = v.GetComponent<Text>();
            v.Icon = v.GetComponent<Image>();
            p.AchievementVisualizers.Add(v);
        }
        go.SetActive(true);
        return p;
    }

    [Fact]
    public void ShowInfoShowsALevelsThreeAchievements()
    {
        Achievement[] a = { Add(T.Jump, 1, "A"), Add(T.Jump, 2, "B"), Add(T.Jump, 3, "C") };
        a[1].completed = true;
        LevelSelectAchievementShower p = Popup();
        p.lvlSelect = LevelScene.Make("Select", null, typeof(LevelSelectUI)).GetComponent<LevelSelectUI>();
        p.lvlSelect.HeaderText = p.gameObject.AddComponent<Text>();
        p.lvlSelect.HeaderText.text = "Midgard";
        LevelUIElement ele = new GameObject("Level").AddComponent<LevelUIElement>();
        ele.Subtitle = new GameObject("Sub", typeof(Text));
        ele.Subtitle.GetComponent<Text>().text = "The Old Road";
        ele.ID = 2;
        ele.achievements.AddRange(a);
        // StageName takes the subtitle, and worldName the header with ID 2 read as III. Icons of
        // unfinished achievements get the grey material, while the completed B has none.
        p.ShowInfo(ele);
        Assert.True(p.showing && p.PopUpBgrFade.gameObject.activeSelf);
        Assert.Equal("The Old Road", p.StageName.text);
        Assert.Equal("Midgard III", p.worldName.text);
        Assert.Equal("ABC", string.Concat(p.AchievementVisualizers.Select(v => v.NameText.text)));
        Assert.Equal(new[] { p.greyScaleMaterial, null, p.greyScaleMaterial }, p.AchievementVisualizers.Select(v => v.Icon.material));
        p.RemoveInfo();
        Assert.False(p.showing || p.PopUpBgrFade.gameObject.activeSelf);
    }

    [Fact]
    public void GameScenePopupTakesTheLevelsStarAchievementsAndWarnsWithoutThree()
    {
        Achievement[] a = { Add(T.Jump, 1, "A"), Add(T.Jump, 2, "B"), Add(T.Jump, 3, "C") };
        foreach (Achievement x in a)
        {
            x.isLevelSpecific = x.isStarAchievement = true;
            x.Level = Achievement.Levels.Level1;
        }
        Wake();
        LevelSelectAchievementShower p = Popup();
        p.ShowInfoFromGameScene();
        Assert.True(p.showing && p.PopUpBgrFade.gameObject.activeSelf);
        Assert.Equal("The Old Road", p.StageName.text);
        Assert.Equal("Forest Trail", p.worldName.text);
        Assert.Equal("ABC", string.Concat(p.AchievementVisualizers.Select(v => v.NameText.text)));
        p.RemoveInfo();
        a[2].isStarAchievement = false;
        // The stub's Debug writes through Console, so redirecting Console.Out captures the
        // warnings. With only two star achievements, and with an empty element, the two calls must
        // log two "didn't have 3" warnings and show nothing.
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        p.ShowInfoFromGameScene();
        p.ShowInfo(new GameObject("Level").AddComponent<LevelUIElement>());
        Console.SetOut(console);
        Assert.False(p.showing || p.PopUpBgrFade.gameObject.activeSelf);
        Assert.Equal(2, log.ToString().Split("didn't have 3").Length - 1);
    }
}
