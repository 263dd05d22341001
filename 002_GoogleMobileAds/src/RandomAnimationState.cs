/*
 * Sets the animator integer rndState to a random index; Random.Range with ints excludes the
 * maximum, so AnimationCount 3 gives 0, 1 or 2.
 */
using System;
using UnityEngine;

public class RandomAnimationState : StateMachineBehaviour
{
	public int				AnimationCount;


	public void				OnStateEnter					(Animator animator, int stateMachinePathHash)
	{
        animator.SetInteger("rndState", UnityEngine.Random.Range(0, AnimationCount));
	}
}
