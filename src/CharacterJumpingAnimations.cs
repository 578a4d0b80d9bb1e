/*
 * Feeds the animator from the parent's jump state: vertical speed computed from position change,
 * the grounded flag, and a trigger on ground jumps. Updates pause while the renderer is
 * off-screen.
 */
using UnityEngine;

public class CharacterJumpingAnimations : MonoBehaviour
{
    private const string verticalVelocityParameterKey = "VerticalVelocity";
    private const string jumpParameterKey = "Jump";
    private const string isGroundedParameterKey = "IsGrounded";

    private SpriteRenderer renderer;
    private Animator animator;
    private GroundCheck groundCheck;
    private CharacterJumping characterJumping;
    private Vector2 previousPosition;
    private bool visible;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        renderer = GetComponent<SpriteRenderer>();
        groundCheck = GetComponentInParent<GroundCheck>();
        characterJumping = GetComponentInParent<CharacterJumping>();
        characterJumping.CharacterJumped.AddListener(OnCharacterJumped);
        previousPosition = transform.position;
    }

    private void OnBecameInvisible()
    {
        visible = false;
    }

    private void OnBecameVisible()
    {
        visible = true;
        // Resetting the previous position here prevents a speed spike from movement made while
        // invisible.
        previousPosition = transform.position;
    }

    private void Update()
    {
        if (!visible)
        {
            return;
        }

        UpdateVelocity();
        UpdateIsGrounded();
    }

    private void UpdateVelocity()
    {
        Vector2 currentPosition = transform.position;
        // Speeds of 0.7 units per second or less are reported as 0. For example, 0.05 units in a
        // 0.02 s frame is 2.5 and passes through unchanged.
        float verticalVelocity = (currentPosition - previousPosition).y / Time.deltaTime;
        animator.SetFloat(verticalVelocityParameterKey, Mathf.Abs(verticalVelocity) > 0.7f ? verticalVelocity : 0f);
        previousPosition = transform.position;
    }

    private void UpdateIsGrounded()
    {
        bool isGrounded = groundCheck.IsGrounded;
        // The sprite draws on the Player layer when grounded and on the Front Front Deco layer
        // while airborne.
        renderer.sortingLayerName = isGrounded ? "Player" : "Front Front Deco";
        animator.SetBool(isGroundedParameterKey, isGrounded);
    }

    private void OnCharacterJumped(bool isDoubleJumping)
    {
        if (!isDoubleJumping)
        {
            animator.SetTrigger(jumpParameterKey);
        }
    }
}
