/*
 * When the parent CharacterHP raises its death event, sets the animator's IsDead flag and spawns
 * an optional soul prefab. If the death was explosive, it hides the sprite and spawns a body-parts
 * prefab; otherwise the body falls as a ragdoll under gravity with drag.
 */
using UnityEngine;

public class CharacterDeathAnimations : MonoBehaviour
{
    private const string isDeadParameterKey = "IsDead";

    [SerializeField]
    private Transform characterSoulPrefab;
    [SerializeField]
    private Transform characterBodyPartsPrefab;

    private Animator animator;
    private CharacterHP characterHP;
    private Rigidbody2D rigidBody2D;
    private SpriteRenderer spriteRenderer;

    private void Awake()
    {
        animator = GetComponent<Animator>();

        characterHP = GetComponentInParent<CharacterHP>();
        characterHP.CharacterDied.AddListener(OnCharacterDied);

        rigidBody2D = GetComponentInParent<Rigidbody2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void OnCharacterDied()
    {
        animator.SetBool(isDeadParameterKey, true);

        SpawnSoul();

        if (characterHP.IsExploded)
        {
            ExplodeBody();
        }
        else
        {
            EnableRagDoll();
        }
    }

    private void SpawnSoul()
    {
        if (characterSoulPrefab != null)
        {
            Instantiate(characterSoulPrefab, transform.position, Quaternion.identity);
        }
    }

    private void ExplodeBody()
    {
        if (characterBodyPartsPrefab != null)
        {
            // Gravity is turned off for the hidden body while the spawned parts fly. With no
            // prefab set, an exploded character keeps its sprite and physics unchanged.
            rigidBody2D.gravityScale = 0;
            spriteRenderer.enabled = false;
            Instantiate(characterBodyPartsPrefab, transform.position, Quaternion.identity);
        }
    }

    private void EnableRagDoll()
    {
        rigidBody2D.gravityScale = 1;
        rigidBody2D.drag = 2;
    }
}
