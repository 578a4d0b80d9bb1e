/*
 * Each attack method fires the matching static NidhoggBoss event, then this component's OnAttack,
 * so listeners can react to one attack or to all.
 */
using UnityEngine;

public class NidhoggAttacks : MonoBehaviour
{
    public VoidEvent OnAttack = new VoidEvent();

    public void AttackTop()
    {
        NidhoggBoss.NidhoggTopAttack.Invoke();
        OnAttack.Invoke();
    }
    public void AttackMiddle()
    {
        NidhoggBoss.NidhoggMiddleAttack.Invoke();
        OnAttack.Invoke();
    }
    public void AttackBottom()
    {
        NidhoggBoss.NidhoggBottomAttack.Invoke();
        OnAttack.Invoke();
    }
}
