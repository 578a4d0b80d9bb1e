using UnityEngine;

public class CharacterMovement : CharacterBehaviour
{
    public bool isFacingRight = true;
    public float movementSpeed;
    public bool isStationary;
    public bool isShocked;

    private bool controlBlocked;
    private Rigidbody2D rigidBody;

    void Awake()
    {
        rigidBody = GetComponent<Rigidbody2D>();

        Dispatcher.CommandRequested.AddListener(OnCommandRequested);
        Dispatcher.ControlBlockToggled.AddListener(OnControlBlockToggled);
    }

    void FixedUpdate()
    {
        float speed = (isStationary || isShocked || controlBlocked) ? 0 : movementSpeed * (isFacingRight ? 1 : -1);
        rigidBody.velocity = new Vector2(speed, rigidBody.velocity.y);
    }

    private void OnCommandRequested(Command command)
    {
        if (command == Command.Turn)
        {
            isFacingRight = !isFacingRight;
        }
    }

    private void OnControlBlockToggled(bool blocked)
    {
        controlBlocked = blocked;
    }
}
