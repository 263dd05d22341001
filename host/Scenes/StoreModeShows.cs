using UnityEngine;

namespace Host
{
	/// <summary>
	/// What a state of the store's animator shows (the part its clip plays in the scene): entering
	/// the state switches on the objects of the mode and switches off the other pages.
	/// </summary>
	public class StoreModeShows : StateMachineBehaviour
	{
		public GameObject[] all;
		public GameObject[] shown;

		public static StoreModeShows Objects(GameObject[] _all, params GameObject[] _shown)
		{
			StoreModeShows behaviour = ScriptableObject.CreateInstance<StoreModeShows>();
			behaviour.all = _all;
			behaviour.shown = _shown;
			return behaviour;
		}

		public override void OnStateEnter(Animator _animator, AnimatorStateInfo _stateInfo, int _layerIndex)
		{
			foreach(GameObject obj in all)
			{
				obj.SetActive(System.Array.IndexOf(shown, obj) >= 0);
			}
		}
	}
}
