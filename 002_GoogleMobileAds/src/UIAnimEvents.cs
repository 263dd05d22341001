using UnityEngine;

/// <summary>
/// Sends UI animation events to the IAnimEventsListener on the animator's object.
/// </summary>
public class UIAnimEvents : StateMachineBehaviour
{
	public UIAnimEventType animEvent;

	// OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
	override public void OnStateEnter(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex)
	{
        // Hidden and selected are sent when their state starts; every other type is sent when its
        // state ends, so neither is sent twice.
        if (animEvent == UIAnimEventType.hidden || animEvent == UIAnimEventType.selected)
        {
            _animator.gameObject.GetComponent<IAnimEventsListener>().OnAnimEvent(animEvent);
        }
    }

	// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
	override public void OnStateExit(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex)
	{
        if (animEvent != UIAnimEventType.hidden && animEvent != UIAnimEventType.selected) // send event only on non instant state end!
        {
            _animator.gameObject.GetComponent<IAnimEventsListener>().OnAnimEvent(animEvent);
        }
	}
}
