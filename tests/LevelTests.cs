/*
 * Exercises a built level scene through the Engine harness: loading a Level into the LevelManager,
 * handing music from menu to level, completing a level and showing the win screen, keeping the
 * leaderboard in PlayerPrefs, and leaving for the menu or the next level. The helpers drive the
 * scene in a fixed order: Complete sets the score and time that CompleteLevel reads, then runs the
 * clock until the score screen is up, and Board reads the saved spots back. Static fields on
 * LevelManager, Player, PlayerScore and GameConfig, and PlayerPrefs, are shared with the game
 * code, so a value a test sets before Build decides what the scene loads. Values written by one
 * call are also still there for the next call in the same test.
 */
using System.Linq;
using SpriteTile;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>
    /// Builds a Level with the given id whose names differ from the scene's default level, so a
    /// test can tell which one was loaded; the test for level 8 expects a map three tiles wide from
    /// this LevelData text.
    /// </summary>
    static Level L(int id)
    {
        // A ScriptableObject has to be made through CreateInstance; Unity does not support
        // constructing one with new.
        Level l = ScriptableObject.CreateInstance<Level>();
        l.LevelName = "Frost Peak";
        l.LevelSubName = "Ice";
        l.LevelNr = "1";
        l.LevelID = id;
        l.LevelData = new TextAsset("0.0 0.0 0.0\n\n0.5\n\n0.7");
        return l;
    }

    static string T(GameObject go) => go.GetComponent<Text>().text;

    /// <summary>
    /// CompleteLevel leaves Time.timeScale at 0, so it is set back to 1 before each call or the
    /// fade would never advance; 1.1 s covers the roughly 0.5 s plus 0.6 s fade seen in the
    /// completion test.
    /// </summary>
    static void Complete(LevelScene s, int score, string time)
    {
        PlayerPrefs.SetInt("currentscore", score);
        PlayerScore.timeText = time;
        Time.timeScale = 1;
        s.LevelManager.CompleteLevel();
        Engine.Run(1.1f);
    }

    /// <summary>
    /// Joins name, score and time for spots 1 to 5 of level 1, so a spot holding You, 250 and 00:05
    /// reads You25000:05; a missing key gives an empty name, 0 and an empty time.
    /// </summary>
    static string Board() => string.Join(",", Enumerable.Range(1, 5).Select(i => "highscore_lvl1_spot_" + i)
        .Select(k => PlayerPrefs.GetString(k + "_name", "") + PlayerPrefs.GetInt(k, 0) + PlayerPrefs.GetString(k + "_time", "")));

    [Fact]
    public void StartingTheLevelLoadsItsMapDecorAndSong()
    {
        LevelScene s = LevelScene.Build();
        // Prefabs are added before the first Frame so the level start finds them in the lists.
        s.Level.ParallaxPrefabs.Add(Engine.Prefab("Hills"));
        s.Level.Backgrounds.Add(Engine.Prefab("Sky"));
        Engine.Frame();
        LevelManager lm = s.LevelManager;
        Assert.Equal("Hills(Clone)", lm.ParallaxParent.GetChild(0).name);
        Assert.NotNull(s.Camera.transform.Find("Sky(Clone)"));
        Assert.Equal((30, 4), (lm.MapSize.x, lm.MapSize.y));
        // Layer 0 tiles become one-way platforms: each carries a PlatformEffector2D with a 170
        // degree arc and a Platform component.
        Assert.All(Tile.Colliders[0], t => Assert.Equal(170, t.GetComponent<PlatformEffector2D>().surfaceArc));
        Assert.All(Tile.Colliders[0], t => Assert.NotNull(t.GetComponent<Platform>()));
        // The first runtime object is the parent of the blocking blocks, which sit in column 29 at
        // rows 2 and 1 of the 30 by 4 map.
        Assert.Equal(new[] { "BlockingBlockParent", "(29.00, 2.00, 0.00)", "(29.00, 1.00, 0.00)" },
            lm.RuntimeObjects.Select((o, i) => i == 0 ? o.name : o.transform.position.ToString()));
        Assert.All(lm.RuntimeObjects.Skip(1), o => Assert.Same(lm.RuntimeObjects[0].transform, o.transform.parent));
        Assert.All(Tile.Colliders[1], t => Assert.False(t.gameObject.activeSelf));
        Assert.Equal(2, Tile.Colliders[2].Count);
        // Layer 2 tiles are hazards: triggers on physics layer 8 whose DamageSource deals 50 and
        // explodes.
        Assert.All(Tile.Colliders[2], t => Assert.Equal((true, 50, true, 8),
            (t.GetComponent<Collider2D>().isTrigger, t.GetComponent<DamageSource>().Damage, t.GetComponent<DamageSource>().CausesExplosion, t.gameObject.layer)));
        Assert.Contains((new TileInfo(0, 7), 2, 4f, AnimType.Loop), Tile.Animated);
        Assert.Equal(("Forest Trail", "The Old Road", "1", 1), (lm.Title.text, lm.SubTitle.text, lm.LevelNr, lm.LevelID));
        CameraFollow cam = s.Camera.GetComponent<CameraFollow>();
        Assert.Equal((12f, 17f, 9f), (cam.MinX, cam.MaxX, cam.extraYStrength));
        // The default level gets no snow, unlike the levels with ids 7 to 9 below.
        Assert.False(lm.Snow.activeSelf);
        AudioSource src = AudioController.Instance.Source;
        Assert.Equal("Forest Song", src.clip.name);
        Assert.True(src.isPlaying);
    }

    [Fact]
    public void TheSelectedLevelIsLoadedWithSnowAndCameraStrengthByLevel()
    {
        Level eight = L(8);
        // The static LevelData is set before Build, so the scene loads this level instead of its
        // default.
        LevelManager.LevelData = eight;
        LevelScene s = LevelScene.Build();
        Engine.Frame();
        LevelManager lm = s.LevelManager;
        CameraFollow cam = s.Camera.GetComponent<CameraFollow>();
        Assert.Same(eight, LevelManager.LevelData);
        Assert.Equal(("Frost Peak", 8, 3), (lm.Title.text, lm.LevelID, lm.MapSize.x));
        Assert.True(lm.Snow.activeSelf);
        // Level 8 gets an extra Y strength of 6, while 7 and 9 keep 9 even though all three show
        // snow.
        Assert.Equal(6f, cam.extraYStrength);
        GameObject oldBlock = lm.RuntimeObjects[1];
        foreach (int id in new[] { 7, 9 })
        {
            // Snow is switched off first so the next assertion proves LoadLevel turns it on again.
            lm.Snow.SetActive(false);
            lm.LoadLevel(L(id));
            Assert.True(lm.Snow.activeSelf);
            Assert.Equal(9f, cam.extraYStrength);
        }
        // Destroy only takes effect at the end of a frame, and Unity's == reports a destroyed
        // object as null only after that.
        Engine.Frame();
        Assert.True(oldBlock == null);
    }

    [Fact]
    public void APlayingSongIsKeptAndTheLevelSongPlaysWhenItEnds()
    {
        LevelScene s = LevelScene.Build();
        // The menu song is started before the first frame, so the level has to find a song already
        // playing.
        AudioController.PlayMenuMusic();
        AudioSource src = AudioController.Instance.Source;
        Engine.Frame();
        Assert.Equal("Menu Song", src.clip.name);
        // After 91 seconds the menu song has run out and is not replaced at once; within two more
        // seconds the level song has started.
        Engine.Run(91, 1);
        Assert.False(src.isPlaying);
        Engine.Run(2, 1);
        Assert.Equal(("Forest Song", true), (src.clip.name, src.isPlaying));
    }

    [Fact]
    public void CompletingTheLevelFadesOutThenShowsTheScores()
    {
        LevelScene s = LevelScene.Build();
        LevelManager lm = s.LevelManager;
        // Running 5.5 s makes the level timer read 00:05, which the win screen and leaderboard
        // then show.
        Engine.Run(5.5f);
        AchievementManager.INSTANCE.Turn();
        PlayerPrefs.SetInt("currentscore", 250);
        Player.HowManyCheckpointsReached = 2;
        lm.CompleteLevel();
        // Completion clears the active runestone and pauses the timer straight away, before any
        // fade.
        Assert.Null(Runestone.ActiveRunestone);
        Assert.True(PlayerScore.TimerPaused);
        Engine.Run(0.5f);
        // Half way through the fade the black overlay is at about half alpha.
        Assert.InRange(lm.BlackFade.color.a, 0.45f, 0.55f);
        Assert.False(s.Rate.gameObject.activeSelf);
        Engine.Run(0.6f);
        Assert.True(s.Rate.gameObject.activeSelf);
        // The win screen stays hidden behind the rate popup until that popup is closed below.
        Assert.False(s.WinScreen.activeSelf);
        Assert.Equal((true, false, 0f), (lm.PopupCamera.activeSelf, lm.SettingsScreen.activeSelf, lm.BlackFade.color.a));
        // Level number 1 is shown as the Roman numeral I, and the time 00:05 comes from the 5.5 s
        // run above.
        Assert.Equal(new[] { "I", "The Old Road", "The Old Road", "Forest", "250", "00:05", "250", "00:05" }, new[] { T(lm.levelNr),
            lm.LevelNameCenter.text, lm.LevelNameRight.text, lm.ChapterNameRight.text, T(lm.Score), T(lm.TimeScore), lm.WinScreenScore[0].ScoreText.text, lm.WinScreenScore[0].TimeText.text });
        // The 250 run takes the top spot, and the next spot holds the name none with a score of 0
        // and no time.
        Assert.StartsWith("You25000:05,none0,", Board());
        // The current score and checkpoint count are reset to 0 after being used, and turns has
        // been counted once.
        Assert.Equal((0, 0, 1), (PlayerPrefs.GetInt("currentscore"), Player.HowManyCheckpointsReached, PlayerPrefs.GetInt("turns")));
        Assert.Contains("Level_Completed LevelID=1", Firebase.Analytics.FirebaseAnalytics.LoggedEvents);
        // Time is frozen behind the score screen.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(lm.Blur.enabled);
        s.Rate.Close();
        Assert.True(s.WinScreen.activeSelf);
    }

    [Fact]
    public void CompletingJudgesScoreTimeAndLevelEndAchievements()
    {
        LevelScene s = LevelScene.Build();
        Achievement[] a = AchievementManager.INSTANCE.GetComponentsInChildren<Achievement>();
        (a[0].typeOfAchievement, a[0].timeToGetChecked, a[0].amount) = (Achievement.AchievementType.Score, Achievement.CheckTime.OnScoreScreen, 100);
        (a[1].typeOfAchievement, a[1].timeToGetChecked, a[1].amount) = (Achievement.AchievementType.Time, Achievement.CheckTime.OnScoreScreen, 60);
        a[2].timeToGetChecked = Achievement.CheckTime.OnLevelComplete;
        Engine.Run(5);
        PlayerPrefs.SetInt("currentscore", 100);
        s.LevelManager.CompleteLevel();
        Assert.All(a, x => Assert.True(x.completed));
    }

    [Fact]
    public void TheWinScreenShowsTheLevelNumberInRomanNumerals()
    {
        LevelScene s = LevelScene.Build();
        Engine.Frame();
        // Numbers 2 and 3 become II and III, while 4 comes out as I.
        foreach ((string nr, string roman) in new[] { ("2", "II"), ("3", "III"), ("4", "I") })
        {
            s.Level.LevelNr = nr;
            Complete(s, 10, "00:10");
            Assert.Equal(roman, T(s.LevelManager.levelNr));
        }
    }

    [Fact]
    public void TheLeaderboardKeepsFiveSortedByScoreThenTime()
    {
        LevelScene s = LevelScene.Build();
        Engine.Frame();
        PlayerPrefs.SetInt("highscore_lvl1_spot_1", 200);
        PlayerPrefs.SetString("highscore_lvl1_spot_1_name", "Odin");
        PlayerPrefs.SetString("highscore_lvl1_spot_1_time", "00:20");
        // Spot 1 is seeded with 200, so 300 goes above it and 100 below it, leaving two spots
        // empty.
        Complete(s, 300, "01:00");
        Complete(s, 100, "00:30");
        Assert.Equal("You30001:00,Odin20000:20,You10000:30,none0,none0", Board());
        // The 300 runs tie, and the faster 00:50 ranks ahead of 01:00, as 00:20 does ahead of
        // 00:40 for the 200 runs.
        Complete(s, 300, "00:50");
        Complete(s, 200, "00:40");
        Assert.Equal("You30000:50,You30001:00,Odin20000:20,You20000:40,You10000:30", Board());
        Player.HasDiedOnce = true;
        // After a death no time is shown, and the 200 score still pushes out the 100 run but is
        // saved with no time, so it ranks after the timed 200 entries.
        Complete(s, 200, "00:01");
        Assert.Equal(("", ""), (T(s.LevelManager.TimeScore), s.LevelManager.WinScreenScore[0].TimeText.text));
        Assert.Equal("You30000:50,You30001:00,Odin20000:20,You20000:40,You200", Board());
        Player.HasDiedOnce = false;
        // With an equal score a timed 200 run replaces the untimed one in fifth place.
        Complete(s, 200, "00:50");
        Assert.Equal("You30000:50,You30001:00,Odin20000:20,You20000:40,You20000:50", Board());
        // A 150 run is below all five entries and is dropped, leaving the board unchanged.
        Complete(s, 150, "00:10");
        Assert.Equal("You30000:50,You30001:00,Odin20000:20,You20000:40,You20000:50", Board());
    }

    [Fact]
    public void LeavingTheFreeVersionGoesToTheMenuWithItsMusic()
    {
        LevelScene s = LevelScene.Build();
        Engine.Frame();
        Player.HasDiedOnce = true;
        // In the free version exiting always goes to scene 1, even after the level was completed.
        s.LevelManager.ExitToMenu();
        Engine.Frame();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        AudioSource src = AudioController.Instance.Source;
        Assert.Equal(("Menu Song", true), (src.clip.name, src.isPlaying));
        // Exiting stores 1 under the level's name, clears HasDiedOnce and leaves the timer paused.
        Assert.Equal((1, false, true), (PlayerPrefs.GetInt("Forest Trail"), Player.HasDiedOnce, PlayerScore.TimerPaused));
        Assert.True(s.LevelRoot == null);
        // The level's own objects are destroyed while the achievement manager survives the scene
        // change.
        Assert.True(AchievementManager.INSTANCE != null);
    }

    [Fact]
    public void TheFullVersionGoesOnToTheNextLevelThenToTheMenuAfterTheLast()
    {
        LevelScene s = LevelScene.Build();
        Engine.Frame();
        Level next = L(2);
        // The level list holds the current level then the next one, so the current level is not
        // the last.
        LevelSelectUI.LevelList.AddRange(new[] { s.Level, next });
        GameConfig.IsFullVersion = true;
        Complete(s, 100, "00:30");
        s.LevelManager.ExitToMenu();
        Engine.Frame();
        // Exiting after a completion in the full version loads scene 2 with the next level set as
        // LevelData and stops the music.
        Assert.Equal((2, 1), (SceneManager.GetActiveScene().buildIndex, LevelSelectUI.CurrentLevelId));
        Assert.Same(next, LevelManager.LevelData);
        AudioSource src = AudioController.Instance.Source;
        Assert.False(src.isPlaying);
        // A new scene is built to stand in for scene 2 loading the next level, and the full
        // version flag is set again for it.
        s = LevelScene.Build();
        GameConfig.IsFullVersion = true;
        Engine.Run(2.5f);
        Assert.Equal(("Frost Peak", "00:02"), (s.LevelManager.Title.text, PlayerScore.timeText));
        // The same AudioSource is still used, so the audio controller outlives the scene change.
        Assert.Same(src, AudioController.Instance.Source);
        // The current level is now last in the list, so exiting goes back to the menu scene with
        // the menu song.
        s.LevelManager.ExitToMenu();
        Engine.Frame();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(("Menu Song", true), (src.clip.name, src.isPlaying));
    }
}
