/*
 * On exiting its state, zeroes this layer's weight when the States layer is currently in Lie, so
 * this layer stops showing.
 */
using UnityEngine;

public class BazookaSufferBehavour : StateMachineBehaviour {

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        int statesLayerIndex = animator.GetLayerIndex("States");

        if (animator.GetCurrentAnimatorStateInfo(statesLayerIndex).IsName("Lie"))
        {
            animator.SetLayerWeight(layerIndex, 0);
        }
    }
}
