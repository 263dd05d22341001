/*
 * Base minigame in which dropping a permitted item on the animal finishes the game. Init limits
 * the inventory to __itemType, enables colliders on __itemTargets and docks the camera. OnItemDrop
 * validates the drop and calls the virtual OnItem, which by default pays XP, shows the effect,
 * marks the game done and calls OnFinish. Once startItemSound is set, Update plays soundOnDrop
 * after soundDelay. Subclasses override OnItem but set usedItem before OnFinish consumes one of
 * it.
 */
using UnityEngine;

public class MinigameSimpleItemDrop : IMinigame
{
	[SerializeField]
	protected ItemType __itemType;
	[SerializeField]
	protected AudioClip soundOnDrop;
	[SerializeField]

	protected float soundDelay;
	[SerializeField]
	protected GameObject stdFxObj;
	[SerializeField]

	protected float stdFxDistance = 0.5f;
	[SerializeField]
	protected AnimalObjectPosition[] __itemTargets;
	/// <summary>
	/// Variation of the dropped item; OnFinish consumes one of it.
	/// </summary>
	protected ItemVariation usedItem;

	protected bool startItemSound;

	protected void Awake()
	{
		usedItem = ItemVariation.none;

		if (stdFxObj != null)
		{
			stdFxObj.SetActive(false);
		}

		base.Awake();
	}

	protected void OnDestroy()
	{
		// Clears the animal's item trigger when the minigame is destroyed.
		Room.selected.animal.SetTrigger(MoverTigger.item, false);

		base.OnDestroy();
	}

	protected void Update()
	{
		if (startItemSound && soundOnDrop != null)
		{
			// soundDelay itself is counted down, so the delay is used up by the first drop of this
			// instance.
			soundDelay -= Time.deltaTime;

			if (soundDelay <= 0f)
			{
				MinigameManager.PlaySound(soundOnDrop);
				startItemSound = false;
			}
		}
		base.Update();
	}

	public override void Init(TherapyID _therapy, bool _teleported)
	{
		// ItemType.none passes null instead of a one-type list; without a selected animal, type
		// and class none are used.
		if (__itemType == ItemType.none)
		{
			Inventory.SetItems(null, Room.selected.animal.type, Room.selected.animal.family);
		}
		else if (Room.selected && Room.selected.animal != null)
		{
			Inventory.SetItems(new ItemType[] { __itemType }, Room.selected.animal.type, Room.selected.animal.family);
		}
		else
		{
			Inventory.SetItems(new ItemType[] { __itemType }, AnimalType.none, AnimalClass.none);
		}

		if (Room.selected && Room.selected.animal != null)
		{
			Room.selected.animal.animalObjects.EnableColliders(__itemTargets, true);
		}
		CamControl.SetMode(CamMode.dock, new MovePosition(Room.selected.GetCamTarget()), 0f);

		base.Init(_therapy, _teleported);
	}

	public override void	OnItemDrag(Item _item, Vector3 _mousePos)
	{
	}

	public override void	OnItemMove(Item _item, Vector3 _mousePos)
	{
	}

	public override void	OnItemDrop(Item _item, Vector3 _mousePos, DropTargetType _uiTarget)
	{
		// Drops back onto the inventory are ignored.
		if (_uiTarget != DropTargetType.inventory)
		{
			// Targets count as configured unless the list is empty or starts with undef. In that
			// case the drop must hit an object with an AnimalObject component on the animal layer;
			// otherwise OnFailed plays the bad sound.
			if (__itemTargets != null && __itemTargets.Length > 0 && __itemTargets[0] != AnimalObjectPosition.undef)
			{
				GameObject gobj = SceneInput.Raycast(_mousePos, Game.layerMaskAnimal);
				if (gobj == null)
				{
					OnFailed();
					return;
				}

				AnimalObject	animalObj = gobj.GetComponent<AnimalObject>();
				if (animalObj == null)
				{
					OnFailed();
					return;
				}
			}

			OnItem(_item, _mousePos);
		}
	}

	protected virtual void OnFailed()
	{
		Game.PlaySound(SoundType.bad);
	}

	protected virtual void OnItem(Item _item, Vector3 _mousePos)
	{
		Room.selected.OnItem(_item, _mousePos);

		// Pays rewardXP and the item's bonus together at the drop point.
		UIRewards.Add(FlyingObjectType.xp, rewardXP + _item.xpBonus, _mousePos);
		if (stdFxObj != null)
		{
			stdFxObj.SetActive(true);
			Ray ray = Camera.main.ScreenPointToRay(_mousePos);
			// The effect is placed stdFxDistance units along the camera ray through the drop
			// point.
			stdFxObj.transform.position = ray.GetPoint(stdFxDistance);
		}
		Inventory.Cleanup();
		
		usedItem = _item.variation;
		phase = MinigamePhase.done;

		OnFinish();
		startItemSound = true;
	}

	protected virtual void OnFinish()
	{
		Debug.Log("Minigame done!");

		// Consumes exactly one of usedItem, so callers set it before calling.
		Inventory.ConsumeItem(usedItem, 1);
		Room.selected.animal.LeaveMinigameState(false);
	}

}
