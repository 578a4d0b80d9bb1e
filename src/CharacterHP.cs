/*
 * Tracks a character's hit points and turns trigger contacts with DamageSource colliders into
 * damage. Instant sources hit once on entry; damage-over-time sources shock briefly on entry, then
 * deal damage every physics step while overlapping. TakeDamage clamps HP at zero and plays
 * feedback. It then either kills the character, which covers achievements, player analytics,
 * blocking control and raising death events, or gives the player a short invulnerability and
 * temporarily blocks control.
 */
using UnityEngine;
using System.Collections;

public class CharacterHP : CharacterBehaviour
{
    [InstanceParameter]
    [SerializeField]
    private int maxHP;
    [SerializeField]
    private float blockControlDuration;

    public VoidEvent CharacterTookDamage;
    public VoidEvent CharacterDied;
    public VoidEvent CharacterExploded;

    public bool IsInvulnerable;
    
    [SerializeField]
    private ParticleSystem takeDamageParticle;
    [SerializeField]
    private ParticleSystem DeathParticle;
    [SerializeField]
    private ParticleSystem loseHPParticle;

    public bool isBoss;
    public bool isPlayer;

    public Zoom zoom;

	private PlayerLightning power;

	void Start()
	{
		ReadInstanceParameters();
        // In level 1 the player starts 30 below maximum, for example 70 of 100. By this point
        // maxHP already holds any instance-parameter override.
        if (isPlayer && LevelManager.LevelData.LevelID == 1)
        {
            CurrentHP = maxHP - 30;
        }
        else
        {
            CurrentHP = MaxHP;
        }

        if(isPlayer)
        {
            zoom = FindObjectOfType<Zoom>();
        }
		power = GetComponent<PlayerLightning> ();
    }

    public int CurrentHP
    {
        get;
        set;
    }

    public int MaxHP
    {
        get
        {
            return maxHP;
        }
    }

    public bool IsDead
    {
        get;
        private set;
    }

    public bool IsExploded
    {
        get;
        private set;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        DamageSource damageSource = other.GetComponent<DamageSource>();
        // Invulnerability ignores only ordinary entry hits; a source whose damage exceeds maxHP
        // still goes through, for example damage 150 against maxHP 100.
        if (IsInvulnerable && damageSource)
        {
            if (damageSource.Damage > maxHP)
                Debug.Log("still dead even though invulnerable");
            else return;
        }

        if (damageSource != null && damageSource.IsEnabled && !damageSource.IsDamageOverTime && !IsDead)
        {
            TakeDamage(damageSource);

            // Hitting the player cancels an active zoom; zoom is looked up only for the player in
            // Start.
            if (isPlayer && zoom.zoom)
            {
                zoom.DoZoom(false);
            }


            CharacterMovement isStationaryCheck = GetComponent<CharacterMovement>();
            CharacterMovement enemyToggleCheck = other.GetComponentInParent<CharacterMovement>();

            // Any instant hit wakes this character if stationary, and also a stationary attacker
            // whose CharacterMovement is on the source's parents.
            if(isStationaryCheck != null && isStationaryCheck.isStationary)
            {
                isStationaryCheck.isStationary = false;
            }
            if (enemyToggleCheck != null && enemyToggleCheck.isStationary)
            {
                enemyToggleCheck.isStationary = false;
            }
        }
        else if (damageSource != null && damageSource.IsEnabled && damageSource.IsDamageOverTime && !IsDead)
        {
            // On entry, damage-over-time sources only shock and flash; the HP loss comes from
            // OnTriggerStay2D.
            StartCoroutine(Shock(1.75f));
            CharacterTookDamage.Invoke();
        }

		if (damageSource != null) 
		{
			// Fire sources explode on contact whether or not they dealt damage, unless the hit was
			// ignored above for invulnerability.
			NighoggFire flames = damageSource.GetComponent<NighoggFire> ();
			if (flames != null) 
			{
				flames.Explode ();
			}
		}
    }

    void OnTriggerStay2D(Collider2D other)
    {
        // Invulnerability blocks continuous damage completely, unlike entry hits, which large
        // sources can push through.
        if (IsInvulnerable) { return; }
        DamageSource damageSource = other.GetComponent<DamageSource>();
        if (damageSource != null && damageSource.IsEnabled && damageSource.IsDamageOverTime && !IsDead)
        {
            // Passing overTime suppresses CharacterTookDamage, but stutter, shake and particles
            // still run on every physics step.
            TakeDamage(damageSource, true);
        }
    }

    private void ReadInstanceParameters()
    {
        maxHP = InstanceParameters.GetInt("maxHP", maxHP);
    }

