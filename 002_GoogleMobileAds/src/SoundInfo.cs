/*
 * Serializable record tying an editor ID and SoundType to an audio clip.
 */
using UnityEngine;

[System.Serializable]
public class SoundInfo
{
	public string editorID;
	public SoundType type;
	public AudioClip clip;
}
