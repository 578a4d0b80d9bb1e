/*
 * Exercises the character components of the player and the boar enemy in a built level. The tests
 * cover damage, invulnerability, death and explosion, per-instance max HP, damage over time,
 * body-part bursts, jumping, AI triggers, attack animations, runestone checkpoints and UI input
 * blocking. Scene builds the level and caches the components the tests read. Source makes a
 * one-off DamageSource, Hit delivers a named contact message with the other object's collider, and
 * Child reads components from a character's Sprite child.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CharacterTests : GameTest
{
    /// <summary>
    /// These are filled only by Scene. A test that calls LevelScene.Build itself must not rely on
    /// them.
    /// </summary>
    LevelScene s;
    CharacterHP hp, boarHP;
    Rigidbody2D body, boarBody;
    PlayerDispatcher pd;

    /// <summary>
    /// LevelID is set before the half-second run, so start-up already sees it. The level-2 test
    /// then reads 100 HP for the player and 20 for the boar.
    /// </summary>
    void Scene(int levelId = 1)
    {
        s = LevelScene.Build();
        s.Level.LevelID = levelId;
        Engine.Run(0.5f);
        hp = s.Player.GetComponent<CharacterHP>();
        boarHP = s.Enemy.GetComponent<CharacterHP>();
        body = s.Player.GetComponent<Rigidbody2D>();
        boarBody = s.Enemy.GetComponent<Rigidbody2D>();
        pd = s.Player.GetComponent<PlayerDispatcher>();
    }

    /// <summary>
    /// The object stays inactive until its damage and the optional boolean flag, set to true by
    /// field name, are in place. Any extra component types come before DamageSource and
    /// BoxCollider2D.
    /// </summary>
    static GameObject Source(int damage, string flag = null, params System.Type[] types)
    {
        GameObject go = LevelScene.Make("Source", null, types.Append(typeof(DamageSource)).Append(typeof(BoxCollider2D)).ToArray());
        DamageSource d = LevelScene.Set(go.GetComponent<DamageSource>(), "damage", damage);
        if (flag != null)
        {
            LevelScene.Set(d, flag, true);
        }
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// The default is OnTriggerEnter2D; tests pass OnTriggerStay2D to act as a continued contact.
    /// </summary>
    static void Hit(GameObject target, GameObject other, string message = "OnTriggerEnter2D")
    {
        target.SendMessage(message, other.GetComponent<Collider2D>());
    }

    static T Child<T>(GameObject root)
    {
        return root.transform.Find("Sprite").GetComponent<T>();
    }

    [Fact]
    public void ABoarHitsThePlayer()
    {
        Scene();
        SpriteRenderer sprite = Child<SpriteRenderer>(s.Player);
        int took = 0;
        // One boar hit leaves 50 HP, fires CharacterTookDamage once, turns on invulnerability,
        // sets the damage achievement flag and TookDamage, and fades the sprite. The player stands
        // still at first, runs at 4 by 0.3 s, loses invulnerability by 1.3 s and is fully opaque
        // by 2.3 s.
        hp.CharacterTookDamage.AddListener(() => took++);
        Hit(s.Player, s.Enemy);
        Engine.Run(0.1f);
        Assert.Equal(50, hp.CurrentHP);
        Assert.Equal(1, took);
        Assert.True(hp.IsInvulnerable);
        Assert.True(AchievementManager.INSTANCE.takenDamageThisLevel);
        Assert.True(Child<Animator>(s.Player).GetBool("TookDamage"));
        Assert.True(sprite.color.a < 1);
        Assert.Equal(0, body.velocity.x);
        Engine.Run(0.2f);
        Assert.Equal(4, body.velocity.x);
        Engine.Run(1f);
        Assert.False(hp.IsInvulnerable);
        Engine.Run(1f);
        Assert.Equal(1, sprite.color.a);
    }

    [Fact]
    public void ThePlayerDiesAtZeroHP()
    {
        Scene();
        int died = 0;
        hp.CharacterDied.AddListener(() => died++);
        // Damage of 5 and then 500 brings HP to 0 and kills the player. The third hit lands on a
        // dead player and must not raise CharacterDied again.
        Hit(s.Player, Source(5));
        Hit(s.Player, Source(500));
        Hit(s.Player, Source(500));
        Engine.Run(0.5f);
        Assert.Equal(0, hp.CurrentHP);
        Assert.True(hp.IsDead);
        Assert.Equal(1, died);
        Assert.False(s.Hammer.GetComponent<DamageSource>().IsEnabled);
        Assert.Equal(0, body.velocity.x);
        // With no runestone reached, death logs Player_Died with zero checkpoints, sets the count
        // to -1, leaves HasDiedOnce false, pauses the timer and adds one to playerDeadTotal.
        Assert.StartsWith("Player_Died Checkpoints_Reached=0 ", Firebase.Analytics.FirebaseAnalytics.LoggedEvents.Last());
        Assert.Equal(-1, Player.HowManyCheckpointsReached);
        Assert.False(Player.HasDiedOnce);
        Assert.True(PlayerScore.TimerPaused);
        Assert.Equal(1, AchievementManager.INSTANCE.playerDeadTotal);
        Assert.True(Child<Animator>(s.Player).GetBool("IsDead"));
        // The dead body is left with gravity scale 1 and drag 2.
        Assert.Equal(1, body.gravityScale);
        Assert.Equal(2, body.drag);
    }

    [Fact]
    public void AnExplosiveHitBlowsTheBoarApartButNotTheBoss()
    {
        Scene();
        // The boar gets a Sprite child holding death animations and its soul and body-part
        // prefabs, plus the three particle systems CharacterHP plays; all are set by field name.
        GameObject sprite = LevelScene.Make("Sprite", s.Enemy, typeof(Animator), typeof(SpriteRenderer), typeof(CharacterDeathAnimations));
        LevelScene.Set(sprite.GetComponent<CharacterDeathAnimations>(), "characterSoulPrefab", Engine.Prefab("Soul").transform);
        LevelScene.Set(sprite.GetComponent<CharacterDeathAnimations>(), "characterBodyPartsPrefab", Engine.Prefab("Parts", typeof(CharacterBodyParts)).transform);
        ParticleSystem[] p = new[] { "takeDamageParticle", "DeathParticle", "loseHPParticle" }
            .Select(f => LevelScene.Make(f, s.Enemy, typeof(ParticleSystem)).GetComponent<ParticleSystem>()).ToArray();
        LevelScene.Set(LevelScene.Set(LevelScene.Set(boarHP, "takeDamageParticle", p[0]), "DeathParticle", p[1]), "loseHPParticle", p[2]);
        CharacterMovement boarMove = s.Enemy.GetComponent<CharacterMovement>(), move = s.Player.GetComponent<CharacterMovement>();
        // Both characters are marked stationary. A hammer hit of 5 must clear the flag on both,
        // leave the boar at 15 and play only the take-damage particles.
        boarMove.isStationary = move.isStationary = true;
        s.Hammer.GetComponent<DamageSource>().Damage = 5;
        Hit(s.Enemy, s.Hammer);
        Assert.Equal(15, boarHP.CurrentHP);
        Assert.False(boarMove.isStationary || move.isStationary);
        Assert.True(p[0].isPlaying);
        Assert.False(p[1].isPlaying);
        int exploded = 0;
        boarHP.CharacterExploded.AddListener(() => exploded++);
        // A 25-damage lightning source flagged causesExplosion kills and explodes the boar,
        // raising CharacterExploded once. The same source only lowers the boss to 35 HP and does
        // not explode it.
        GameObject bomb = Source(25, "causesExplosion");
        bomb.GetComponent<DamageSource>().isLightning = true;
        Hit(s.Enemy, bomb);
        Hit(s.Boss, bomb);
        Assert.True(boarHP.IsDead && boarHP.IsExploded);
        Assert.Equal(1, exploded);
        Assert.True(p[1].isPlaying);
        // The loseHP particle system holds 30 particles after the explosion.
        Assert.Equal(30, p[2].particleCount);
        Hit(s.Player, s.Enemy);
        Assert.Equal(70, hp.CurrentHP);
        Assert.Equal(1, AchievementManager.INSTANCE.KilledWithLightning);
        Assert.True(s.Enemy.GetComponent<EnemyDeath>().dead);
        Assert.Equal(0, boarBody.gravityScale);
        Assert.False(sprite.GetComponent<SpriteRenderer>().enabled);
        Assert.NotNull(Object.FindObjectOfType<CharacterBodyParts>());
        Assert.Equal(s.Enemy.transform.position, Object.FindObjectsOfType<Transform>().Single(t => t.name == "Soul(Clone)").position);
        // The boar's death counts one lightning kill, marks EnemyDeath dead, removes gravity,
        // hides the sprite and spawns body parts and a soul at its position. No Player_Died event
        // is logged.
        Assert.Equal(0, Player.HowManyCheckpointsReached);
        Assert.DoesNotContain(Firebase.Analytics.FirebaseAnalytics.LoggedEvents, e => e.StartsWith("Player_Died"));
        Assert.Equal(35, s.Boss.GetComponent<CharacterHP>().CurrentHP);
        Assert.False(s.Boss.GetComponent<CharacterHP>().IsExploded);
        // A NighoggFire source is gone by the next frame after it hits a character.
        GameObject fire = Source(5, null, typeof(NighoggFire));
        Hit(s.Enemy, fire);
        Engine.Frame();
        Assert.True(fire == null);
    }

    [Fact]
    public void InvulnerabilityLetsOnlyOverkillThrough()
    {
        Scene(2);
        Assert.Equal(100, hp.CurrentHP);
        Assert.Equal(20, boarHP.CurrentHP);
        Hit(s.Player, s.Enemy);
        Hit(s.Player, Source(50));
        // In level 2 only the boar's first hit counts, taking 100 to 80. The 50 source and the
        // damage-over-time tick land during invulnerability.
        Hit(s.Player, Source(5, "isDamageOverTime"), "OnTriggerStay2D");
        // While UsingLightningNow is set, the player stays still and remains invulnerable.
        // Clearing it restores a speed of 4.
        s.Player.GetComponent<PlayerLightning>().UsingLightningNow = true;
        Engine.Run(1.5f);
        Assert.Equal(80, hp.CurrentHP);
        Assert.True(hp.IsInvulnerable);
        Assert.Equal(0, body.velocity.x);
        s.Player.GetComponent<PlayerLightning>().UsingLightningNow = false;
        Engine.Run(0.1f);
        Assert.Equal(4, body.velocity.x);
        // A 101-damage hit is more than the 100 of level 2, and it still kills through
        // invulnerability.
        Hit(s.Player, Source(101));
        Assert.True(hp.IsDead);
    }

    /// <summary>
    /// Every int query is answered with 40, while floats and bools pass through unchanged. The
    /// enemy's per-instance max HP therefore becomes 40.
    /// </summary>
    class Params : MonoBehaviour, IInstanceParameters
    {
        public float GetFloat(string name, float value) { return value; }
        public bool GetBool(string name, bool value) { return value; }
        public int GetInt(string name, int value) { return 40; }
    }

    [Fact]
    public void PerInstanceMaxHPSetsTheStartingHP()
    {
        s = LevelScene.Build();
        // The component is added before the first frame, and after that frame both MaxHP and
        // CurrentHP read 40.
        s.Enemy.AddComponent<Params>();
        Engine.Frame();
        Assert.Equal(40, s.Enemy.GetComponent<CharacterHP>().MaxHP);
        Assert.Equal(40, s.Enemy.GetComponent<CharacterHP>().CurrentHP);
    }

    [Fact]
    public void DamageOverTimeShocksOnEntryAndTicksWhileInside()
    {
        Scene();
        CharacterMovement move = s.Enemy.GetComponent<CharacterMovement>();
        // This shortens the time the boar's control stays blocked to 0.2 s.
        LevelScene.Set(boarHP, "blockControlDuration", 0.2f);
        int took = 0;
        boarHP.CharacterTookDamage.AddListener(() => took++);
        GameObject shock = Source(5, "isDamageOverTime");
        // Entering the zone does no damage but shocks the boar. Each of the three stay ticks takes
        // 5, from 20 down to 5, yet CharacterTookDamage fires only once.
        Hit(s.Enemy, shock);
        Assert.Equal(20, boarHP.CurrentHP);
        Assert.True(move.isShocked);
        for (int i = 0; i < 3; i++)
        {
            Hit(s.Enemy, shock, "OnTriggerStay2D");
        }
        Assert.Equal(5, boarHP.CurrentHP);
        Assert.Equal(1, took);
        // The boar is still stopped at 0.5 s. Two seconds in, it is no longer shocked and runs at
        // 2.
        Engine.Run(0.5f);
        Assert.Equal(0, boarBody.velocity.x);
        Engine.Run(1.5f);
        Assert.False(move.isShocked);
        Assert.Equal(2, boarBody.velocity.x);
    }

    [Fact]
    public void BodyPartsBurstFannedAndStopTwoSecondsAfterAHit()
    {
        GameObject prefab = Engine.Prefab("Parts", typeof(CharacterBodyParts));
        // With spreadAngle 30 and force 2, parts of mass 1, 2 and 3 fan out at 60°, 90° and 120°,
        // each at force divided by mass. Part 0 moves at 2 along 60°, giving (1, 1.732). Part 1
        // goes straight up at 1, and part 2 moves at 2/3 along 120°, giving x -1/3.
        LevelScene.Set(LevelScene.Set(prefab.GetComponent<CharacterBodyParts>(), "spreadAngle", 30f), "force", 2f);
        for (int i = 0; i < 3; i++)
        {
            GameObject part = Engine.Prefab("Part", typeof(Rigidbody2D), typeof(BodyPart));
            part.transform.SetParent(prefab.transform, false);
            part.GetComponent<BodyPart>().Rigidbody = part.GetComponent<Rigidbody2D>();
            part.GetComponent<Rigidbody2D>().mass = i + 1;
        }
        CharacterBodyParts parts = Object.Instantiate(prefab).GetComponent<CharacterBodyParts>();
        int hits = 0;
        parts.OnGroundHit.AddListener(() => hits++);
        Rigidbody2D[] b = parts.GetComponentsInChildren<Rigidbody2D>();
        Assert.Equal(1, b[0].velocity.x, 3);
        Assert.Equal(1.732f, b[0].velocity.y, 3);
        Assert.Equal(new Vector2(0, 1), b[1].velocity);
        Assert.Equal(-1 / 3f, b[2].velocity.x, 3);
        Assert.Equal(1.3f, b[2].gravityScale);
        // A ground collision on part 1 raises OnGroundHit once and stops only that part after two
        // seconds. It still moves at 1.9 s and is stopped by 2.1 s, while part 2 keeps its
        // velocity.
        b[1].SendMessage("OnCollisionEnter2D", new Collision2D());
        Assert.Equal(1, hits);
        Engine.Run(1.9f);
        Assert.Equal(1, b[1].velocity.y);
        Engine.Run(0.2f);
        Assert.Equal(Vector2.zero, b[1].velocity);
        Assert.Equal(-1 / 3f, b[2].velocity.x, 3);
    }

    [Fact]
    public void ThePlayerJumpsAndDoubleJumpsOnce()
    {
        Scene();
        Animator anim = Child<Animator>(s.Player);
        int doubles = 0;
        s.Player.GetComponent<CharacterJumping>().CharacterDoubleJumped.AddListener(() => doubles++);
        // A grounded jump sets y velocity 9, sets the Jump trigger and completes FIRST JUMP.
        pd.CommandRequested.Invoke(Command.Jump);
        Assert.Equal(9, body.velocity.y);
        Assert.True(anim.GetBool("Jump"));
        Assert.Equal("FIRST JUMP", AchievementManager.INSTANCE.GetAllCompletedAchievements().Single().NAME);
        anim.ResetTrigger("Jump");
        // In the air at (2,5), the first request becomes a double jump at 11 and the second is
        // refused. Neither sets the Jump trigger again.
        s.Player.transform.position = new Vector3(2, 5);
        Engine.Frame();
        pd.CommandRequested.Invoke(Command.Jump);
        pd.CommandRequested.Invoke(Command.Jump);
        Assert.Equal(11, body.velocity.y);
        Assert.Equal(1, doubles);
        Assert.False(anim.GetBool("Jump"));
    }

    [Fact]
    public void LandingResetsTheFallAndTheLongJumpBudget()
    {
        Scene();
        CharacterJumping j = s.Player.GetComponent<CharacterJumping>();
        // Long jumping is on with a 0.1-second delay, a maximum of 1 and a step of 0.4. A jump
        // while falling at -5 still sets exactly 9, holds it through the delay and ends at 10,
        // that is 9 plus the maximum.
        LevelScene.Set(LevelScene.Set(j, "longJumpEnabled", true), "longJumpDelay", 0.1f);
        LevelScene.Set(LevelScene.Set(j, "maxLongJumping", 1f), "stepLongJumping", 0.4f);
        j.SwitchJump(true);
        body.velocity = new Vector2(0, -5);
        pd.CommandRequested.Invoke(Command.Jump);
        Assert.Equal(9, body.velocity.y);
        Engine.Frame(0.02f);
        Assert.Equal(9, body.velocity.y);
        Engine.Run(3f);
        Assert.Equal(10, body.velocity.y, 4);
    }

    [Fact]
    public void JumpingAnimationsFollowTheBodyOnlyWhileVisible()
    {
        Scene();
        GameObject sprite = s.Player.transform.Find("Sprite").gameObject;
        Animator anim = sprite.GetComponent<Animator>();
        SpriteRenderer r = sprite.GetComponent<SpriteRenderer>();
        Assert.Equal("Default", r.sortingLayerName);
        // OnBecameVisible starts the tracking. At y 1.01 the layer becomes Player and IsGrounded
        // is set. At 3.01 the layer becomes Front Front Deco, and the 2-unit rise in one frame
        // reads as a VerticalVelocity of 120.
        sprite.SendMessage("OnBecameVisible");
        s.Player.transform.position = new Vector3(2, 1.01f);
        Engine.Frame();
        Assert.Equal("Player", r.sortingLayerName);
        Assert.True(anim.GetBool("IsGrounded"));
        Assert.Equal(0, anim.GetFloat("VerticalVelocity"));
        s.Player.transform.position = new Vector3(2, 3.01f);
        Engine.Frame();
        Assert.Equal("Front Front Deco", r.sortingLayerName);
        Assert.False(anim.GetBool("IsGrounded"));
        Assert.Equal(120, anim.GetFloat("VerticalVelocity"), 2);
        // Once invisible, moving back to the ground leaves the sorting layer unchanged.
        sprite.SendMessage("OnBecameInvisible");
        s.Player.transform.position = new Vector3(2, 1);
        Engine.Frame();
        Assert.Equal("Front Front Deco", r.sortingLayerName);
    }

    [Fact]
    public void TriggersTurnTheBoarAndJumpItWithItsRunSpeedTakenOff()
    {
        Scene();
        // The boar gets a ground check on layer mask 1 and its own CharacterJumping. The jump
        // trigger pushes it with 6 and 8.
        LevelScene.Set(LevelScene.Set(s.Enemy.AddComponent<GroundCheck>(), "distance", 0.6f), "ground", (LayerMask)1);
        CharacterJumping j = s.Enemy.AddComponent<CharacterJumping>();
        CharacterMovement m = s.Enemy.GetComponent<CharacterMovement>();
        s.Player.AddComponent<BoxCollider2D>();
        GameObject turn = LevelScene.Make("Turn", null, typeof(AITurnTrigger));
        GameObject jump = LevelScene.Make("Jump", null, typeof(AIJumpTrigger));
        AIJumpTrigger t = LevelScene.Set(LevelScene.Set(jump.GetComponent<AIJumpTrigger>(), "jumpForceX", 6f), "jumpForceY", 8f);
        turn.SetActive(true);
        jump.SetActive(true);
        Engine.Frame(0.02f);
        int jumps = 0;
        j.CharacterJumped.AddListener(d => jumps++);
        Hit(jump, s.Enemy);
        // The first trigger sets the boar's velocity to exactly (6,8). The turn trigger then flips
        // the boar to face left at -2 and leaves the player facing right.
        Assert.Equal(new Vector2(6, 8), boarBody.velocity);
        Hit(turn, s.Enemy);
        Hit(turn, s.Player);
        Engine.Run(0.1f);
        Assert.False(m.isFacingRight);
        Assert.True(s.Player.GetComponent<CharacterMovement>().isFacingRight);
        Assert.Equal(-2, boarBody.velocity.x);
        // Facing left, a jumpForceX of 6 and then of 0 add no counted jump, while -6 sets x
        // velocity -6. None of the boar's jumps completes an achievement.
        Hit(jump, s.Enemy);
        LevelScene.Set(t, "jumpForceX", 0f);
        Hit(jump, s.Enemy);
        Assert.Equal(1, jumps);
        LevelScene.Set(t, "jumpForceX", -6f);
        Hit(jump, s.Enemy);
        Assert.Equal(-6, boarBody.velocity.x);
        Assert.Empty(AchievementManager.INSTANCE.GetAllCompletedAchievements());
        // With randomize on, only some triggers make the boar jump, so 40 tries end with between
        // 12 and 30 jumps in total.
        LevelScene.Set(t, "randomize", true);
        for (int i = 0; i < 40; i++)
        {
            Engine.Frame(0.02f);
            Hit(jump, s.Enemy);
        }
        Assert.InRange(jumps, 12, 30);
    }

    [Fact]
    public void TheBoarAttacksALivePlayerOncePerPendingTrigger()
    {
        Scene();
        // CharacterAttacked fires once for each pending Attack trigger. A second hammer contact
        // while the trigger is set adds nothing, and contact with the boss does nothing. Once the
        // boar or the player is dead no attack fires, so the boss's attack object, touched only
        // after the player dies, never fires.
        GameObject g = LevelScene.Make("Attack", s.Enemy, typeof(Animator), typeof(CharacterAttackAnimation));
        GameObject g2 = LevelScene.Make("Attack", s.Boss, typeof(Animator), typeof(CharacterAttackAnimation));
        int n = 0, n2 = 0;
        g.GetComponent<CharacterAttackAnimation>().CharacterAttacked.AddListener(() => n++);
        g2.GetComponent<CharacterAttackAnimation>().CharacterAttacked.AddListener(() => n2++);
        Hit(g, s.Hammer);
        Hit(g, s.Hammer);
        Assert.True(g.GetComponent<Animator>().GetBool("Attack"));
        Assert.Equal(1, n);
        g.GetComponent<Animator>().ResetTrigger("Attack");
        Hit(g, s.Boss);
        Hit(s.Enemy, Source(500));
        Hit(g, s.Hammer);
        Hit(s.Player, Source(500));
        Hit(g2, s.Hammer);
        Assert.Equal(1, n);
        Assert.Equal(0, n2);
    }

    [Fact]
    public void ANewRunestoneRegensCountsAndBecomesTheRespawn()
    {
        Scene();
        CharacterCheckpoint c = s.Player.GetComponent<CharacterCheckpoint>();
        // Only A carries the Runestone tag at first. After one contact with A the
        // default-runestone flag is still set.
        GameObject a = LevelScene.Make("A", null, typeof(Runestone), typeof(BoxCollider2D));
        GameObject b = LevelScene.Make("B", null, typeof(Runestone), typeof(BoxCollider2D));
        a.tag = "Runestone";
        a.transform.position = new Vector3(10, 1);
        a.SetActive(true);
        b.SetActive(true);
        Hit(s.Player, a);
        Assert.True(PlayerScore.IsActiveRunestoneDefault);
        // After a second contact with A and one with untagged B, A is active and counted once,
        // LifeRegen holds 30 particles and the default flag is clear.
        Hit(s.Player, a);
        Hit(s.Player, b);
        Assert.Equal(30, c.LifeRegen.particleCount);
        Assert.Same(a.GetComponent<Runestone>(), Runestone.ActiveRunestone);
        Assert.Equal(1, Player.HowManyCheckpointsReached);
        Assert.Equal(1, AchievementManager.INSTANCE.checkpointsReachedThisLevel);
        Assert.False(PlayerScore.IsActiveRunestoneDefault);
        // MoveToCheckpoint places the player 0.3 above A at (10,1).
        c.MoveToCheckpoint();
        Assert.Equal(new Vector3(10, 1.3f), s.Player.transform.position);
        // Once B is tagged it counts as the second checkpoint. Dying afterwards sets HasDiedOnce
        // and lowers the count to 1.
        b.tag = "Runestone";
        Hit(s.Player, b);
        Assert.Equal(2, Player.HowManyCheckpointsReached);
        Hit(s.Player, Source(500));
        Assert.True(Player.HasDiedOnce);
        Assert.Equal(1, Player.HowManyCheckpointsReached);
    }

    [Fact]
    public void ABlockingUIObjectStopsThePlayerWhileActive()
    {
        Scene();
        // An active plain blocker stops the player, and deactivating it lets the player run at 4
        // again. With ReverseLogic the reverse happens: activating it leaves the player running,
        // and deactivating it stops the player.
        GameObject ui = LevelScene.Make("Menu", null, typeof(BlockInputWhenActive));
        GameObject reverse = LevelScene.Make("Reverse", null, typeof(BlockInputWhenActive));
        reverse.GetComponent<BlockInputWhenActive>().ReverseLogic = true;
        ui.SetActive(true);
        Engine.Frame(0.02f);
        Assert.Equal(0, body.velocity.x);
        ui.SetActive(false);
        Engine.Frame(0.02f);
        Assert.Equal(4, body.velocity.x);
        reverse.SetActive(true);
        Engine.Frame(0.02f);
        Assert.Equal(4, body.velocity.x);
        reverse.SetActive(false);
        Engine.Frame(0.02f);
        Assert.Equal(0, body.velocity.x);
    }
}
