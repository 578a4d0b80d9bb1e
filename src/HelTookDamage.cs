/*
 * On entering its animator state, sets the AfterHit trigger on the same animator.
 */
using UnityEngine;

public class HelTookDamage : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetTrigger("AfterHit");
    }
}
