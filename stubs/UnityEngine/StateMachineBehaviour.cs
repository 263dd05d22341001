// Stands in for UnityEngine.StateMachineBehaviour: a script on an animator state, told when the state is entered, updated and left.
namespace UnityEngine
{
	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex) { }
		public virtual void OnStateUpdate(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex) { }
		public virtual void OnStateExit(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex) { }
	}
}
