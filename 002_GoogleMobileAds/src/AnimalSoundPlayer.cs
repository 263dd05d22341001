using UnityEngine;

/** Attached to the animals head. Plays the
 * animation specific not directional sound.
 */
 public class AnimalSoundPlayer : MonoBehaviour {
 	public AudioClip[] clips;
	AudioSource audioSource;
	Animator ani;
	AnimationClip lastClip;
	bool looping;
	float lastTime;
	void Start() {
		audioSource = GetComponent<AudioSource> ();
		if (audioSource == null) {
			Debug.LogError ("AnimalSoundPlayer.Start: no audioSource applied to " + gameObject.name);
		} else {
			audioSource.loop = false;
		}
		ani = GetComponent<Animator> ();
	}
	void OnDisable () {
		if (audioSource != null) {
			audioSource.Stop();
		}	
	}

	public void Play(AnimationClip _clip, bool _looped) {
		if (!Options.playSounds || audioSource == null) {
			return;
		}
		if (_clip == null) {
			audioSource.Stop();
			return;
		}
		lastClip = _clip;
		looping = _looped;
		for (int a = 0; a < clips.Length; a ++){
			// Sounds are matched to animation clips by name, ignoring case.
			if (_clip.name.Equals( clips[a].name, System.StringComparison.OrdinalIgnoreCase)) {
				audioSource.clip = clips[a];//play clip
				// Starts slightly past zero and loops as the animation clip does.
				// LateUpdate restarts the sound when the clip changes or its normalized time
				// wraps.
				audioSource.time = 0.03f;
				audioSource.loop = _looped;
				audioSource.Play();
				return;
			}
		}
		audioSource.Stop();
	}
	void LateUpdate() {
		AnimatorClipInfo[] clipInfo = ani.GetCurrentAnimatorClipInfo(0);
		AnimatorStateInfo info = ani.GetCurrentAnimatorStateInfo(0);
		if (clipInfo!=null && clipInfo.Length>0) {
			// A drop in normalizedTime means the state restarted or looped, so the sound is
			// replayed.
			if (lastClip!=clipInfo[0].clip || lastTime>info.normalizedTime) {
				Play( clipInfo[0].clip, clipInfo[0].clip.isLooping);
			}
		}
		lastTime = info.normalizedTime;
	}
}
