/*
 * On entering its animator state, fires the static HelBoss.BossAttack event, which makes
 * subscribed Hel bosses spawn minions.
 */
using UnityEngine;
using UnityEngine.Events;

public class HelAttack : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        HelBoss.BossAttack.Invoke();
    }
}
