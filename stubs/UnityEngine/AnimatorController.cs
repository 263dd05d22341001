// Stands in for the animator controller asset (states, transitions, behaviours) that the editor builds; the host builds it here.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object { }

	public enum AnimatorConditionMode { If = 1, IfNot = 2, Greater = 3, Less = 4, Equals = 6, NotEqual = 7 }

	public sealed class AnimatorCondition
	{
		public AnimatorConditionMode mode;
		public string parameter;
		public float threshold;
		public AnimatorCondition(AnimatorConditionMode _mode, string _parameter, float _threshold = 0f) { mode = _mode; parameter = _parameter; threshold = _threshold; }
	}

	public sealed class AnimatorState
	{
		public string name;
		/// The state's length in seconds when it has no motion.
		public float length = 1f;
		/// The clip the state plays (its length counts when set).
		public AnimationClip motion;
		public bool loop;
		public float speed = 1f;
		public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
	}

	public sealed class AnimatorStateTransition
	{
		/// null: from any state.
		public AnimatorState from;
		public AnimatorState to;
		public bool hasExitTime;
		public float exitTime = 1f;
		public List<AnimatorCondition> conditions = new List<AnimatorCondition>();
	}

	/// Host-built: the first state added is the default state; transitions are instant.
	public sealed class AnimatorController : RuntimeAnimatorController
	{
		public readonly List<AnimatorState> states = new List<AnimatorState>();
		public readonly List<AnimatorStateTransition> transitions = new List<AnimatorStateTransition>();

		public AnimatorState AddState(string _name, float _length = 1f, bool _loop = false, params StateMachineBehaviour[] _behaviours)
		{
			AnimatorState s = new AnimatorState { name = _name, length = _length, loop = _loop };
			s.behaviours.AddRange(_behaviours);
			states.Add(s);
			return s;
		}
		/// _from null: from any state; _exitTime below 0: no exit time.
		public AnimatorStateTransition AddTransition(AnimatorState _from, AnimatorState _to, float _exitTime, params AnimatorCondition[] _conditions)
		{
			AnimatorStateTransition t = new AnimatorStateTransition { from = _from, to = _to, hasExitTime = _exitTime >= 0f, exitTime = _exitTime };
			t.conditions.AddRange(_conditions);
			transitions.Add(t);
			return t;
		}
		public AnimatorState Find(int _hash)
		{
			foreach (AnimatorState s in states)
				if (Animator.StringToHash(s.name) == _hash || Animator.StringToHash("Base Layer." + s.name) == _hash)
					return s;
			return null;
		}
	}
}
