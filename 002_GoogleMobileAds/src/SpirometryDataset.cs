/*
 * Pairs an animation clip with a float, exposing the clip's name and the value read-only.
 */
using UnityEngine;

[System.Serializable]
public class SpirometryDataset
{
	[SerializeField]
	protected AnimationClip clip;
	[SerializeField]
	protected float __value;

	public string clipName
	{
		get
		{
			return clip.name;
		}
	}

	public float value
	{
		get
		{
			return __value;
		}
	}

}
