/*
 * Animator state behaviour that finds the BattleAnimatedSoldier above the animator on entering the
 * state and makes it disappear when the state exits; nothing happens if none is found.
 */
using UnityEngine;

public class TeleportationBehavoiur : StateMachineBehaviour
{
    private BattleAnimatedSoldier soldier;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        soldier = animator.gameObject.GetComponentInParent<BattleAnimatedSoldier>();
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (soldier != null)
        {
            soldier.Disappear();
        }
    }
}
