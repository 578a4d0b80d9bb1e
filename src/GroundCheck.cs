using UnityEngine;

public class GroundCheck : MonoBehaviour
{
    [SerializeField]
    private float distance = 0.1f;
    [SerializeField]
    private LayerMask ground;

    public bool IsGrounded
    {
        get
        {
            return Physics2D.Raycast(transform.position, Vector2.down, distance, ground);
        }
    }
}