    public void TakeDamage(DamageSource damageSource, bool overTime=false)
    {
        if (!isBoss)
        {
            // Bosses keep IsExploded at its default false, so their death takes the ragdoll path
            // and never raises CharacterExploded.
            IsExploded = damageSource.CausesExplosion;
        }
        if (isPlayer)
        {
            AchievementManager.INSTANCE.TakenDamage();
        }

        TimeStutter.INSTANCE.Stutter();

        if(!isPlayer && !isBoss)
        {

            Screenshake.INSTANCE.StartShake(Screenshake.INSTANCE.gameObject, .1f, .615f);
        }
        else
        {
            Screenshake.INSTANCE.StartShake(Screenshake.INSTANCE.gameObject, .1f, 1f);
        }

        // HP is clamped at zero, so 10 HP hit for 25 becomes 0; the death branch below tests for
        // exactly zero.
        CurrentHP = Mathf.Max(CurrentHP - damageSource.Damage, 0);

        if (takeDamageParticle && CurrentHP > 0)      
            takeDamageParticle.Play();

        if (DeathParticle && CurrentHP <= 0)
            DeathParticle.Play();

        if (loseHPParticle != null)
        {
            // Emits one particle per point of damage, including any damage beyond the remaining
            // HP.
            loseHPParticle.Emit(damageSource.Damage);
        }

        if (CurrentHP == 0)
        {
            if (isPlayer)
            {
                Screenshake.INSTANCE.StartShake(Screenshake.INSTANCE.gameObject, .3f, 1.5f);
                AchievementManager.INSTANCE.PlayerDied();
            }
            if (isBoss)
            {
                Screenshake.INSTANCE.StartShake(Screenshake.INSTANCE.gameObject, 1.2f, 1f);
                AchievementManager.INSTANCE.BossKill(GetComponent<EnemyType>().GetMyType());
            }

            if(damageSource.isLightning)
            {
                AchievementManager.INSTANCE.LightningKill();
            }


            IsDead = true;

            // This block runs only when a PlayerScore is attached. It pauses the score timer, logs
            // a Player_Died event with checkpoints, position and level, and decrements the
            // checkpoint count.
            PlayerScore score = GetComponent<PlayerScore>();
            if (score != null)
            {
                //stop the score ticker
                PlayerScore.TimerPaused = true;
                //log analytics
                Firebase.Analytics.Parameter[] playerDiedChkpInfo =
                {
                    new Firebase.Analytics.Parameter("Checkpoints_Reached", Player.HowManyCheckpointsReached),
                    new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterLocation, "x: " + transform.position.x + " y: " + transform.position.y),
                    new Firebase.Analytics.Parameter(Firebase.Analytics.FirebaseAnalytics.ParameterLevel, Singleton<LevelManager>.Instance.LevelID)
                };

                Firebase.Analytics.FirebaseAnalytics.LogEvent("Player_Died", playerDiedChkpInfo);
                //Set has died once.
                if (!Runestone.ActiveRunestone.Default)
                {
                    Player.HasDiedOnce = true;
                }
                //remove one from the checkpoint count.
                Player.HowManyCheckpointsReached--;
            }

            // Damage sources on this object and its children are switched off, so they fail the
            // IsEnabled checks. Control is then blocked before the death events fire.
            DisableDamageSources();
            Dispatcher.ControlBlockToggled.Invoke(true);
            CharacterDied.Invoke();

            // CharacterExploded is raised after CharacterDied, so death listeners run first.
            if (IsExploded)
            {
                CharacterExploded.Invoke();
            }
        }
        else 
        {
            // A surviving player stays invulnerable for at least one second, and longer while
            // lightning is in use.
            if (isPlayer && !IsInvulnerable)
            {
                StartCoroutine(BecomeInvulnerable(1f));
            }

            if (blockControlDuration > 0)
            {

                StartCoroutine(BlockControlCoroutine());
            }
            if (!overTime)
            {
                CharacterTookDamage.Invoke();
            }
        }
    }

    private IEnumerator Shock(float time)
    {
        // Bosses are never shocked; others have isShocked set for the given time.
        if (!isBoss) {
            CharacterMovement thisMovement = this.GetComponent<CharacterMovement>();
            if (thisMovement != null)
            {
                thisMovement.isShocked = true;
            }

            yield return new WaitForSeconds(time);

            if (thisMovement != null)
            {
                thisMovement.isShocked = false;
            }
        }
    }
    
    private IEnumerator BecomeInvulnerable(float time)
    {
        IsInvulnerable = true;
        yield return new WaitForSeconds(time);

        // After the wait, invulnerability lasts at least one more frame and continues until the
        // player stops using lightning.
        do
        {
            yield return new WaitForEndOfFrame();
        } while (Singleton<Player>.Instance.GetComponent<PlayerLightning>().UsingLightningNow);
        IsInvulnerable = false;
    }

	private IEnumerator BlockControlCoroutine()
	{
        // Bosses keep control when damaged. Each hit starts a separate coroutine, and each one
        // unblocks control when its own wait ends.
        if (!isBoss)
        {
            Dispatcher.ControlBlockToggled.Invoke(true);

            yield return new WaitForSeconds(blockControlDuration);

            // Control is handed back once lightning is no longer in use, unless the character died
            // meanwhile; power is null for characters without PlayerLightning.
            while (power != null && power.UsingLightningNow)
            {
                yield return null;
            }
            if (!IsDead)
            {
                Dispatcher.ControlBlockToggled.Invoke(false);
            }
        }
    }

    private void DisableDamageSources()
    {
        // GetComponentsInChildren includes this object's own DamageSource components.
        DamageSource[] damageSources = GetComponentsInChildren<DamageSource>();
        
        foreach (DamageSource damageSource in damageSources)
        {
            damageSource.IsEnabled = false;
        }
    }
}
