/*
 * Deactivates the animated GameObject as soon as this state is entered.
 */
using UnityEngine;
using Store;

public class OnPopupHidden : StateMachineBehaviour
{
	override public void OnStateEnter(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex)
	{
		_animator.gameObject.SetActive(false);
	}
}
