using UnityEngine;
/// <summary>
/// An animator state behaviour for the break animation state.
/// </summary>
public class BreakAnimationController : StateMachineBehaviour
{
    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }

    // OnStateMove is called right after Animator.OnAnimatorMove(). Code that processes and affects root motion should be implemented here
    override public void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // A normalizedTime above 1 means the state has played through once on layer 0 and is not
        // blending into another state.
        if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1 &&
            !animator.IsInTransition(0))
        {

        }
    }

}
