// Stands in for UnityEngine.AudioSource: plays its clip for the clip's length (silently) and records what played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		/// The names of the clips played since the last EngineHost.Reset, for the host to read.
		public static readonly List<string> played = new List<string>();

		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public float time;
		[NonSerialized] bool playing;
		[NonSerialized] float oneShotLeft;

		static AudioSource() { EngineHost.onReset += played.Clear; }

		public bool isPlaying { get { return (playing && clip != null) || oneShotLeft > 0f; } }

		public void Play()
		{
			// Returns silently; Unity logs a warning when asked to play a disabled source.
			if (go == null || !go.activeInHierarchy || !enabled)
				return;
			playing = true;
			time = 0f;
			if (clip != null)
				played.Add(clip.name);
		}
		public void Stop()
		{
			playing = false;
			time = 0f;
			oneShotLeft = 0f;
		}
		public void PlayOneShot(AudioClip _clip) { PlayOneShot(_clip, 1f); }
		public void PlayOneShot(AudioClip _clip, float _volumeScale)
		{
			if (_clip == null || go == null || !go.activeInHierarchy || !enabled)
				return;
			played.Add(_clip.name);
			oneShotLeft = Mathf.Max(oneShotLeft, _clip.length);
		}

		internal override void Enable()
		{
			base.Enable();
			if (playOnAwake && clip != null)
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
			oneShotLeft -= Time.deltaTime;
			if (!playing || clip == null)
				return;
			time += Time.deltaTime * Mathf.Abs(pitch);
			if (time >= clip.length)
			{
				if (loop)
					time = clip.length > 0f ? time % clip.length : 0f;
				else
					Stop();
			}
		}
	}
}
