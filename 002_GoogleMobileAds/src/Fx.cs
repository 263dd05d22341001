using UnityEngine;
using System;

/// <summary>
/// Plays a one-off effect and destroys itself when its chosen end condition is met: animation
/// finished, particles dead, sound finished or a fixed time elapsed. The owner learns of the
/// destruction through the callback passed to Init.
/// </summary>
public class Fx : MonoBehaviour 
{
	public FxType				type;
	public FxDestructionType	destroyOn;
	public Animation			animation;
	public ParticleSystem		particles;
	public float				secondsToDestruction;
	public float				audioDelay;

	protected Action<Fx>		onDestroy = delegate {};
	protected AudioSource		audio;

	/// <summary>
	/// Init must be called after the fields are set; it replaces any earlier callback. A missing
	/// animation or particle system is only logged, and that effect then never destroys itself.
	/// </summary>
	public void Init(Action<Fx> _onDestroy){
		onDestroy = _onDestroy;		

		if (destroyOn == FxDestructionType.animationDone) {
			if (animation == null) {
				Debug.LogError ("Fx.Init - type is onAnimationDone, but animation is null!");
			} else if (animation.clip == null) {
				Debug.LogError ("Fx.Init - type is onAnimationDone, but animation clip is not set!");
			} else if (animation.playAutomatically == false) {
				animation.Play ();
			}
		} else if (destroyOn == FxDestructionType.particlesDone) {
			if (particles == null) {
				Debug.LogError ("Fx.Init - type is onAnimationDone, but particleSystem is null!");
			} else if (particles.main.playOnAwake == false) {
				particles.Play ();
			}
		} else if (destroyOn == FxDestructionType.elapsedTime) {
			// The Invoke name must match DestroyInstance exactly, since it is looked up by string.
			Invoke ("DestroyInstance", secondsToDestruction);	
		}

		audio = GetComponent<AudioSource> ();
		// start audio playback immediately: useful if we don't have any delay and want to play from script
		if (Options.playSounds && audio != null && audio.clip != null && audioDelay <= 0) {
			audio.Play ();
		}
	}

	void Update(){
		if (destroyOn == FxDestructionType.animationDone) {
			if (animation != null && animation.isPlaying == false) {
				DestroyInstance ();
			}
		} else if (destroyOn == FxDestructionType.particlesDone) {
			if (particles != null && particles.IsAlive (true) == false) {
				DestroyInstance ();
			}
		} else if (destroyOn == FxDestructionType.soundDone) {
			// Waits while a delayed sound that will play has not started yet; otherwise the effect
			// would be destroyed before its audio ever played.
			if (audio != null && audio.isPlaying == false && (audioDelay <= 0 || !Options.playSounds || audio.clip == null)) {
				DestroyInstance ();
			}
		}

		// delayed audio playback. only start after delay
		if (Options.playSounds && audio != null && audio.clip != null) {
			if (audioDelay > 0) {
				audioDelay -= Time.deltaTime;

				if (audioDelay <= 0) {
					audio.Play ();
				}
			}
		}
	}

	public void DestroyInstance(){
		// The callback runs before Destroy, so the owner still sees a live object and can drop its
		// reference.
		onDestroy (this);
		Destroy (gameObject);
	}

	/// <summary>
	/// Detaches the owner so a later destruction no longer reports back.
	/// </summary>
	public void ResetCallback(){
		onDestroy = delegate {};
	}
}
