using UnityEngine;

/// <summary>
/// Animator state behaviour that plays the given sound each time the state is entered, including on
/// re-entry after a loop.
/// </summary>
public class PlaySoundOnEnter : StateMachineBehaviour
{
    public SoundType sound;

    override public void OnStateEnter(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex)
    {
        Game.PlaySound(sound);
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex)
    {
    }

    // OnStateUpdate is called on each Update frame between OnStateEnter and OnStateExit callbacks
    override public void OnStateUpdate(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex)
    {
    }
}
