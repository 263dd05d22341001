/*
 * Animator state behaviour that passes its visible flag to IngameStoreUI.StateReached on entering
 * the state; exit and update do nothing.
 */
using UnityEngine;
using Store;

public class OnAnimatorStateReached : StateMachineBehaviour
{
	public bool		visible;

	override public void OnStateEnter(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex)
	{
		IngameStoreUI.StateReached(visible);
	}

	override public void OnStateExit(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex)
	{

	}

	override public void OnStateUpdate(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex)
	{

	}
}
