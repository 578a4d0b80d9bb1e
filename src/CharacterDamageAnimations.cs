/*
 * Reacts to the parent CharacterHP's damage event by firing the animator's TookDamage trigger and
 * fading the sprite's alpha in a ping-pong loop.
 */
using UnityEngine;

public class CharacterDamageAnimations : MonoBehaviour
{
    private const string tookDamageKey = "TookDamage";

    [SerializeField]
    private float blinkDuration = 1;
    [SerializeField]
    private int blinkLoops = 1;

    private Animator animator;
    private CharacterHP characterHP;
    private SpriteRenderer spriteRenderer;

    private void Awake()
    {
        animator = GetComponent<Animator>();

        characterHP = GetComponentInParent<CharacterHP>();
        characterHP.CharacterTookDamage.AddListener(OnCharacterTookDamage);

        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void Blink()
    {
        // Cancelling running tweens and resetting the color to opaque white lets a new hit restart
        // the blink from full visibility.
        LeanTween.cancel(gameObject);
        spriteRenderer.color = Color.white;
        LeanTween.alpha(gameObject, 0, blinkDuration).setLoopPingPong(blinkLoops);
    }

    private void OnCharacterTookDamage()
    {
        animator.SetTrigger(tookDamageKey);
        Blink();
    }
}
