/*
 * A decoration prefab for one variation at one level, carrying its lexicon ID, its per-target
 * textures and an optional placement animation. Init finds the children named decoCam and
 * decoParticles by name and hides them, logging a warning when either is missing. DecoContainer
 * reads the variation, level, textures and contents from it.
 */
using System;
using UnityEngine;


[Serializable]
public class DecoTextureInfo
{
	public SpecialObjectType target;
	public Texture2D texture;
}

public class DecoObject : MonoBehaviour
{
	[SerializeField]
	protected DecoType __id;
	[SerializeField]
	protected int __level;
	[SerializeField]
	protected string __lexiconID;
	[SerializeField]
	protected int __variation;

	[SerializeField]
	protected AnimationClip aniPlace;
	[SerializeField]
	protected DecoTextureInfo[] decoTextures;

	public int level { get { return __level; } }
	public string lexiconID { get { return __lexiconID; } }
	public int variation { get { return __variation; } }

	public CameraTarget camTarget { get; protected set; }

	public DecoTypeSpecial specialType;

	private ParticleSystem particles;
	private Coroutine particlesFunc;

	public void Init(bool _preview)
	{
		Transform tr = this.transform.Find("decoCam");
		if (tr != null)
		{
			camTarget = tr.GetComponent<CameraTarget>();
		}
		if (camTarget != null)
		{
			camTarget.gameObject.SetActive(false);
		}
		else
		{
			Debug.LogWarning("deco " + gameObject.name + " has no camTarget!");
		}


		tr = this.transform.Find("decoParticles");
		if (tr != null)
		{
			particles = tr.GetComponent<ParticleSystem>();
		}
		if (particles != null)
		{
			particles.Stop();
			particles.gameObject.SetActive(false);
		}
		else
		{
			Debug.LogWarning("deco " + gameObject.name + " has no particles!");
		}

		if (particlesFunc != null)
		{
			StopCoroutine(particlesFunc);
		}


	}


	/// <summary>
	/// The base decoration holds no equipment; because the method is virtual, subclasses can supply
	/// contents.
	/// </summary>
	public virtual RoomEquipmentSaveData[] GetContents()
	{
		return new RoomEquipmentSaveData[0];
	}


	public Texture2D GetDecoTexture(SpecialObjectType _target)
	{
		// Lookup order is an entry for the exact target, then an undef entry as fallback, then
		// null. For example, a list with only an undef entry returns that texture for any target.
		if (decoTextures == null || decoTextures.Length < 1)
		{
			return null;
		}

		for (int i = 0; i < decoTextures.Length; i++)
		{
			if (decoTextures[i].target == _target)
			{
				return decoTextures[i].texture;
			}
		}

		for (int i = 0; i < decoTextures.Length; i++)
		{
			if (decoTextures[i].target == SpecialObjectType.undef)
			{
				return decoTextures[i].texture;
			}
		}

		return null;

	}



	public void PlayPlaceAni()
	{
		if (aniPlace != null)
		{
			// The clip needs an Animation component on this same object, and it replaces that
			// component's clip before playing.
			Animation ani = this.GetComponent<Animation>();
			if (ani == null)
			{
				Debug.LogError("DecoObject.PlayPlaceAni: " + gameObject.name + " has aniPlace set but no animation component!");
				return;
			}
			ani.clip = aniPlace;
			ani.Play();
		}
	}



}
