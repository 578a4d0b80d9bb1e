/*
 * Handles jump commands from the dispatcher: a ground jump once grounding has been seen, and
 * optionally one double jump in the air. Each jump is an impulse with upward speed capped at 11.
 * While the jump input is held, long jump adds upward impulses each physics step after a delay,
 * until a per-jump budget is used up.
 */
using UnityEngine;

public class CharacterJumping : CharacterBehaviour
{
	public BoolEvent CharacterJumped;
	public VoidEvent CharacterDoubleJumped;
    public bool isPlayer;

    // Jumping 
    [SerializeField]
    private bool canDoubleJump;
    private bool isDoubleJumping;
    [SerializeField]
    private bool resetDownwardVelocity;
    private Rigidbody2D rigidBody;
    private GroundCheck groundCheck;
    private bool canJump;
    public Vector2 JumpForce { get; set; }
    [SerializeField]
    private Vector2 jumpForce = Vector2.up;
    public Vector2 DoubleJumpForce { get; set; }
    [SerializeField]
    private Vector2 doubleJumpForce = Vector2.up;

    // Long jumping
    [Header("Long Jump")]
    [SerializeField]
    private bool longJumpEnabled = false;
    private bool longJump = false;
    [Space]
    [SerializeField]
    private float longJumpDelay;
    private float longJumpDelayRuntime;
    [SerializeField]
    private float maxLongJumping;
    [SerializeField]
    private float stepLongJumping;
    private float maxRuntimeStepLongJumping;




    public void SwitchJump(bool pressed)
    {
        longJump = pressed;
    }
	void Awake()
	{
        rigidBody = GetComponent<Rigidbody2D>();
        groundCheck = GetComponent<GroundCheck>();

        // Jump reads these properties, not the serialized fields, so changes made to them at
        // runtime take effect.
        JumpForce = jumpForce;
        DoubleJumpForce = doubleJumpForce;

		Dispatcher.CommandRequested.AddListener(OnCommandRequested);
	}

    void FixedUpdate()
    {
        PerformGroundCheck();

        if (longJump && longJumpEnabled)
        {
            longJumpDelayRuntime -= Time.deltaTime;
        }

        // LongJump
        if (longJump && longJumpEnabled && !isDoubleJumping && longJumpDelayRuntime <= 0)
        {
            // Each step adds at most stepLongJumping from the remaining budget; for example,
            // budget 1 with step 0.3 gives 0.3, 0.3, 0.3, 0.1, then zero-force impulses.
            float stepLengthInformation = Mathf.Min(stepLongJumping, maxRuntimeStepLongJumping);
            rigidBody.AddForce(new Vector2(0.0f, stepLengthInformation), ForceMode2D.Impulse);
            maxRuntimeStepLongJumping = Mathf.Max(maxRuntimeStepLongJumping - stepLengthInformation, 0);
        }
    }

    private void TryJumping()
    {
        // canJump stays true after leaving the ground without jumping, so the first jump after
        // walking off an edge still counts as a ground jump.
        if (canJump)
        {
            Jump();
            canJump = false;
            // The long-jump delay and budget reset only on ground jumps; canJump stays false until
            // PerformGroundCheck sees ground again.
            longJumpDelayRuntime = longJumpDelay;
            maxRuntimeStepLongJumping = maxLongJumping;
        }
        else if (!isDoubleJumping && canDoubleJump)
        {
            // isDoubleJumping is set before Jump so that Jump picks DoubleJumpForce; it also halts
            // long-jump impulses until the character is grounded.
            isDoubleJumping = true;
            Jump();
        }
    }

    private void Jump()
    {
        Vector2 force = isDoubleJumping ? DoubleJumpForce : JumpForce;
        if (rigidBody.velocity.y < 0 && resetDownwardVelocity)
        {
            rigidBody.velocity = new Vector2(rigidBody.velocity.x, 0);
        }

        rigidBody.AddForce(force, ForceMode2D.Impulse);
        
        // Caps upward speed at 11 after the impulse; a result of 14 becomes 11, while downward
        // speeds pass unchanged.
        rigidBody.velocity = new Vector2(rigidBody.velocity.x, Mathf.Min(rigidBody.velocity.y, 11f));


        CharacterJumped.Invoke(isDoubleJumping);
        if (isPlayer)
        {
            if (isDoubleJumping) 
            { 
                CharacterDoubleJumped.Invoke();
                AchievementManager.INSTANCE.Jumping(true);
            }
            else
            {
                AchievementManager.INSTANCE.Jumping(false);
            }
        }
    }

    private void PerformGroundCheck()
    {
        if (groundCheck.IsGrounded)
        {
            isDoubleJumping = false;
            canJump = true;
        }
    }

    private void OnCommandRequested(Command command)
    {
        if (command == Command.Jump)
        {
            TryJumping();
        }
    }
}
