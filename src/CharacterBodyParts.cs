/*
 * On creation, launches every child Rigidbody2D against gravity in a fan of angles. It then
 * re-raises each collision of any part through OnGroundHit.
 */
using UnityEngine;
using UnityEngine.Events;

public class CharacterBodyParts : MonoBehaviour
{
    [SerializeField]
    private float spreadAngle;
    [SerializeField]
    private float force = 1;

    public UnityEvent OnGroundHit;

    void Awake()
    {
        ExplodeBodyParts();
    }

    private void ExplodeBodyParts()
    {
        Rigidbody2D[] bodyParts = GetComponentsInChildren<Rigidbody2D>();
        for (int index = 0; index < bodyParts.Length; index++)
        {
            // Angles are spread evenly from -spreadAngle to spreadAngle; for example, 5 parts with
            // spreadAngle 30 get -30, -15, 0, 15 and 30.
            float angle = Mathf.Lerp(-spreadAngle, spreadAngle, (index) / (float)(bodyParts.Length - 1));
            ApplyRandomForce(bodyParts[index], angle);
            // Each child Rigidbody2D needs a BodyPart component for this subscription.
            bodyParts[index].GetComponent<BodyPart>().SubscribeOnCollisionEnter2D((() => OnGroundHit.Invoke()));
        }
    }

    private void ApplyRandomForce(Rigidbody2D rigidBody2D, float angle)
    {
        Vector2 direction = -Physics2D.gravity.normalized;
        direction = (Quaternion.AngleAxis(angle, transform.forward) * direction);
        rigidBody2D.AddForce(direction * force, ForceMode2D.Impulse);
        rigidBody2D.gravityScale = 1.3f;
    }
}
