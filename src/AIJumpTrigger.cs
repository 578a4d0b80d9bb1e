/*
 * Trigger zone that makes AI characters jump. Start copies jumpForceX, jumpForceY and randomize
 * from an IInstanceParameters component, with the serialized values as defaults. The
 * InstanceParameters property adds an EmptyInstanceParameters component when none exists. A jump
 * fires only for colliders with both AIDispatcher and CharacterJumping that face the sign of
 * jumpForceX; with randomize on, about half of these entries are ignored.
 */
using UnityEngine;

public class AIJumpTrigger : MonoBehaviour
{

    [InstanceParameter]
    [SerializeField]
    private float jumpForceX = 0;
    [InstanceParameter]
    [SerializeField]

    private float jumpForceY = 0;
    [InstanceParameter]
    [SerializeField]

    private bool randomize = false;

    private IInstanceParameters instanceParameters;


    // Start is called before the first frame update
    void Start()
    {
        ReadInstanceParameters();
    }

    private void ReadInstanceParameters()
    {
        jumpForceX = InstanceParameters.GetFloat("jumpForceX", jumpForceX);
        jumpForceY = InstanceParameters.GetFloat("jumpForceY", jumpForceY);
        randomize = InstanceParameters.GetBool("randomize", randomize);
    }
    #region InstanceParameters
    protected IInstanceParameters InstanceParameters
    {
        get
        {
            if (instanceParameters == null)
            {
                instanceParameters = GetComponent<IInstanceParameters>();

                if (instanceParameters == null)
                    instanceParameters = gameObject.AddComponent<EmptyInstanceParameters>();
            }
            return instanceParameters;
        }
    }
    #endregion

    void OnTriggerEnter2D(Collider2D other) {
        AIDispatcher dis = other.GetComponent<AIDispatcher>();
        CharacterJumping j = other.GetComponent<CharacterJumping>();
        CharacterMovement m = other.GetComponent<CharacterMovement>();
        if (dis != null && j != null) {
            if (randomize && Random.value < 0.5f)
            {
                return;
            }
            // Mathf.Sign returns 1 for zero, so a jumpForceX of 0 lets only right-facing
            // characters pass.
            if (Mathf.Sign(jumpForceX) != Mathf.Sign(m.isFacingRight ? 1 : -1))
            {
                return;
            }
            // The walking speed is taken off in the facing direction: jumpForceX 8, movementSpeed
            // 3, facing right gives 5.
            j.JumpForce = new Vector2(jumpForceX - m.movementSpeed*(m.isFacingRight ? 1 : -1),jumpForceY);
            dis.CommandRequested.Invoke(Command.Jump);
        }
    }
}
