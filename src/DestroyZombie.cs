/*
 * Sets the animator's WasKilled flag whenever its attached state is entered.
 */
using UnityEngine;

public class DestroyZombie : StateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetBool("WasKilled", true);
	}
}
