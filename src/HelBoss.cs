using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Runs the Hel boss fight. Start caches the main camera and the ArenaBorder list and subscribes
/// SpawnMinions to the static BossAttack event; it must run before any spawn, and OnDestroy
/// unsubscribes. Each spawn places two skeletons and one draugr on the ground just outside the
/// camera view, clamped inside the arena borders, and makes the boss invulnerable. A minion's death
/// removes it from Minions, and when the list empties the boss becomes vulnerable again. Every
/// frame the sprite flips to face the player.
/// </summary>
public class HelBoss : Boss
{
    public VoidEvent OnSummon = new VoidEvent();
    public Vector3 LeftPos;
    public Vector3 RightPos;
    /// <summary>
    /// Static, so each boss removes its listener when it is destroyed.
    /// </summary>
    public static VoidEvent BossAttack = new VoidEvent();
    public Camera cam;
    public Ray LeftRay;
    public Ray RightRay;
    public Vector3 LeftGroundPosition;
    public Vector3 RightGroundPosition;
    public GameObject SkeletonPrefab;
    public GameObject DraugrPrefab;
    public List<GameObject> Minions = new List<GameObject>();
    public Animator Anim;
    public CharacterHP BossHP;
    public Vector3 LeftArenaBorder;
    public Vector3 RightArenaBorder;
    public Collider2D HitCollider;
    public SpriteRenderer HelRenderer;
    /// <summary>
    /// Minions spawn half this height above the ground hit point: 0.52 units with the default 1.04.
    /// </summary>
    public float SkeletonHeight = 1.04f;
    List<ArenaBorder> borders;
    // Start is called before the first frame update
    public void Start()
    {
        cam = Camera.main;
        BossAttack.AddListener(SpawnMinions);
        borders = FindObjectsOfType<ArenaBorder>().ToList();
        // More than two borders only logs a warning, but SpawnMinions then reads borders only when
        // the count is exactly two.
        if (borders.Count > 2)
        {
            Debug.LogWarning("There is too much arena Borders on This Map");
        }
    }
    [ContextMenu("Spawn Minions")]
    public void SpawnMinions()
    {
        // Viewport x of -0.1 and 1.1 lie 10% of the screen width beyond the left and right edges,
        // at mid height.
        LeftPos = cam.ViewportToWorldPoint(new Vector3(-0.1f, 0.5f));
        RightPos = cam.ViewportToWorldPoint(new Vector3(1.1f, 0.5f));
        if (borders.Count == 2)
        {
            // A zero vector counts as unset, so border positions are looked up while either one is
            // still zero and cached after that.
            if (LeftArenaBorder == Vector3.zero || RightArenaBorder == Vector3.zero)
            {
                // LINQ First throws InvalidOperationException when neither border carries the
                // requested IsRightBorder value.
                LeftArenaBorder = borders.First(border => border.IsRightBorder == false).transform.position;
                RightArenaBorder = borders.First(border => border.IsRightBorder == true).transform.position;
            }
        }
        // Clamping keeps spawn points inside the arena: a viewport x of -12 with the left border
        // at -9 gives -9. The two-argument Vector3 sets z to 0.
        if (LeftArenaBorder != Vector3.zero)
        {
            LeftPos = new Vector3(Mathf.Max(LeftPos.x, LeftArenaBorder.x), LeftPos.y);
        }
        if (RightArenaBorder != Vector3.zero)
        {
            RightPos = new Vector3(Mathf.Min(RightPos.x, RightArenaBorder.x), RightPos.y);
        }
        LeftRay = new Ray(LeftPos, Vector3.down);
        RightRay = new Ray(RightPos, Vector3.down);
        // Casts straight down from each spawn point to find the ground below it.
        LeftGroundPosition = Physics2D.Raycast(LeftRay.origin,LeftRay.direction).point;
        RightGroundPosition = Physics2D.Raycast(RightRay.origin,RightRay.direction).point;
        // OnSummon fires before the minions are instantiated.
        OnSummon.Invoke();
        var skeletonLeft = Instantiate(SkeletonPrefab, new Vector3(LeftGroundPosition.x, LeftGroundPosition.y + SkeletonHeight / 2), Quaternion.identity);
        var skeletonRight = Instantiate(SkeletonPrefab, new Vector3(RightGroundPosition.x, RightGroundPosition.y + SkeletonHeight / 2), Quaternion.identity);
        // Summoned minions award no score.
        skeletonLeft.GetComponent<EnemyScore>().setScore(0);
        skeletonRight.GetComponent<EnemyScore>().setScore(0);
        Minions.Add(skeletonLeft);
        Minions.Add(skeletonRight);
        // Right-hand minions face left, toward the arena.
        skeletonRight.GetComponent<CharacterMovement>().isFacingRight = false;
        // Each lambda captures its own minion, so a death removes exactly that object from
        // Minions.
        skeletonLeft.GetComponent<CharacterHP>().CharacterDied.AddListener(()=> {
            RemoveMinion(skeletonLeft);
        });
        skeletonRight.GetComponent<CharacterHP>().CharacterDied.AddListener(()=> {
            RemoveMinion(skeletonRight);
        });
        // Integer Random.Range excludes the upper bound, so r is 1 to 9: 1 to 5 (five in nine)
        // puts the draugr on the left, 6 to 9 (four in nine) on the right.
        int r = UnityEngine.Random.Range(1, 10);
        if (r <= 5)
        {
            var DraugrLeft = Instantiate(DraugrPrefab, new Vector3(LeftGroundPosition.x, LeftGroundPosition.y + SkeletonHeight / 2), Quaternion.identity);
            DraugrLeft.GetComponent<EnemyScore>().setScore(0);
            Minions.Add(DraugrLeft);
            DraugrLeft.GetComponent<CharacterHP>().CharacterDied.AddListener(() => {
                RemoveMinion(DraugrLeft);
            });
        }
        else if (r > 5)
        {
            var DraugrRight = Instantiate(DraugrPrefab, new Vector3(RightGroundPosition.x, RightGroundPosition.y + SkeletonHeight / 2), Quaternion.identity);
            DraugrRight.GetComponent<EnemyScore>().setScore(0);
            DraugrRight.GetComponent<CharacterMovement>().isFacingRight = false;
            Minions.Add(DraugrRight);
            DraugrRight.GetComponent<CharacterHP>().CharacterDied.AddListener(() => {
                RemoveMinion(DraugrRight);
            });
        }
        // At this point at least the two skeletons are in Minions, so the boss turns invulnerable
        // after every spawn.
        if (Minions.Count > 0)
        {
            MakeInVurnerable();
        }
    }

    public void OnDestroy()
    {
        BossAttack.RemoveListener(SpawnMinions);
    }

    // Update is called once per frame
    public void Update()
    {
        LookAtThor();
    }
    public void LookAtThor()
    {
        var ThorPos = Player.Instance.transform.position;
        // flipX is set whenever the player is left of the boss.
        HelRenderer.flipX = ThorPos.x < this.transform.position.x;
    }
    /// <summary>
    /// The animator flag, the CharacterHP flag and the hit collider change together;
    /// MakeInVurnerable reverses all three.
    /// </summary>
    public void MakeVurnerable()
    {
        Anim.SetBool("CanBeHurt", true);
        BossHP.IsInvulnerable = false;
        HitCollider.enabled = true;
    }
    public void MakeInVurnerable()
    {
        Anim.SetBool("CanBeHurt", false);
        BossHP.IsInvulnerable = true;
        HitCollider.enabled = false;
    }

    /// <summary>
    /// Called from each minion's death listener; the count check runs even when the minion was not
    /// in the list.
    /// </summary>
    public void RemoveMinion(GameObject minion)
    {
        Minions.Remove(minion);
        if (Minions.Count == 0)
        {
            MakeVurnerable();
        }
    }
}
