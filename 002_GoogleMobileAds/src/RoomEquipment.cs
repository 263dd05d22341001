/*
 * Holds one item variation with a charge on a piece of room equipment, shown through spawned
 * content and particle prefabs and the Animator bool "full". OnItem checks an item offered for the
 * current animal, and SetItem stores it. Consume drains the charge; when it runs out, CheckState
 * tries to refill from helpers and the Inventory before Clear empties the slot. Clean equipment
 * starts full with clean_std, and Clear postpones its work through the reset flag while the object
 * is inactive. SetFurniture must run first, because CheckState reads the room through furniture.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RoomEquipment : MonoBehaviour
{
	[SerializeField]
	protected RoomEquipmentType				__type;

	[SerializeField]
	protected Transform						contentParent = null;

	[SerializeField]
	protected GameObject					defaultContent = null;

	[SerializeField]
	protected bool							enabledInEmptyBox;

	[SerializeField]
	protected bool							emptyOnNewAnimal;

	[SerializeField]
	protected bool							emptyOnAnimalLeaves;

	[SerializeField]
	protected ItemType						__requiredItemType;



	protected GameObject					curContentObject = null;
	protected GameObject					curParticleObject = null;
	/// <summary>
	/// These are particle systems found under the object in Awake, inactive ones included; they are
	/// re-enabled whenever the stored item has no particle prefab.
	/// </summary>
	protected ParticleSystem[]				defaultParticles = null;
	/// <summary>
	/// These systems are played on a drop. After an item prefab is spawned, the list holds every
	/// child system minus the default ones and those of the replaced prefab.
	/// </summary>
	protected List<ParticleSystem>			curParticleSystems = new List<ParticleSystem>();
	protected Material						standardMat = null;
	protected RoomEquipmentSaveData			data = new RoomEquipmentSaveData();
	protected Furniture						furniture = null;
	/// <summary>
	/// Set when Clear is called while inactive. OnEnable always replays it as Clear(true), whatever
	/// the postponed call passed.
	/// </summary>
	protected bool							reset = false;



	public RoomEquipmentType	type				{ get { return __type; } }
	public ItemType				requiredItemType	{ get { return __requiredItemType; } }
	/// <summary>
	/// Once the charge reaches 0 or below this reports none, even if data.item still names a
	/// variation.
	/// </summary>
	public ItemVariation		contentItem			{ get { return data.charge > 0f ? data.item : ItemVariation.none; } }
	public float				charge				{ get { return data.charge; } }



	private void			Awake							()
	{
		data.type = type;

		if(__type == RoomEquipmentType.clean)
		{
			GetComponent<Animator>().SetBool("full", true);
			data.item = ItemVariation.clean_std;
			data.charge = 1f;
		}

		// enable all particles, if there are any
		defaultParticles = GetComponentsInChildren<ParticleSystem>(true);
		for(int i=0; i<defaultParticles.Length; ++i)
			defaultParticles[i].gameObject.SetActive(true);
	}

	private void			OnEnable						()
	{
		if(reset)
			Clear(true);
	}

	public void				SetFurniture					(Furniture _furniture)
	{
		furniture = _furniture;
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Rejects the item when its type does not match or when a variation other than none is already
	/// stored; a cleared slot holds none, so it still accepts items.
	/// </summary>
	public bool				OnItem							(Item _item, AnimalType _currentAnimalType, AnimalClass _currentAnimalClass, bool _dropped)
	{
		// The slot must be empty; SetItem with an equal variation would otherwise only refresh the
		// charge.
		if(_item.type != requiredItemType || data.item != ItemVariation.none)
			return false;

		// An empty box, with AnimalType none, accepts items only when enabledInEmptyBox is set;
		// otherwise the item must suit the current animal.
		if(_currentAnimalType == AnimalType.none)
		{
			if(!enabledInEmptyBox)
				return false;
		}
		else
		{
			if(!_item.IsForAnimal(_currentAnimalType, _currentAnimalClass))
				return false;
		}

		// Items placed this way always start at full charge 1.
		return SetItem(_item, 1f, _dropped);
	}

	/// <summary>
	/// Returns false for a wrong item type, and also for a null item or a charge at or below zero,
	/// which clear the slot first.
	/// </summary>
	public bool				SetItem							(Item _item, float _charge, bool _dropped = false)
	{
		// check if item is allowed here
		if(_item != null && __requiredItemType != _item.type)
			return false;

		// this is the empty item or finished item -> clear content
		if(_item == null || _charge <= 0f)
		{
			Clear(false);
			return false;
		}

		// Visuals are rebuilt only when the variation changes; the same variation just takes the
		// new charge and, on a drop, replays its particles.
		if(data.item != _item.variation)
		{
			// Captured before the old particle object is destroyed. Unity destroys objects at the
			// end of the frame, so its systems are still found below and must be removed and
			// disabled by hand.
			ParticleSystem[]	tmpSystems = (curParticleObject != null) ? curParticleObject.GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[0];
			
			if(curContentObject != null)
			{
				Destroy(curContentObject);
				curContentObject = null;
			}

			if(curParticleObject != null)
			{
				Destroy(curParticleObject);
				curParticleObject = null;
			}

			// create new item content
			if(contentParent != null)
			{
				if(_item.contentPrefab != null)
				{
					curContentObject = Game.InstantiatePrefab(_item.contentPrefab, contentParent, true);
					// defaultContent must be set whenever contentParent is, because both branches
					// switch it.
					defaultContent.SetActive(false);
				}
				else
				{
					defaultContent.SetActive(true);
				}
			}

			// create particles for that item
			if(_item.particlePrefab != null)
			{
				curParticleObject = Game.InstantiatePrefab(_item.particlePrefab, transform, true);

				// The list starts from every child system, including the defaults and the old
				// prefab's systems, and the two loops below filter those out.
				curParticleSystems = new List<ParticleSystem>();
				curParticleSystems.AddRange(GetComponentsInChildren<ParticleSystem>(true));

				// enable new particles
				for(int i=0; i<curParticleSystems.Count; ++i)
					curParticleSystems[i].gameObject.SetActive(true);

				// disable default particle system(s)
				for(int i=0; i<defaultParticles.Length; ++i)
				{
					defaultParticles[i].gameObject.SetActive(false);

					if(curParticleSystems.Contains(defaultParticles[i]))
						curParticleSystems.Remove(defaultParticles[i]);
				}

				// diable tmp particles if there are any
				for(int i=0; i<tmpSystems.Length; ++i)
				{
					tmpSystems[i].gameObject.SetActive(false);

					if(curParticleSystems.Contains(tmpSystems[i]))
						curParticleSystems.Remove(tmpSystems[i]);
				}
			}
			// enable default particle system(s)
			else
			{
				// With no particle prefab the list is emptied, so a drop plays the default systems
				// instead.
				curParticleSystems.Clear();
				for(int i=0; i<defaultParticles.Length; ++i)
					defaultParticles[i].gameObject.SetActive(true);
			}
		}

		if(_dropped && curParticleSystems != null && curParticleSystems.Count > 0)
		{
			for(int i=0; i<curParticleSystems.Count; ++i)
				curParticleSystems[i].Play();
		}
		else if(_dropped && defaultParticles != null)
		{
			for(int i=0; i<defaultParticles.Length; ++i)
				defaultParticles[i].Play();
		}

		// The new state is recorded only after the visuals are in place; "full" stays true until
		// Clear resets it.
		data.item = _item.variation;
		data.charge = _charge;
		GetComponent<Animator>().SetBool("full", true);
		return true;
	}

	public void				Clear							(bool _cleanUp)
	{
		if(gameObject.activeInHierarchy)
		{
			// Only clean equipment with _cleanUp refills, to clean_std at charge 1 with "full"
			// true. Every other case, such as Clear(true) on water, empties to none, charge 0 and
			// "full" false.
			data.charge = (_cleanUp && __type == RoomEquipmentType.clean) ? 1f : 0f;
			data.item = (_cleanUp && __type == RoomEquipmentType.clean) ? ItemVariation.clean_std : ItemVariation.none;
			GetComponent<Animator>().SetBool("full", _cleanUp && __type == RoomEquipmentType.clean);
			reset = false;
		}
		else
		{
			reset = true;
		}
	}

	/** Returns true if the equipment still holds an item or it was renewed */
	public bool				Consume							(float _value)
	{
		// An empty slot goes straight to the refill attempt, without touching the charge.
		if(data.item == ItemVariation.none)
			return CheckState(true);

		// For example, charge 0.3 and Consume(0.5) leave -0.2, so a refill is tried; if none is
		// found, the slot is cleared and false is returned.
		data.charge -= _value;

		if(data.charge <= 0f)
		{
			// check for item replesament
			if(CheckState(true))
				return true;

			// clear content
			Clear(false);
			return false;
		}

		return true;
	}

	public bool				CheckState						(bool _useItem)
	{
		// Without _useItem, the stored variation and charge are applied again through
		// Inventory.GetItem, rebuilding the visuals, and the result says whether charge remains.
		if(!_useItem)
		{
			SetItem(Inventory.GetItem(data.item), data.charge, false);
			return data.charge > 0f;
		}

		// Refilling needs an animal in the furniture's current room.
		if(furniture.currentRoom.animal == null)
			return false;

		Item	tmpItem = null;

		// check for helper action
		if(Helpers.helperAnimalID == furniture.currentRoom.animal.id || CheckHelper(true))
		{
			// The premium item for the animal's type and family is preferred, with the standard
			// item of the required type as the fallback.
			tmpItem = Inventory.GetItem(Inventory.GetPremium(__requiredItemType,  furniture.currentRoom.animal.type, furniture.currentRoom.animal.family));
			if(tmpItem == null)
				tmpItem = Inventory.GetItem(Inventory.GetStandard(__requiredItemType));
		}

		// _useItem is true here, so SetItem treats the refill as a drop and plays the particles;
		// the animal then receives the item as well.
		if(tmpItem != null)
			SetItem(tmpItem, 1f, _useItem);

		if(tmpItem != null)
			furniture.currentRoom.animal.OnItem(tmpItem, Vector2.zero, true);

		return tmpItem != null;
	}



	/// <summary>
	/// Maps the equipment type to the helper type of the same name, and any other type returns
	/// false. _use chooses GetHelperAction for the current animal, with -1 when the room is empty,
	/// or IsHelperActive.
	/// </summary>
	protected bool			CheckHelper						(bool _use)
	{
		int				currentAnimalID = (furniture.currentRoom.animal != null) ? furniture.currentRoom.animal.id : -1;

		switch(type)
		{
			case RoomEquipmentType.food:	return _use ? Helpers.GetHelperAction(HelperType.food, currentAnimalID) : Helpers.IsHelperActive(HelperType.food); 
			case RoomEquipmentType.water:	return _use ? Helpers.GetHelperAction(HelperType.water, currentAnimalID) : Helpers.IsHelperActive(HelperType.water);
			case RoomEquipmentType.clean:	return _use ? Helpers.GetHelperAction(HelperType.clean, currentAnimalID) : Helpers.IsHelperActive(HelperType.clean);
		}

		return false;
	}

	/// <summary>
	/// Returns a new RoomEquipmentSaveData built from data, not the field itself.
	/// </summary>
	public RoomEquipmentSaveData
							GetSaveData						()
	{
		return new RoomEquipmentSaveData(data);
	}
}
