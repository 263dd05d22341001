/*
 * Animator state behaviour that reports its configured event type to MinigameManager when the
 * animator leaves the attached state; entering and updating do nothing.
 */
using UnityEngine;

public class MinigameAnimatorEvents : StateMachineBehaviour 
{ 
	public MinigameAnimatorEventType type;

	public override void OnStateEnter (Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex) 
	{ 		
	} 
	
	// yield when Minigame-Event should be triggerd
	public override void OnStateExit (Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex) 
	{
		// Reporting on exit means the minigame hears of the event only after the animator has left
		// this state.
		MinigameManager.OnMinigameEvent(type);
	} 
	
	public override void OnStateUpdate (Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex) 
	{ 	
	} 
} 
