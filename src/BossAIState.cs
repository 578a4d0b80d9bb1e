/*
 * Animator state behaviour that logs its runtime type name on state enter and on state exit, after
 * calling the base handlers, so each subclass logs under its own name.
 */
using UnityEngine;

public class BossAIState : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
        Debug.Log("#" + GetType() + "+# Enter");
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);
        Debug.Log("#" + this.GetType() + "+# Exit");
    }
}
