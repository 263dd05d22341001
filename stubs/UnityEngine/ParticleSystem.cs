// Stands in for UnityEngine.ParticleSystem: emits (invisibly) for its duration; its particles live on for their lifetime.
using System;

namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public struct MainModule
		{
			readonly ParticleSystem ps;
			internal MainModule(ParticleSystem _ps) { ps = _ps; }
			public float duration { get { return ps.duration; } set { ps.duration = value; } }
			public bool loop { get { return ps.loop; } set { ps.loop = value; } }
			public bool playOnAwake { get { return ps.playOnAwake; } set { ps.playOnAwake = value; } }
		}

		public struct EmissionModule
		{
			readonly ParticleSystem ps;
			internal EmissionModule(ParticleSystem _ps) { ps = _ps; }
			public bool enabled { get { return ps.emissionEnabled; } set { ps.emissionEnabled = value; } }
		}

		[SerializeField] float duration = 5f;
		[SerializeField] bool loop = true;
		[SerializeField] bool playOnAwake = true;
		[SerializeField] float startLifetime = 5f;
		[SerializeField] bool emissionEnabled = true;
		[NonSerialized] bool emitting;
		[NonSerialized] float time;
		/// Time left for the particles already emitted.
		[NonSerialized] float particlesLeft;

		public MainModule main { get { return new MainModule(this); } }
		public EmissionModule emission { get { return new EmissionModule(this); } }
		public bool isPlaying { get { return emitting; } }
		public bool isEmitting { get { return emitting && emissionEnabled; } }

		public void Play() { Play(true); }
		public void Play(bool _withChildren)
		{
			foreach (ParticleSystem ps in Family(_withChildren))
				if (ps.go.activeInHierarchy)
				{
					if (!ps.emitting)
						ps.time = 0f;
					ps.emitting = true;
				}
		}
		public void Stop() { Stop(true); }
		public void Stop(bool _withChildren)
		{
			foreach (ParticleSystem ps in Family(_withChildren))
				ps.emitting = false;
		}
		/// <summary>
		/// Only this system's particles are cleared here, whereas Unity's Clear() also clears the
		/// child systems unless told otherwise.
		/// </summary>
		public void Clear() { particlesLeft = 0f; }
		public bool IsAlive() { return IsAlive(true); }
		public bool IsAlive(bool _withChildren)
		{
			foreach (ParticleSystem ps in Family(_withChildren))
				if (ps.emitting || ps.particlesLeft > 0f)
					return true;
			return false;
		}

		ParticleSystem[] Family(bool _withChildren) { return _withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this }; }

		internal override void Activate()
		{
			if (playOnAwake)
			{
				emitting = true;
				time = 0f;
			}
		}
		internal override void Deactivate()
		{
			emitting = false;
			particlesLeft = 0f;
		}
		internal override void Tick()
		{
			particlesLeft -= Time.deltaTime;
			if (!emitting)
				return;
			time += Time.deltaTime;
			if (emissionEnabled)
				particlesLeft = startLifetime;
			if (!loop && time >= duration)
				emitting = false;
		}
	}
}
