/*
 * Dispatches the end of an animator state by animEvent. Timer box open and reload go to the static
 * BoxTimer handlers, lootBoxOpened calls OnOpened on the LootBox beside the Animator, and any
 * other value calls that LootBox's OnRemoved. The LootBox cases need that component on the
 * Animator's GameObject.
 */
using UnityEngine;

public class LootEvents : StateMachineBehaviour
{
	public LootEventType	animEvent;



	public override void		OnStateEnter					(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex)
	{

	}

	public override void		OnStateExit						(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex)
	{
		switch(animEvent)
		{
		case LootEventType.timerBoxOpened:
			BoxTimer.OnOpened();
			break;
		case LootEventType.timerBoxReload:
			BoxTimer.OnReload();
			break;
		case LootEventType.lootBoxOpened:
			_animator.GetComponent<LootBox>().OnOpened();
			break;
		default:
			_animator.GetComponent<LootBox>().OnRemoved();
			break;
		}
	}

	public override void		OnStateUpdate					(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex)
	{

	}
}
