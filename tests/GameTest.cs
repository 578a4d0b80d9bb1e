// Shared by the tests: each starts on a clean engine with its own prefs file, and the game's statics
// as a fresh start has them. The tests share that state, so they run one at a time.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".prefs");

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", PrefsFile);
        File.Delete(PrefsFile);
        Engine.Reset();
        GameConfig.isExist = false;
        GameConfig.IsFullVersion = false;
        GameConfig.FakeFull = false;
        GameConfig.state = GameState.MainScreen;
        GameConfig.backActions.Clear();
        LevelManager.LevelData = null;
        LevelSelectUI.CurrentLevelId = 0;
        LevelSelectUI.LevelList.Clear();
        MenuController.LastChapter = null;
        Player.HowManyCheckpointsReached = 0;
        Player.HasDiedOnce = false;
        PlayerScore.TimerPaused = false;
        PlayerScore.IsActiveRunestoneDefault = true;
        PlayerScore.timeText = null;
        Runestone.ActiveRunestone = null;
        HelBoss.BossAttack = new VoidEvent();
        NidhoggBoss.NidhoggTopAttack = new VoidEvent();
        NidhoggBoss.NidhoggMiddleAttack = new VoidEvent();
        NidhoggBoss.NidhoggBottomAttack = new VoidEvent();
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        Firebase.Analytics.FirebaseAnalytics.LoggedEvents.Clear();
        Fabric.Crashlytics.Crashlytics.Logs.Clear();
        Firebase.Messaging.FirebaseMessaging.SubscribedTopics.Clear();
    }

    public void Dispose()
    {
        File.Delete(PrefsFile);
    }
}
