/*
 * Drives boss, camera and time-effect components inside a simulated level. The tests cover Boss
 * level completion, Hel's minion attack and invulnerability, Nidhogg's attack events, the follow
 * camera, zoom, screen shake, time stutter and the bobbing rock. Each test builds its own scene,
 * then advances time with Engine.Run or Engine.Frame before asserting. Static events, singletons
 * and the time scale are reached directly, so a test sets whatever of these it relies on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BossCameraTests : GameTest
{
    /// <summary>
    /// Spawns one ArenaBorder per given x at height 1, and any border past x 10 becomes a right
    /// border. It then adds a Hel boss at (14,1) wired to its Animator, HP, collider and renderer,
    /// with Skeleton and Draugr prefabs worth 50 points each. The borders are active before the
    /// boss is activated, and the half-second run lets start-up finish before the caller acts.
    /// </summary>
    static HelBoss BuildHel(params float[] borders)
    {
        foreach (float x in borders)
        {
            GameObject b = LevelScene.Make("Border", null, typeof(ArenaBorder));
            b.transform.position = new Vector3(x, 1);
            b.GetComponent<ArenaBorder>().IsRightBorder = x > 10;
            b.SetActive(true);
        }
        GameObject go = LevelScene.Make("Hel Boss", null, typeof(Animator), typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(CharacterDispatcher), typeof(CharacterHP), typeof(HelBoss));
        go.transform.position = new Vector3(14, 1);
        HelBoss hel = go.GetComponent<HelBoss>();
        hel.Anim = go.GetComponent<Animator>();
        hel.BossHP = go.GetComponent<CharacterHP>();
        hel.HitCollider = go.GetComponent<BoxCollider2D>();
        hel.HelRenderer = go.GetComponent<SpriteRenderer>();
        GameObject[] prefabs = new[] { "Skeleton", "Draugr" }.Select(n => Engine.Prefab(n, typeof(Rigidbody2D), typeof(AIDispatcher), typeof(CharacterHP), typeof(CharacterMovement), typeof(EnemyScore))).ToArray();
        Array.ForEach(prefabs, p => LevelScene.Set(p.GetComponent<EnemyScore>(), "score", 50));
        hel.SkeletonPrefab = prefabs[0];
        hel.DraugrPrefab = prefabs[1];
        go.SetActive(true);
        Engine.Run(0.5f);
        return hel;
    }

    [Fact]
    public void TheBossDeathCompletesTheLevel()
    {
        LevelScene s = LevelScene.Build();
        Engine.Run(0.5f);
        s.LevelManager.FadeoutTime = 0.2f;
        // One hammer contact is expected to finish the boss and complete the level. GODDESS DOWN
        // becomes the only completed achievement, and the score timer pauses at once.
        s.Boss.SendMessage("OnTriggerEnter2D", s.Hammer.GetComponent<Collider2D>());
        Assert.Equal("GODDESS DOWN", AchievementManager.INSTANCE.GetAllCompletedAchievements().Single().NAME);
        Assert.True(PlayerScore.TimerPaused);
        // With the fade-out shortened to 0.2 s, three seconds are enough for the rate popup to
        // open and for game time to freeze at 0.
        Engine.Run(3f);
        Assert.True(s.Rate.gameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void CompleteLevelChecksBossKillOnlyWithAnEnemyType()
    {
        LevelScene s = LevelScene.Build();
        Engine.Run(0.5f);
        Achievement hel = UnityEngine.Object.FindObjectsOfType<Achievement>().First(a => a.NAME == "GODDESS DOWN");
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        // A Boss with no EnemyType logs an error and completes no achievement, yet it still pauses
        // the timer and leaves no active runestone. The scene's real boss then completes GODDESS
        // DOWN.
        new GameObject("Nameless", typeof(Boss)).GetComponent<Boss>().CompleteLevel();
        Assert.Contains("Error: boss didn't have a EnemyType.cs attached", log.ToString());
        Assert.False(hel.completed);
        Assert.True(PlayerScore.TimerPaused);
        Assert.Null(Runestone.ActiveRunestone);
        s.Boss.GetComponent<Boss>().CompleteLevel();
        Assert.True(hel.completed);
    }

    [Fact]
    public void HelAttackSpawnsGroundedMinionsAndHelIsInvulnerableUntilTheyDie()
    {
        LevelScene s = LevelScene.Build();
        // This Hel is built with no borders and destroyed at once. Its Minions list must stay
        // empty after the live boss attacks.
        HelBoss destroyed = BuildHel();
        UnityEngine.Object.Destroy(destroyed.gameObject);
        HelBoss hel = BuildHel(4, 19);
        // Seed 1 fixes the random choices, giving two skeletons, one at each border, and a draugr
        // at the left border.
        UnityEngine.Random.InitState(1);
        ScriptableObject.CreateInstance<HelAttack>().OnStateEnter(hel.Anim, default, 0);
        List<GameObject> m = hel.Minions.ToList();
        Assert.Equal(new[] { "Skeleton(Clone)", "Skeleton(Clone)", "Draugr(Clone)" }, m.Select(o => o.name));
        // Minions appear at the border x at y 1.02, just above the border height of 1. They face
        // inward: right at the left border, left at the right one.
        Assert.Equal(new Vector3(4, 1.02f), m[0].transform.position);
        Assert.Equal(new Vector3(19, 1.02f), m[1].transform.position);
        Assert.Equal(new Vector3(4, 1.02f), m[2].transform.position);
        Assert.Equal(new[] { true, false, true }, m.Select(o => o.GetComponent<CharacterMovement>().isFacingRight));
        Assert.Empty(destroyed.Minions);
        // Each pass of the loop first checks that Hel is still shielded, with her hit collider and
        // CanBeHurt off, and then kills one minion. The shield drops only after the third death.
        Engine.Frame();
        foreach (GameObject minion in m)
        {
            Assert.True(hel.BossHP.IsInvulnerable);
            Assert.False(hel.HitCollider.enabled || hel.Anim.GetBool("CanBeHurt"));
            minion.SendMessage("OnTriggerEnter2D", s.Hammer.GetComponent<Collider2D>());
        }
        Assert.False(hel.BossHP.IsInvulnerable);
        Assert.True(hel.HitCollider.enabled && hel.Anim.GetBool("CanBeHurt"));
        // Although each minion prefab was given a score of 50, killing them must leave the saved
        // currentscore at 0.
        Assert.Equal(0, PlayerPrefs.GetInt("currentscore"));
    }

    [Fact]
    public void WithoutTwoBordersMinionsSpawnAtTheCameraEdgesAndTheDraugrMaySpawnRight()
    {
        LevelScene s = LevelScene.Build();
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        // Three borders trigger the too-many-borders warning. The spawn then falls back to the
        // camera edges instead of border positions.
        HelBoss hel = BuildHel(4, 6, 19);
        Assert.Contains("Warning: There is too much arena Borders on This Map", log.ToString());
        UnityEngine.Random.InitState(0);
        HelBoss.BossAttack.Invoke();
        Vector3 cam = s.Camera.transform.position;
        // Edge spawns sit 32/3 units on either side of the camera x. With seed 0 the draugr takes
        // the right-hand spot, shares the second skeleton's position and faces left.
        Assert.Equal(cam.x - 32f / 3, hel.Minions[0].transform.position.x, 3);
        Assert.Equal(cam.x + 32f / 3, hel.Minions[1].transform.position.x, 3);
        Assert.Equal(hel.Minions[1].transform.position, hel.Minions[2].transform.position);
        Assert.False(hel.Minions[2].GetComponent<CharacterMovement>().isFacingRight);
    }

    [Fact]
    public void HelFacesThePlayerAndLeavesTheDamageState()
    {
        LevelScene s = LevelScene.Build();
        HelBoss hel = BuildHel();
        // flipX starts set. Once the player moves to x 20, right of Hel at 14, a single frame
        // clears it.
        Assert.True(hel.HelRenderer.flipX);
        s.Player.transform.position = new Vector3(20, 1);
        Engine.Frame();
        Assert.False(hel.HelRenderer.flipX);
        // Entering the HelTookDamage state must set AfterHit on the boss animator.
        ScriptableObject.CreateInstance<HelTookDamage>().OnStateEnter(hel.Anim, default, 0);
        Assert.True(hel.Anim.GetBool("AfterHit"));
    }

    [Fact]
    public void NidhoggAttackEventsRaiseTheirStaticEventThenOnAttack()
    {
        List<string> order = new List<string>();
        // The three static events and the component's OnAttack all log to one list. Each Attack
        // message must raise its own static event before OnAttack.
        NidhoggBoss.NidhoggTopAttack.AddListener(() => order.Add("top"));
        NidhoggBoss.NidhoggMiddleAttack.AddListener(() => order.Add("middle"));
        NidhoggBoss.NidhoggBottomAttack.AddListener(() => order.Add("bottom"));
        GameObject nidhogg = new GameObject("Nidhogg", typeof(NidhoggAttacks));
        nidhogg.GetComponent<NidhoggAttacks>().OnAttack.AddListener(() => order.Add("attack"));
        nidhogg.SendMessage("AttackTop");
        nidhogg.SendMessage("AttackMiddle");
        nidhogg.SendMessage("AttackBottom");
        Assert.Equal(new[] { "top", "attack", "middle", "attack", "bottom", "attack" }, order);
    }

    [Fact]
    public void BossAIStateLogsEnterAndExit()
    {
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        BossAIState state = ScriptableObject.CreateInstance<BossAIState>();
        Animator anim = new GameObject("Boss", typeof(Animator)).GetComponent<Animator>();
        state.OnStateEnter(anim, default, 0);
        state.OnStateExit(anim, default, 0);
        // Enter and exit each write one tagged line to the console, in that order.
        Assert.Equal("#BossAIState+# Enter" + Environment.NewLine + "#BossAIState+# Exit" + Environment.NewLine, log.ToString());
    }

    [Fact]
    public void CameraSnapsToThePlayerThenEasesWithinItsRange()
    {
        LevelScene s = LevelScene.Build();
        Transform cam = s.Camera.transform;
        Engine.Frame();
        // On the first frame the camera snaps to (12,2,-10). With the player at 15, the next frame
        // moves it by only 5 * 2 / 60. With the player at 25, it comes to rest at 17 however long
        // it runs.
        Assert.Equal(new Vector3(12, 2, -10), cam.position);
        s.Player.transform.position = new Vector3(15, 1);
        Engine.Frame();
        Assert.Equal(12 + 5 * 2 / 60f, cam.position.x, 4);
        s.Player.transform.position = new Vector3(25, 1);
        Engine.Run(5f);
        Assert.Equal(17f, cam.position.x);
    }

    [Fact]
    public void CameraDropsWithHeightAndCentresOnTheBoss()
    {
        LevelScene s = LevelScene.Build();
        Transform cam = s.Camera.transform;
        CameraFollow follow = s.Camera.GetComponent<CameraFollow>();
        s.Player.transform.position = new Vector3(14, 14.19f);
        Engine.Run(10f);
        // With the player at y 14.19, the camera settles at x 16 and y 14.19 + 1 - 4.5.
        // CenterOnThor(true) pulls x to the boss at 14, false returns it to 16, and the OnBoss
        // message has the same effect as true.
        Assert.Equal(16f, cam.position.x, 3);
        Assert.Equal(14.19f + 1 - 4.5f, cam.position.y, 3);
        follow.CenterOnThor(true);
        Engine.Run(10f);
        Assert.Equal(14f, cam.position.x, 2);
        follow.CenterOnThor(false);
        Engine.Run(10f);
        Assert.Equal(16f, cam.position.x, 2);
        s.Camera.SendMessage("OnBoss");
        Engine.Run(10f);
        Assert.Equal(14f, cam.position.x, 2);
    }

    [Fact]
    public void ThePlayersHitUndoesTheZoom()
    {
        LevelScene s = LevelScene.Build();
        Camera cam = s.Camera.GetComponent<Camera>();
        Engine.Run(0.5f);
        // DoZoom(true) eases orthographicSize from 5 down to 3.5. An enemy touching the player
        // brings it back to 5.
        s.Camera.GetComponent<Zoom>().DoZoom(true);
        Engine.Run(10f);
        Assert.Equal(3.5f, cam.orthographicSize, 3);
        s.Player.SendMessage("OnTriggerEnter2D", s.Enemy.GetComponent<Collider2D>());
        Engine.Run(10f);
        Assert.Equal(5f, cam.orthographicSize, 3);
    }

    [Fact]
    public void ZoomRunsInUnscaledTimeAndOnlyThePlayersHitUndoesIt()
    {
        LevelScene s = LevelScene.Build();
        Zoom zoom = s.Camera.GetComponent<Zoom>();
        Engine.Run(0.5f);
        zoom.DoZoom(true);
        Time.timeScale = 0;
        // At timeScale 0, one 0.1-second frame still shrinks the size from 5 to 4.85, so zoom
        // advances in unscaled time. A hammer hitting the enemy leaves zoom set; only the player's
        // own hit undoes it.
        Engine.Frame(0.1f);
        Assert.Equal(4.85f, zoom.cam.orthographicSize, 4);
        Time.timeScale = 1;
        s.Enemy.SendMessage("OnTriggerEnter2D", s.Hammer.GetComponent<Collider2D>());
        Assert.True(zoom.zoom);
    }

    [Fact]
    public void PrintersShakeMovesTheCameraAndReturnsItExactly()
    {
        LevelScene s = LevelScene.Build();
        Engine.Run(0.5f);
        // CameraFollow is disabled so that only the shake moves the camera. After 0.06 s the
        // camera is 0.01 to 0.5 units away, and one second later it is back exactly at its start.
        s.Camera.GetComponent<CameraFollow>().enabled = false;
        Vector3 start = s.Camera.transform.position;
        s.Shower.printer.Shake();
        Engine.Run(0.06f);
        Assert.InRange(Vector3.Distance(start, s.Camera.transform.position), 0.01f, 0.5f);
        Engine.Run(1f);
        Assert.Equal(start, s.Camera.transform.position);
    }

    [Fact]
    public void ShakeUsesRealTimeWhenNotAtNormalSpeedAndCanWorkInLocalSpace()
    {
        Screenshake shake = new GameObject("Shaker", typeof(Screenshake)).GetComponent<Screenshake>();
        Transform obj = new GameObject("Obj").transform;
        obj.position = new Vector3(3, 4);
        // With timeScale 0 the shake still runs on real time and then restores the world position
        // (3,4).
        Time.timeScale = 0;
        shake.StartShake(obj.gameObject, 0.1f, 0.5f);
        Engine.Run(0.06f);
        Assert.InRange(Vector3.Distance(new Vector3(3, 4), obj.position), 0.01f, 0.5f);
        Engine.Run(1f);
        Assert.Equal(new Vector3(3, 4), obj.position);
        Time.timeScale = 1;
        Transform child = new GameObject("Child").transform;
        child.SetParent(obj, false);
        child.localPosition = new Vector3(1, 1);
        // The extra true makes the shake work in local space. Moving the parent to (10,0)
        // mid-shake carries the child, which ends exactly at local (1,1), world (11,1).
        shake.StartShake(child.gameObject, 0.3f, 1f, true);
        Engine.Run(0.1f);
        obj.position = new Vector3(10, 0);
        Assert.InRange(Vector3.Distance(new Vector3(11, 1), child.position), 0.01f, 1f);
        Engine.Run(1f);
        Assert.Equal(new Vector3(11, 1), child.position);
    }

    [Fact]
    public void TheUKeyStuttersTimeFor30RealMilliseconds()
    {
        LevelScene.Build();
        Engine.Run(0.5f);
        // After U, timeScale is still 0.001 following the second 0.02-second frame and is back at
        // 1 after the third.
        Engine.PressKey(KeyCode.U);
        Engine.Frame(0.02f);
        Engine.Frame(0.02f);
        Assert.Equal(0.001f, Time.timeScale);
        Engine.Frame(0.02f);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void OneStutterAtATimeAndNoneWhileAnAchievementShows()
    {
        LevelScene s = LevelScene.Build();
        Engine.Run(0.5f);
        // The second Stutter arrives while the first is running and is ignored, because time is
        // back at 1 after 40 ms. Once an achievement shows, timeScale holds at 0.3 and later
        // stutters leave it there.
        TimeStutter.INSTANCE.Stutter();
        Engine.Frame(0.02f);
        TimeStutter.INSTANCE.Stutter();
        Engine.Frame(0.02f);
        Assert.Equal(1f, Time.timeScale);
        TimeStutter.INSTANCE.Stutter();
        s.Shower.AddAchievement(UnityEngine.Object.FindObjectOfType<Achievement>());
        Engine.Run(0.1f);
        Assert.Equal(0.3f, Time.timeScale);
        TimeStutter.INSTANCE.Stutter();
        Engine.Frame(0.02f);
        Assert.Equal(0.3f, Time.timeScale);
    }

    [Fact]
    public void RockBobsAroundItsStartByStr()
    {
        // Over 300 frames x never changes, while y swings 4 ± str and reaches about 3.5 and 4.5
        // within small tolerances.
        Rock rock = new GameObject("Rock", typeof(Rock)).GetComponent<Rock>();
        rock.transform.position = new Vector3(3, 4);
        rock.str = 0.5f;
        rock.speed = 2;
        List<Vector3> seen = new List<Vector3>();
        for (int i = 0; i < 300; i++)
        {
            Engine.Frame();
            seen.Add(rock.transform.position);
        }
        Assert.All(seen, p => Assert.Equal(3f, p.x));
        Assert.InRange(seen.Min(p => p.y), 3.5f - 1e-4f, 3.51f);
        Assert.InRange(seen.Max(p => p.y), 4.49f, 4.5f + 1e-4f);
    }
}
