// Stands in for UnityEngine.Animation (the legacy animation component): plays each clip for its length.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationState
	{
		public AnimationClip clip { get; internal set; }
		public string name { get; internal set; }
		public bool enabled;
		public float time;
		public float speed = 1f;
		public float length { get { return clip.length; } }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
	}

	public sealed class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		[SerializeField] List<AnimationClip> clips = new List<AnimationClip>();
		[SerializeField] List<string> names = new List<string>();
		[NonSerialized] Dictionary<string, AnimationState> states;

		Dictionary<string, AnimationState> States
		{
			get
			{
				if (states == null)
				{
					states = new Dictionary<string, AnimationState>();
					for (int i = 0; i < clips.Count; i++)
						states[names[i]] = new AnimationState { clip = clips[i], name = names[i] };
				}
				return states;
			}
		}

		public void AddClip(AnimationClip _clip, string _name)
		{
			clips.Add(_clip);
			names.Add(_name);
			States[_name] = new AnimationState { clip = _clip, name = _name };
		}
		/// The state of a clip added, or of the default clip (also when it was set after the first use).
		public AnimationState this[string _name]
		{
			get
			{
				AnimationState s;
				if (!States.TryGetValue(_name, out s) && clip != null && clip.name == _name)
					s = States[_name] = new AnimationState { clip = clip, name = _name };
				return s;
			}
		}

		public bool isPlaying { get { foreach (AnimationState s in States.Values) if (s.enabled) return true; return false; } }

		public bool Play() { return clip != null && Play(clip.name); }
		/// Plays the clip from its start (or on, if it plays already) and stops the others.
		public bool Play(string _name)
		{
			AnimationState s = this[_name];
			if (s == null || go == null || !go.activeInHierarchy)
				return false;
			foreach (AnimationState o in States.Values)
				if (o != s)
				{
					o.enabled = false;
					o.time = 0f;
				}
			s.enabled = true;
			return true;
		}
		public void Stop()
		{
			foreach (AnimationState s in States.Values)
			{
				s.enabled = false;
				s.time = 0f;
			}
		}
		public void Stop(string _name)
		{
			AnimationState s = this[_name];
			if (s != null)
			{
				s.enabled = false;
				s.time = 0f;
			}
		}
		/// <summary>
		/// Does nothing in this stub, whereas Unity's Sample applies the current state of the
		/// enabled clips to the object at once.
		/// </summary>
		public void Sample() { }

		internal override void Enable()
		{
			base.Enable();
			if (playAutomatically)
				Play();
		}
		internal override void Disable()
		{
			base.Disable();
			Stop();
		}
		internal override void Tick()
		{
			if (!live)
				return;
			foreach (AnimationState s in States.Values)
			{
				if (!s.enabled)
					continue;
				s.time += Time.deltaTime * s.speed;
				// Only the host-given move of the local position is applied; Unity would apply
				// every curve of the clip.
				s.clip.Apply(transform, s.normalizedTime);
				if (!s.clip.isLooping && (s.time >= s.length || s.time < 0f))
				{
					s.enabled = false;
					s.time = 0f;
				}
			}
		}
	}
}
