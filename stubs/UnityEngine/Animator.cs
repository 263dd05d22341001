// Stands in for UnityEngine.Animator: keeps its parameters and current state, follows the host-built
// controller's transitions each frame and calls the states' StateMachineBehaviours.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string name;
		public int shortNameHash { get; internal set; }
		public int fullPathHash { get; internal set; }
		public float normalizedTime { get; internal set; }
		public float length { get; internal set; }
		public float speed { get; internal set; }
		public bool loop { get; internal set; }
		public bool IsName(string _name) { return name != null && (_name == name || _name == "Base Layer." + name); }
	}

	public struct AnimatorClipInfo
	{
		public AnimationClip clip { get; internal set; }
		public float weight { get; internal set; }
	}

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;
		[NonSerialized] Dictionary<int, object> parameters = new Dictionary<int, object>();
		[NonSerialized] HashSet<int> triggers = new HashSet<int>();
		[NonSerialized] AnimatorState current;
		[NonSerialized] float stateTime;
		[NonSerialized] AnimatorState pending;
		[NonSerialized] Dictionary<AnimatorState, StateMachineBehaviour[]> behaviours = new Dictionary<AnimatorState, StateMachineBehaviour[]>();

		AnimatorController Controller { get { return runtimeAnimatorController as AnimatorController; } }

		/// The engine's hash of a state or parameter name (CRC-32).
		public static int StringToHash(string _name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (char ch in _name)
			{
				crc ^= (byte)ch;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return (int)~crc;
		}

		#region Parameters
		public void SetBool(string _name, bool _value) { SetBool(StringToHash(_name), _value); }
		public void SetBool(int _id, bool _value) { parameters[_id] = _value; }
		public bool GetBool(string _name) { return GetBool(StringToHash(_name)); }
		public bool GetBool(int _id) { object v; return parameters.TryGetValue(_id, out v) && v is bool && (bool)v; }
		public void SetInteger(string _name, int _value) { SetInteger(StringToHash(_name), _value); }
		public void SetInteger(int _id, int _value) { parameters[_id] = _value; }
		public int GetInteger(string _name) { return GetInteger(StringToHash(_name)); }
		public int GetInteger(int _id) { object v; return parameters.TryGetValue(_id, out v) && v is int ? (int)v : 0; }
		public void SetFloat(string _name, float _value) { SetFloat(StringToHash(_name), _value); }
		public void SetFloat(int _id, float _value) { parameters[_id] = _value; }
		public void SetTrigger(string _name) { SetTrigger(StringToHash(_name)); }
		public void SetTrigger(int _id) { triggers.Add(_id); }
		public void ResetTrigger(string _name) { ResetTrigger(StringToHash(_name)); }
		public void ResetTrigger(int _id) { triggers.Remove(_id); }

		float Value(string _name)
		{
			object v;
			if (!parameters.TryGetValue(StringToHash(_name), out v))
				return 0f;
			return v is bool ? ((bool)v ? 1f : 0f) : Convert.ToSingle(v);
		}
		#endregion

		#region States
		/// Switches to the state at the next update.
		public void Play(string _stateName) { Play(StringToHash(_stateName), -1, 0f); }
		public void Play(string _stateName, int _layer) { Play(StringToHash(_stateName), _layer, 0f); }
		public void Play(string _stateName, int _layer, float _normalizedTime) { Play(StringToHash(_stateName), _layer, _normalizedTime); }
		/// <summary>
		/// The layer is ignored because this stub has a single base layer; Unity plays the state on
		/// the given layer, or on the first layer holding it when the layer is -1.
		/// </summary>
		public void Play(int _stateHash, int _layer, float _normalizedTime)
		{
			AnimatorState s = Controller != null ? Controller.Find(_stateHash) : null;
			if (s == null)
			{
				Debug.LogWarning("Animator.Play: state " + _stateHash + " not found on " + name);
				return;
			}
			pending = s;
			stateTime = _normalizedTime * Length(s);
		}

		/// <summary>
		/// The layer is ignored here; Unity reports the state of the given layer.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int _layer) { return Info(current); }
		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int _layer)
		{
			return current == null || current.motion == null ? new AnimatorClipInfo[0] : new AnimatorClipInfo[] { new AnimatorClipInfo { clip = current.motion, weight = 1f } };
		}
		/// Back to the default state with no parameters set.
		public void Rebind()
		{
			parameters.Clear();
			triggers.Clear();
			current = null;
			pending = null;
			stateTime = 0f;
		}
		public void Update(float _deltaTime) { Evaluate(_deltaTime); }

		static float Length(AnimatorState _s) { return _s.motion != null ? _s.motion.length : _s.length; }

		AnimatorStateInfo Info(AnimatorState _s)
		{
			AnimatorStateInfo i = new AnimatorStateInfo();
			if (_s == null)
				return i;
			i.name = _s.name;
			i.shortNameHash = StringToHash(_s.name);
			i.fullPathHash = StringToHash("Base Layer." + _s.name);
			i.length = Length(_s);
			i.loop = _s.loop;
			i.speed = _s.speed;
			i.normalizedTime = i.length > 0f ? stateTime / i.length : 0f;
			return i;
		}

		StateMachineBehaviour[] Behaviours(AnimatorState _s)
		{
			StateMachineBehaviour[] list;
			if (!behaviours.TryGetValue(_s, out list))
			{
				// each animator gets its own copies of the state's behaviours
				list = new StateMachineBehaviour[_s.behaviours.Count];
				for (int i = 0; i < list.Length; i++)
					list[i] = Instantiate(_s.behaviours[i]);
				behaviours[_s] = list;
			}
			return list;
		}

		void Switch(AnimatorState _to, float _time)
		{
			AnimatorState from = current;
			if (from != null)
				foreach (StateMachineBehaviour b in Behaviours(from))
					if (current == from)
						b.OnStateExit(this, Info(from), 0);
			current = _to;
			stateTime = _time;
			foreach (StateMachineBehaviour b in Behaviours(_to))
				if (current == _to)
					b.OnStateEnter(this, Info(_to), 0);
		}

		bool Met(AnimatorStateTransition _t)
		{
			if (_t.hasExitTime && (Length(current) <= 0f ? 1f : stateTime / Length(current)) < _t.exitTime)
				return false;
			if (!_t.hasExitTime && _t.conditions.Count == 0)
				return false;
			foreach (AnimatorCondition c in _t.conditions)
			{
				int id = StringToHash(c.parameter);
				float v = Value(c.parameter);
				bool ok = c.mode == AnimatorConditionMode.If ? (triggers.Contains(id) || v != 0f)
					: c.mode == AnimatorConditionMode.IfNot ? v == 0f
					: c.mode == AnimatorConditionMode.Greater ? v > c.threshold
					: c.mode == AnimatorConditionMode.Less ? v < c.threshold
					: c.mode == AnimatorConditionMode.Equals ? v == c.threshold
					: v != c.threshold;
				if (!ok)
					return false;
			}
			return true;
		}

		void Evaluate(float _dt)
		{
			AnimatorController ctrl = Controller;
			if (ctrl == null || ctrl.states.Count == 0)
				return;
			if (pending != null)
			{
				AnimatorState p = pending;
				pending = null;
				Switch(p, stateTime);
			}
			else if (current == null)
				Switch(ctrl.states[0], 0f);
			stateTime += _dt * speed * current.speed;
			AnimatorStateTransition fired = null;
			// A transition from any state never leads back into the current state here, as if
			// Unity's canTransitionToSelf were off; the first transition met, in list order,
			// fires.
			foreach (AnimatorStateTransition t in ctrl.transitions)
				if ((t.from == null ? t.to != current : t.from == current) && Met(t))
				{
					fired = t;
					break;
				}
			if (fired != null)
			{
				foreach (AnimatorCondition c in fired.conditions)
					triggers.Remove(StringToHash(c.parameter));
				Switch(fired.to, 0f);
			}
			if (current != null)
				foreach (StateMachineBehaviour b in Behaviours(current))
					b.OnStateUpdate(this, Info(current), 0);
		}
		#endregion

		internal override void Disable()
		{
			base.Disable();
			Rebind();
		}
		internal override void Tick()
		{
			if (live)
				Evaluate(Time.deltaTime);
		}
	}
}
