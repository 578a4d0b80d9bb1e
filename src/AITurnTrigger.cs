/*
 * Trigger zone that sends a Turn command to any entering collider that carries an AIDispatcher.
 */
using UnityEngine;
using UnityEngine.Events;

public class AITurnTrigger : MonoBehaviour {

    void OnTriggerEnter2D(Collider2D other) {
        AIDispatcher dis = other.GetComponent<AIDispatcher>();
        if (dis != null) {
            dis.CommandRequested.Invoke(Command.Turn);
        }
    }
}
