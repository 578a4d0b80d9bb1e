/*
 * Starts the Animator's "Attack" trigger and invokes CharacterAttacked when a 2D trigger contact
 * joins this living character's root to a living root object named "Player".
 */
using UnityEngine;

public class CharacterAttackAnimation : MonoBehaviour {

	public VoidEvent CharacterAttacked;
    
    private const string attackParameterKey = "Attack";

	private Animator animator;
    /// <summary>
    /// Toggled by the renderer visibility callbacks; Update only returns early on it.
    /// </summary>
    private bool visible = false;

    #region Raw Methods
    // Use this for initialization
    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    void OnBecameInvisible()
    {
        visible = false;
    }

    void OnBecameVisible()
    {
        visible = true;
    }

    // Update is called once per frame
    void Update()
	{
        
        if (!visible)
            return;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Both root objects need a CharacterHP; reading the trigger as a bool skips contacts while
        // an earlier attack trigger is still pending.
        if ((!gameObject.transform.root.gameObject.GetComponent<CharacterHP>().IsDead) && (other.transform.root.gameObject.name == "Player") &&
            (!other.transform.root.gameObject.GetComponent<CharacterHP>().IsDead) && (!animator.GetBool(attackParameterKey)) )
        {
            animator.SetTrigger(attackParameterKey);
            CharacterAttacked.Invoke();
        }
    }
    #endregion
}
