/*
 * A clickable slot in a house that holds one decoration object under its anchor. It swaps that
 * object by variation and level through DecoManager and fits it with pooled materials from
 * DecoMaterialManager for each texture target. Its state is written to and read from
 * DecoContainerSavedata records, whose id is the container id plus the house id. A container with
 * an unlock ID starts inactive and locked. It opens either from a save record marked unlocked, or
 * through Unlock, which runs a teleport round trip that ends in UnlockNow and then the Release
 * coroutine.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class DecoTextureTarget
{
	public SpecialObjectType target;
	public DecoMaterialStyle style;

	/// <summary>
	/// Runtime only: the pooled material handed out for this target, kept so it can be released on
	/// the next swap.
	/// </summary>
	[NonSerialized]
	public Material material;
}

[Serializable]
public class DecoContainerSavedata
{
	/// <summary>
	/// The -1 values and the empty item list describe a record not yet filled from a container.
	/// </summary>
	public DecoContainerSavedata()
	{
		id = -1;
		level = -1;
		decoVariation = -1;
		items = new RoomEquipmentSaveData[0];
		unlocked = false;
	}

	public DecoContainerSavedata(int _id, int _variation, int _level, RoomEquipmentSaveData[] _items, AnimalSaveData _animal, bool _unlocked)
	{
		id = _id;
		level = _level;
		decoVariation = _variation;
		items = _items;
		animal = _animal;
		unlocked = _unlocked;
	}


	public int id { get; set; }
	public int level { get; set; }
	public int decoVariation { get; set; }
	public bool unlocked { get; set; }


	public RoomEquipmentSaveData[] items { get; set; }
	public AnimalSaveData animal { get; set; }

	public void SetItems(RoomEquipmentSaveData[] _items)
	{
		items = _items;
	}
}


public class DecoContainer : ClickTarget
{

	[SerializeField]
	protected int __id;
	[SerializeField]
	protected string __locaID;
	[SerializeField]
	protected string __unlockID;

	[SerializeField]
	protected Animation unlockAnimation;

	[SerializeField]
	protected DecoType __decoType;
	[SerializeField]
	protected bool __allowEmpty;
	[SerializeField]
	protected DecoTextureTarget[] textureTargets;

	[SerializeField]
	protected CameraTarget __decoCamTarget;
	[SerializeField]
	protected Transform __decoAnchor;

	[SerializeField]
	protected GameObject highlightObject;
	[SerializeField]
	protected GameObject highlightSelectedObject;
	[SerializeField]
	protected GameObject objCollider;
	[SerializeField]
	protected GameObject unusedPlaceHolder;

	/// <summary>
	/// Set when an unlock teleport starts; the other methods check locked instead.
	/// </summary>
	protected bool unlocked;

	protected DecoContainerSavedata savedata;

	public int id { get { return __id; } }
	public string locaID { get { return __locaID; } }
	public string unlockID { get { return __unlockID; } }
	public DecoType decoType { get { return __decoType; } }
	public bool allowEmpty { get { return __allowEmpty; } }

	public CameraTarget decoCamTarget { get { return __decoCamTarget; } }
	public Transform decoAnchor { get { return __decoAnchor; } }


	public DecoObject currentDecoObject { get; protected set; }
	public AnimalData animal { get; protected set; }
	public bool locked { get; protected set; }
	/// <summary>
	/// Level 0 and variation -1 are what an empty container reports.
	/// </summary>
	public int level { get { return currentDecoObject != null ? currentDecoObject.level : 0; } }
	public int variation { get { return currentDecoObject != null ? currentDecoObject.variation : -1; } }



	protected void Awake()
	{

		Highlight(false, false);


		if (unusedPlaceHolder != null)
		{
			Destroy(unusedPlaceHolder);
		}

		// Picks up a decoration already placed under the anchor in the scene, so decoAnchor must
		// be assigned.
		currentDecoObject = decoAnchor.GetComponentInChildren<DecoObject>();

		// Any non-empty unlock ID keeps the container locked until a save record or Unlock opens
		// it.
		locked = !string.IsNullOrEmpty(unlockID);
		if (locked)
		{
			gameObject.SetActive(false);
		}

	}







	public virtual void SetSavedata(int _houseID, DecoContainerSavedata _data)
	{
		//remove animal
		if (animal != null)
		{
			// Any animal is destroyed before loading, so a reloaded container starts without one.
			Destroy(animal.gameObject);
			animal = null;
		}

		if (_data == null)
		{
			// Without saved data, the current decoration is kept, or variation 0 at level 0 is
			// requested when there is none, and a fresh record is built from the result.
			if (currentDecoObject != null)
			{
				SetDecoVariation(currentDecoObject.variation, currentDecoObject.level, true, true);

				// The record id is the container id plus the house id; for example, 3 + 100 gives
				// 103.
				savedata = new DecoContainerSavedata(id + _houseID, currentDecoObject.variation, currentDecoObject.level, currentDecoObject.GetContents(), animal != null ? animal.GetSaveData() : null, string.IsNullOrEmpty(unlockID));
			}
			else
			{
				SetDecoVariation(0, 0, true, true);
				savedata = new DecoContainerSavedata(id + _houseID, 0, 0, new RoomEquipmentSaveData[0], animal != null ? animal.GetSaveData() : null, string.IsNullOrEmpty(unlockID));
			}
		}
		else
		{
			savedata = _data;
			SetDecoVariation(_data.decoVariation, _data.level, true, true);
		}

		// Only the save record can unlock the container here. This method activates an unlocked
		// container but never deactivates a locked one.
		locked = !string.IsNullOrEmpty(unlockID) && !savedata.unlocked;

		if (!locked && !gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}

	}



	public virtual DecoContainerSavedata GetSavedata(int _houseID)
	{
		// An animal is saved only if one is present and it is not discharged.
		AnimalSaveData animalSave = (animal != null && !animal.discharged) ? animal.GetSaveData() : null;

		if (currentDecoObject != null)
		{
			// The unlocked flag written here is the inverse of locked, and SetSavedata reads it
			// back.
			return new DecoContainerSavedata(id + _houseID, currentDecoObject.variation, currentDecoObject.level, currentDecoObject.GetContents(), animalSave, !locked);
		}
		else
		{
			return new DecoContainerSavedata(id + _houseID, 0, 0, new RoomEquipmentSaveData[0], animalSave, !locked);
		}
	}







	public virtual void SetDecoVariation(int _var, int _level, bool _fromSavegame, bool _purchased)
	{
		//check variation
		if (currentDecoObject != null)
		{
			// Asking for the variation and level already shown does nothing, so no materials are
			// released or fetched.
			if (currentDecoObject.variation == _var && currentDecoObject.level == _level)
			{
				return;
			}
		}

		if (currentDecoObject != null)
		{
			Destroy(currentDecoObject.gameObject);
			currentDecoObject = null;
		}

		// The new object comes from DecoManager and is placed under the anchor. If the result is
		// null, the container stays empty and the texture loop is skipped.
		currentDecoObject = DecoManager.GetDecoObject(decoType, _var, _level, decoAnchor, _fromSavegame);

		if (currentDecoObject != null)
		{
			Lexicon.UnlockID(currentDecoObject.lexiconID, _fromSavegame);
			for (int i = 0; i < textureTargets.Length; i++)
			{
				Texture2D mainTex = currentDecoObject.GetDecoTexture(textureTargets[i].target);
				if (textureTargets[i].material != null)
				{
					// Each target's previous material is released before a new one is fetched,
					// which keeps one pool reference per target and container.
					DecoMaterialManager.Release(textureTargets[i].material);
				}
				// Targets with the same style and texture share one pooled material.
				textureTargets[i].material = DecoMaterialManager.GetMaterial(textureTargets[i].style, mainTex);
				SetSpecialObjectMaterial(textureTargets[i].target, textureTargets[i].material);
			}
		}

	}


	public SpecialObject GetSpecialObject(SpecialObjectType _type)
	{
		// Returns the first child special object whose type matches; otherwise it logs a warning
		// and returns null.
		SpecialObject[] list = GetComponentsInChildren<SpecialObject>();
		if (list != null || list.Length > 0)
		{
			for (int i = 0; i < list.Length; i++)
			{
				if (list[i].type == _type)
				{
					return list[i];
				}

			}
		}

		Debug.LogWarning("DecoContainer.GetSpecialObject: object of type " + _type.ToString() + "not found in " + decoType.ToString());
		return null;
	}


	protected void SetSpecialObjectMaterial(SpecialObjectType _type, Material _mat)
	{
		SpecialObject obj = GetSpecialObject(_type);
		if (obj != null)
		{
			// The material is applied to the first renderer under the special object.
			Renderer rend = obj.GetComponentInChildren<Renderer>();
			if (rend != null)
			{
				rend.material = _mat;
			}
			else
			{
				Debug.LogError("DecoContainer.SetSpecialObjectMaterial - " + _type.ToString() + "has no renderer");
			}
		}

	}




	public virtual bool SetAnimal(AnimalData _animal, bool _newAnimal)
	{
		if (_animal != null)
		{
			_animal.transform.localScale = Vector3.one; //reset scale (e.g. if the animal was juvenile before)
		}

		if (animal != null)
		{
			// With an animal present, the record's items are refreshed from the decoration's
			// contents; savedata must already exist from SetSavedata.
			savedata.SetItems(currentDecoObject.GetContents());
		}

		return true;
	}


	public virtual void RemoveAnimal()
	{
		if (animal != null)
		{
			savedata.SetItems(currentDecoObject.GetContents());
		}
	}



	public void Highlight(bool _highlight, bool _selected)
	{
		if (highlightObject != null)
		{
			highlightObject.SetActive(_highlight && !_selected);
		}

		if (highlightSelectedObject != null)
		{
			highlightSelectedObject.SetActive(_highlight && _selected);
		}

		if (objCollider != null)
		{
			// The collider is on only while the container is highlighted and unlocked, so a locked
			// container can't be clicked.
			objCollider.SetActive(_highlight && !locked);
		}
	}


	public override bool OnClick(IClickable _clickable)
	{
		DecoMode.Select(this, UIStateStyle.standard);
		Game.PlayClickSound();
		return true;
	}

	public override CameraTarget GetCamTarget()
	{
		return decoCamTarget;
	}







	/// <summary>
	/// Returns true if an unlock started and false if the container was already unlocked. With a
	/// camera target, the container stays locked until OnTeleport reports that the teleport to it
	/// is done.
	/// </summary>
	public bool Unlock()
	{
		if (locked)
		{
			if (__decoCamTarget != null)
			{
				unlocked = true;
				Facility.TeleportTo(this, (AnimalData)null, null);
			}
			else
			{
				//teleporter not initialized, use instant unlock
				UnlockNow();
			}
			return true;
		}

		return false;
	}


	public virtual void OnTeleport(bool _isTarget, bool _done)
	{
		// As the target, the teleport first moves the UI and camera to the fixed deco view, and
		// then unlocks once it is done. As the source, it frees the camera at the start and
		// ignores the finish.
		if (_isTarget)
		{
			if (_done)
			{
				UnlockNow();
			}
			else
			{
				UISystem.SetState(UIStateID.ingame, UIStateStyle.instant);
				CamControl.SetMode(CamMode.fixedstatic, new MovePosition(__decoCamTarget)); 
			}

		}
		else if (!_done)
		{
			UISystem.SetState(UIStateID.ingame, UIStateStyle.instant);
			CamControl.SetMode(CamMode.free, new MovePosition(camTargetLeave));
		}
	}




	protected void UnlockNow()
	{
		locked = false;
		// The object is activated before StartCoroutine below, because Unity only starts
		// coroutines on active objects.
		gameObject.SetActive(true);
		// Opens with the standard variation at level 1, flagged as not coming from a savegame.
		SetDecoVariation(DecoManager.GetStandardVar(decoType, true), 1, false, false);

		Game.PlaySound(SoundType.unlock);
		if (unlockAnimation != null)
		{
			unlockAnimation.Play();
		}

		StartCoroutine(Release());
	}

	public IEnumerator Release()
	{
		// Polls every 0.1 seconds until the unlock animation ends, or skips the wait when there is
		// none, then teleports away.
		while (unlockAnimation != null && unlockAnimation.isPlaying)
		{
			yield return new WaitForSeconds(0.1f);
		}

		Facility.TeleportTo(this, null, null, null);
	}
}
