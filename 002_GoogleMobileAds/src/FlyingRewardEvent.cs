/*
 * Reports the end of an animator state to UIRewards.OnAnimationDone. It passes true when animEvent
 * is visible and false for hidden or any other value; entering and updating the state do nothing.
 */
using UnityEngine;

public class FlyingRewardEvent : StateMachineBehaviour
{
	public FlyingRewardEventType	animEvent;



	public override void		OnStateEnter					(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex)
	{

	}

	public override void		OnStateExit						(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex)
	{
		switch(animEvent)
		{
		case FlyingRewardEventType.visible:
			UIRewards.OnAnimationDone(_animator, true);
			break;
		case FlyingRewardEventType.hidden:
		default:
			UIRewards.OnAnimationDone(_animator, false);
			break;
		}
	}

	public override void		OnStateUpdate					(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex)
	{

	}
}
