/*
 * Clears the Backflip trigger when the animator leaves this state, so a leftover trigger does not
 * start it again.
 */
using UnityEngine;

public class BackFlipState : StateMachineBehaviour {
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex){
		animator.ResetTrigger("Backflip");
	}
}
