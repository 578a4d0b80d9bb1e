/*
 * Forwards each 2D collision of a body part to subscribed listeners, then stops the part two
 * seconds later by zeroing its Rigidbody velocity.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class BodyPart : MonoBehaviour
{
    UnityEvent OnGroundHit = new UnityEvent();

    public Rigidbody2D Rigidbody;

    public void SubscribeOnCollisionEnter2D(UnityAction action)
    {
        OnGroundHit.AddListener(action);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (OnGroundHit != null) { OnGroundHit.Invoke(); }
        StartCoroutine(ForceStop());
    }

    IEnumerator ForceStop()
    {
        yield return new WaitForSeconds(2.0f);
        Rigidbody.velocity = Vector2.zero;
    }
}
