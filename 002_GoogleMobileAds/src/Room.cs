/*
 * Links one decorated room of the facility to its furniture, its current animal, its status
 * indicator and the camera targets used when the player is inside. The room type comes from the
 * deco type in Awake. Saved data, furniture changes and animal assignment all pass through
 * UpdateFurniture and SetAnimal, so the furniture always knows the room and its animal. Entering
 * and leaving are driven by teleport callbacks, which keep one static selected room and switch the
 * curtain, collider, UI state and camera mode. A few serializable save classes for room equipment
 * follow the class.
 */
using System.Collections.Generic;
using UnityEngine;

//-------------------------------------------------------------------------------------//
//  CLASS Room : DecoContainer
//-------------------------------------------------------------------------------------//
public class Room : DecoContainer
{
    //---------------------------------------------------------------------------------//
    //  MEMBER VALUES
    //---------------------------------------------------------------------------------//

    [SerializeField]
    protected bool __decoratable = true;

    /// <summary>
    /// Families that may occupy the room; an entry of all admits every family, and an empty array
    /// admits none.
    /// </summary>
    [SerializeField]
    protected AnimalClass[] __animalFamilies;

    [SerializeField]
    protected MusicType musicType;

    /// <summary>
    /// Checked in order by GetCamTarget when an animal is present.
    /// </summary>
    [SerializeField]
    protected CompatibleCamTarget[] camTargets;

    // turn off when in room cam mode - so the dude can turn around :)
    [SerializeField]
    protected GameObject colliderObject;

    /// <summary>
    /// For example, a box room with id 3 is named box(3).
    /// </summary>
    public string roomName { get { return roomType.ToString() + "(" + id.ToString() + ")"; } }
    public bool decoratable { get { return __decoratable; } }
    /// <summary>
    /// Found among the children in Awake; it may be null, and every use checks for that.
    /// </summary>
    public Indicator indicator { get; protected set; }
    /// <summary>
    /// The room the player is in, shared by all rooms. OnEnter sets it and OnLeave clears it.
    /// </summary>
    public static Room selected { get; protected set; }
    /// <summary>
    /// A direct cast, so the current deco object must be a Furniture or null; UpdateFurniture logs
    /// an error when it is something else.
    /// </summary>
    public Furniture currentFurniture { get { return (Furniture)currentDecoObject; } }
    public RoomType roomType { get; protected set; }

    //---------------------------------------------------------------------------------//
    //  Awake
    //---------------------------------------------------------------------------------//
    protected void Awake()
    {

        // roomType is taken from the furniture deco type; an unknown deco type is logged and
        // becomes undef.
        indicator = GetComponentInChildren<Indicator>();

        if (decoType == DecoType.furnitureBox)
        {
            roomType = RoomType.box;
        }
        else if (decoType == DecoType.furnitureEntrance)
        {
            roomType = RoomType.reception;
        }
        else if (decoType == DecoType.furnitureExaminationroom)
        {
            roomType = RoomType.examination;
        }
        else if (decoType == DecoType.furnitureUltrasonicroom)
        {
            roomType = RoomType.ultrasonic;
        }
        else if (decoType == DecoType.furnitureXrayroom)
        {
            roomType = RoomType.xray;
        }
        else if (decoType == DecoType.furnitureCardioroom)
        {
            roomType = RoomType.cardio;
        }
        else if (decoType == DecoType.furnitureNursestation)
        {
            roomType = RoomType.nursestation;
        }
        else if (decoType == DecoType.furnitureStorageroom)
        {
            roomType = RoomType.storage;
        }
        else if (decoType == DecoType.furnitureLaboratory)
        {
            roomType = RoomType.laboratory;
        }
        else
        {
            Debug.LogError("Room.Awake: noRoomType found for DecoType " + decoType.ToString());
            roomType = RoomType.undef;
        }

        // Runs after roomType is known; UpdateFurniture then binds the furniture that base setup
        // put in place.
        base.Awake();
        UpdateFurniture();
    }

    //---------------------------------------------------------------------------------//
    //  Start
    //---------------------------------------------------------------------------------//
    void Start()
    {

    }

    //---------------------------------------------------------------------------------//
    //  UpdateIndicators
    //---------------------------------------------------------------------------------//
    public void UpdateIndicators()
    {
        // Nothing is shown without furniture or an indicator.
        if (currentFurniture == null)
        {
            return;
        }

        if (indicator == null)
        {
            return;
        }

        if (animal != null)
        {
            // Each need indicator lights when its equipment is empty. Only box rooms can report
            // filled equipment, so in other rooms with an animal all three need indicators are on.
            indicator.SetValue(IndicatorType.hunger, !IsEquipmentFilled(RoomEquipmentType.food));
            indicator.SetValue(IndicatorType.thirst, !IsEquipmentFilled(RoomEquipmentType.water));
            indicator.SetValue(IndicatorType.dirty, !IsEquipmentFilled(RoomEquipmentType.clean));
            indicator.SetValue(IndicatorType.privateHelper, Helpers.helperAnimalID == animal.id, true);
        }
        else
        {
            // An empty room clears every indicator, therapy included.
            indicator.SetValue(IndicatorType.hunger, false);
            indicator.SetValue(IndicatorType.thirst, false);
            indicator.SetValue(IndicatorType.dirty, false);
            indicator.SetValue(IndicatorType.therapy, false);
            indicator.SetValue(IndicatorType.privateHelper, false, true);
        }
    }

    //---------------------------------------------------------------------------------//
    //  SetSavedata
    //---------------------------------------------------------------------------------//
    public override void SetSavedata(int _houseID, DecoContainerSavedata _data)
    {
        // The base restores the deco state first, so the furniture exists before the animal and
        // items are put back.
        base.SetSavedata(_houseID, _data);

        UpdateFurniture();

        if (_data == null)
        {
            return;
        }

        if (_data.animal != null)
        {
            // The animal is rebuilt from its saved data and placed as an existing animal, not a
            // new one. It is placed before the items so that they can be set up for its type and
            // family.
            SetAnimal(AnimalFactory.GenerateAnimal(_data.animal.type, _data.animal.variationID, _data.animal), false);
        }

        if (currentFurniture != null && _data != null && _data.items != null)
        {
            for (int i = 0; i < _data.items.Length; i++)
            {
                // Each saved item goes back into the furniture with its stored charge; without an
                // animal, undef type and family are passed.
                Item item = Inventory.GetItem(_data.items[i].item);
                if (animal != null)
                {
                    currentFurniture.SetItem(item, animal.type, animal.family, _data.items[i].charge);
                }
                else
                {
                    currentFurniture.SetItem(item, AnimalType.undef, AnimalClass.undef, _data.items[i].charge);
                }
            }
        }
    }

    //---------------------------------------------------------------------------------//
    //  OnClick
    //---------------------------------------------------------------------------------//
    public override bool OnClick(IClickable _clickable)
    {
        // Clicks are ignored while a room is already open or deco mode is active; otherwise the
        // click starts a teleport into this room and is reported as handled.
        if (selected != null || DecoMode.active)
        {
            return false;
        }
        else
        {
            Facility.TeleportTo(this);
        }
        return true;
    }

    //---------------------------------------------------------------------------------//
    //  GetCamTarget
    //---------------------------------------------------------------------------------//
    public override CameraTarget GetCamTarget()
    {
        // An empty room uses the deco camera target, which may be null and is then logged.
        if (animal == null)
        {
            if (decoCamTarget == null)
            {
                Debug.LogError("Room.GetCamTarget(): (animal == null) and no decoCamTarget" + this.name);
            }
            return decoCamTarget;
        }

        // The first entry whose family is all or equals the animal's family wins, so specific
        // families must come before an all entry; with [all, cat] a cat always gets the all
        // target.
        for (int j = 0; j < camTargets.Length; j++)
        {
            if (camTargets[j].family != AnimalClass.all && camTargets[j].family != animal.family)
            {
                continue;
            }

            return camTargets[j].target;
        }

        Debug.LogError("Room.GetCamTarget() - no compatible cam target found for room " + this.name);
        return null;
    }

    //---------------------------------------------------------------------------------//
    //  GetStrokeCamTarget
    //---------------------------------------------------------------------------------//
    public CameraTarget GetStrokeCamTarget()
    {
        // Without furniture the normal room camera target is used instead.
        if (currentFurniture == null)
        {
            Debug.LogError("Room.GetStrokeCamTarget(): no furniture set " + this.name);
            return GetCamTarget();
        }

        return currentFurniture.camStroke;
    }

    //---------------------------------------------------------------------------------//
    //  OnTeleport
    //---------------------------------------------------------------------------------//
    public override void OnTeleport(bool _isTarget, bool _done)
    {
        // Called on both the room being left and the room being entered, once when the teleport
        // starts (_done false) and once when it ends.
        if (_isTarget)
        {
            if (_done)
            {
                // Arriving at the reception hides the new-animal event button.
                if (roomType == RoomType.reception)
                {
                    IngameUI.HideEventButton(EventButtonType.newAnimal);
                }
            }
            else
            {
                OpenCurtain(true);
                OnEnter(true);
                // A level 0 room, or an empty room while no minigame runs, opens in deco mode; an
                // occupied room outside a minigame opens the room UI. In both cases the camera
                // moves to GetCamTarget. During a minigame the UI and camera are left as they are.
                if (level == 0 || (animal == null && !MinigameManager.IsMinigameActive(true)))
                {
                    DecoMode.Select(selected, UIStateStyle.instant);
                    CamControl.SetMode(CamMode.room, new MovePosition(GetCamTarget()));
                }
                else if (!MinigameManager.IsMinigameActive(true))
                {
                    UISystem.SetState(UIStateID.room);
                    CamControl.SetMode(CamMode.room, new MovePosition(GetCamTarget()));
                }
            }
        }
        else
        {
            if (_done)
            {
            }
            else
            {
                OnLeave();

                // The facility view comes back only when the teleport has no target room, so
                // moving straight between rooms keeps the room view.
                if (Facility.teleportTarget == null)
                {
                    UISystem.SetState(UIStateID.ingame, UIStateStyle.instant);
                    CamControl.SetMode(CamMode.facility, new MovePosition(camTargetLeave));
                }
            }
        }
    }

    //---------------------------------------------------------------------------------//
    //  OnEnter
    //---------------------------------------------------------------------------------//
    public override void OnEnter(bool _instant)
    {
        // Only one room can be selected: the previous one is left before this one takes over.
        if (selected != null && selected != this)
        {
            selected.OnLeave();
        }
        selected = this;
        // The collider is turned off while inside.
        colliderObject.SetActive(false);

        if (indicator != null)
        {
            indicator.Clear();
        }

        // The deco button is hidden when DecoManager reports no options for this room.
        IngameUI.HideDecoButton(!DecoManager.OptionsAvailable(this));


        if (animal != null)
        {
            // Tells the animal the player is now present.
            animal.OnPayerPresensChanged(true);
        }
    }

    //---------------------------------------------------------------------------------//
    //  OnLeave
    //---------------------------------------------------------------------------------//
    public virtual void OnLeave()
    {
        // Closes the curtain and turns the collider back on.
        OpenCurtain(false);

        if (selected == this)
        {
            // note that if this room is still selected after OnLeave, it must be a decorated room in decomode
            selected = null;
        }
        colliderObject.SetActive(true);


        if (animal != null)
        {
            // Tells the animal the player left; the indicator then shows the type of its next
            // therapy.
            animal.OnPayerPresensChanged(false);
            if (indicator != null)
            {
                indicator.SetTherapy(Diseases.GetType(animal.nextTherapy));
            }
        }
    }

    //---------------------------------------------------------------------------------//
    //  OnBack
    //---------------------------------------------------------------------------------//
    public void OnBack()
    {
        // In a box or reception, or when Report.lastAnimal matches no animal, Back teleports with
        // no arguments. Otherwise it teleports to the room of that animal, and OnReportTeleport
        // handles a teleport that does not reach its target.
        AnimalData animalReport = Facility.GetAnimal(Report.lastAnimal);
        if (roomType == RoomType.box || roomType == RoomType.reception || animalReport == null)
        {
            Facility.TeleportTo();
            return;
        }

        if (animalReport != null)
        {
            Facility.TeleportTo(animalReport.currentRoom, null, delegate (bool _done) { Room.OnReportTeleport(_done); });
        }
        else
        {
            if (animal.box != null)
            {
                Facility.TeleportTo(Room.selected.animal.box, Room.selected.animal);
            }
            else
            {
                if (Diseases.GetType(animal.nextTherapy) == TherapyType.examination || !Diseases.diseases[(int)animal.disease].inpatient)
                {
                    Room reception = Facility.FindFirstRoomOfType(RoomType.reception, animal.family, RoomSearchParameter.onlyEmpty);
                    if (reception != null)
                    {
                        Facility.TeleportTo(reception, animal);
                        return;
                    }
                    else
                    {
                        Debug.LogError("Minigame.OnClose: no free reception for family " + animal.family.ToString());
                    }
                }

                Room box = Facility.FindFirstRoomOfType(RoomType.box, animal.family, RoomSearchParameter.onlyEmpty);
                if (box != null)
                {
                    Facility.TeleportTo(box, animal);
                }
                else
                {
                    Debug.LogError("Minigame.OnClose: no free box for family " + animal.family.ToString());
                }
            }
        }
    }

    //---------------------------------------------------------------------------------//
    //  IsEquipmentFilled
    //---------------------------------------------------------------------------------//
    public bool IsEquipmentFilled(RoomEquipmentType _type)
    {
        // Only box rooms have equipment; every other room type reports false. A true result means
        // the equipment's content is anything other than ItemVariation.none.
        if (roomType != RoomType.box)
        {
            return false;
        }

        if (currentFurniture.equipments[(int)_type] == null)
        {
            Debug.LogError("AnimalBox.IsEquipmentFilled: furniture " + decoType.ToString() + " in room " + id + " could't find " + _type.ToString());
            return false;
        }

        return !(currentFurniture.equipments[(int)_type].contentItem == ItemVariation.none);
    }

    //---------------------------------------------------------------------------------//
    //  OnItem
    //---------------------------------------------------------------------------------//
    public virtual bool OnItem(Item _item, Vector3 _pos2D)
    {
        // The animal gets the item first; only when it does not use it is the item offered to the
        // furniture.
        bool result = false;
        if (animal != null)
        {
            result = animal.OnItem(_item, _pos2D);
        }

        if (!result)
        {
            if (animal != null)
            {
                result = currentFurniture.OnItem(_item, animal.type, animal.family, true);
            }
            else
            {
                result = currentFurniture.OnItem(_item, AnimalType.undef, AnimalClass.undef, true);
            }
        }

        return result;
    }

    //---------------------------------------------------------------------------------//
    //	SetAnimal
    //---------------------------------------------------------------------------------//
    public override bool SetAnimal(AnimalData _animal, bool _newAnimal)
    {
        // The checks below apply only when the occupant changes: an occupied room refuses a second
        // animal, a disallowed family is refused, and an animal coming from another room is first
        // removed there. A refusal returns false.
        base.SetAnimal(_animal, _newAnimal);

        if (animal != _animal)
        {
            if (animal != null && _animal != null)
            {
                Debug.LogWarning("Room.SetAnimal: room not empty " + roomType.ToString());
                return false;
            }

            if (_animal != null && !IsAllowed(_animal.family))
            {
                Debug.LogWarning("Room.SetAnimal: animal family not allowed " + _animal.family.ToString());
                return false;
            }

            if (_animal != null && _animal.currentRoom != null && _animal.currentRoom != this)
            {
                _animal.currentRoom.SetAnimal(null, _newAnimal);
            }
        }

        // The previous occupant is kept to tell a new arrival apart from the same animal being set
        // again.
        AnimalData oldAnimal = animal;
        animal = _animal;

        // REMOVE AND RETURN
        if (_animal == null)
        {
            // Removing the animal clears the indicator and ends here.
            if (indicator != null)
            {
                indicator.Clear();
            }
            return true;
        }

        // ADD
        if (currentFurniture != null)
        {
            // The furniture gets the animal's type and family, plus the saved items. A fresh
            // animal is then placed at the cage target, any other at the standard target.
            currentFurniture.SetAnimal(_animal.type, _animal.family, _newAnimal, savedata.items);
            if (roomType == RoomType.reception && oldAnimal != animal)
            {
                animal.SetRoom(this, currentFurniture.GetAnimalTarget(animal.fresh ? AnimalTargetType.cage : AnimalTargetType.std));
            }
            else
            {
                animal.SetRoom(this, currentFurniture.GetAnimalTarget(animal.fresh ? AnimalTargetType.cage : AnimalTargetType.std));
            }
        }
        else
        {
            Debug.LogWarning("Room.SetAnimal() - room of type " + roomType.ToString() + " has no funiture!");
            animal.SetRoom(this, currentFurniture.GetAnimalTarget(AnimalTargetType.std));
        }


        return true;
    }

    //---------------------------------------------------------------------------------//
    //	SetAnimalToTarget
    //---------------------------------------------------------------------------------//
    public void SetAnimalToTarget(AnimalTargetType _target)
    {
        // Does nothing for an empty room.
        if (animal != null)
        {
            animal.SetToTarget(currentFurniture.GetAnimalTarget(_target));
        }
    }

    //---------------------------------------------------------------------------------//
    //	RemoveAnimal
    //---------------------------------------------------------------------------------//
    public override void RemoveAnimal()
    {
        base.RemoveAnimal();
    }

    //---------------------------------------------------------------------------------//
    //	IsAllowed
    //---------------------------------------------------------------------------------//
    public bool IsAllowed(AnimalClass _family)
    {
        // True as soon as one entry is all or matches the family.
        for (int i = 0; i < __animalFamilies.Length; i++)
        {
            if (__animalFamilies[i] == AnimalClass.all || __animalFamilies[i] == _family)
            {
                return true;
            }
        }
        return false;
    }

    //---------------------------------------------------------------------------------//
    //  SetDecoVariation
    //---------------------------------------------------------------------------------//
    public override void SetDecoVariation(int _var, int _level, bool _fromSavegame, bool _purchased)
    {
        // When the player swaps furniture, the current contents are copied into the save data
        // first so the new furniture can take them over. This is skipped while loading, so stored
        // items are not overwritten.
        if (currentFurniture != null && !_fromSavegame)
        {
            savedata.SetItems(currentFurniture.GetContents());
        }

        base.SetDecoVariation(_var, _level, _fromSavegame, _purchased);
        UpdateFurniture();
    }

    //---------------------------------------------------------------------------------//
    //  GetRandomTarget
    //---------------------------------------------------------------------------------//
    public virtual AnimalTarget GetRandomTarget(Vector3 _pos)
    {
        // Both target lookups return null when no furniture is set.
        if (currentFurniture == null)
        {
            return null;
        }

        List<AnimalTarget> targetList = new List<AnimalTarget>();
        return currentFurniture.GetRandomAnimalTarget(_pos, targetList);
    }

    //---------------------------------------------------------------------------------//
    //  GetTarget
    //---------------------------------------------------------------------------------//
    public virtual AnimalTarget GetTarget(AnimalTargetType _type)
    {
        if (currentFurniture == null)
        {
            return null;
        }

        return currentFurniture.GetAnimalTarget(_type);
    }

    //---------------------------------------------------------------------------------//
    //  OnAnimalStatusUpdated
    //---------------------------------------------------------------------------------//
    public void OnAnimalStatusUpdated()
    {
    }

    //---------------------------------------------------------------------------------//
    //  GetSpecialObjectComponent
    //---------------------------------------------------------------------------------//
    public T GetSpecialObjectComponent<T>(SpecialObjectType _type, bool _optional = false)
    {
        // Searches active children only and returns the component of the first SpecialObject of
        // the given type. It logs an error when that object lacks the component, and otherwise
        // returns default(T), with a warning unless _optional is set.
        SpecialObject[] specialObjects = GetComponentsInChildren<SpecialObject>();
        if (specialObjects != null || specialObjects.Length > 0)
        {
            for (int i = 0; i < specialObjects.Length; i++)
            {
                if (specialObjects[i].type == _type)
                {
                    T com = specialObjects[i].GetComponent<T>(); ;
                    if (com == null)
                    {
                        Debug.LogError("Room.GetSpecialObject: object of type " + _type.ToString() + "in " + roomName + " has no component of type " + typeof(T).Name);
                    }
                    return com;
                }
            }
        }

        if (!_optional)
        {
            Debug.LogWarning("Room.GetSpecialObject: object of type " + _type.ToString() + "not found in " + roomName);
        }

        return default(T);
    }

    //---------------------------------------------------------------------------------//
    //  OpenCurtain
    //---------------------------------------------------------------------------------//
    public void OpenCurtain(bool _open)
    {
        // The curtain is optional, so rooms without one do nothing here.
        Animator anim = GetSpecialObjectComponent<Animator>(SpecialObjectType.curtain, true);
        if (anim != null)
        {
            anim.SetBool("open", _open);
        }
    }

    //---------------------------------------------------------------------------------//
    //  HideObjects
    //---------------------------------------------------------------------------------//
    public void HideObjects(HidableObjectType _type, bool _hide)
    {
        // Inactive children are included, so objects hidden earlier can be shown again.
        HidableObject[] objects = GetComponentsInChildren<HidableObject>(true);
        for (int i = 0; i < objects.Length; i++)
        {
            if (objects[i].type != _type)
            {
                continue;
            }

            objects[i].Hide(_hide);
        }
    }


    //---------------------------------------------------------------------------------//
    //  UpdateFurniture
    //---------------------------------------------------------------------------------//
    protected void UpdateFurniture()
    {
        // Binds the furniture to this room and sets up any present animal as an existing one, with
        // the saved items.
        if (currentFurniture != null)
        {
            currentFurniture.SetRoom(this);
            if (animal != null)
            {
                currentFurniture.SetAnimal(animal.type, animal.family, false, savedata.items);
            }
        }
        else if (currentDecoObject != null)
        {
            Debug.LogError("Room.Awake: deco " + currentDecoObject.name + " in room " + this.gameObject.name + " is no furniture!");
        }
    }

    //---------------------------------------------------------------------------------//
    //  OnReportTeleport
    //---------------------------------------------------------------------------------//
    public static void OnReportTeleport(bool _targetReached)
    {
        // When the teleport does not reach its target, the room UI is restored at once and the
        // report's animal is reset.
        if (!_targetReached)
        {
            UISystem.SetState(UIStateID.room, UIStateStyle.instant);
            Report.ResetAnimal();
        }
    }

    //---------------------------------------------------------------------------------//
    //  Activate
    //---------------------------------------------------------------------------------//
    public void Activate(bool _activate)
    {
        // The selected room stays active even when asked to deactivate.
        gameObject.SetActive(_activate || (selected == this));
    }

}

//-------------------------------------------------------------------------------------//
//  CLASS RoomEquipmentSaveData
//-------------------------------------------------------------------------------------//
[System.Serializable]
public class RoomEquipmentSaveData
{
    /// <summary>
    /// Saved state of one piece of room equipment: its type, the item it holds and that item's
    /// charge.
    /// </summary>
    public RoomEquipmentType type;
    public ItemVariation item = ItemVariation.none;
    public float charge;

    /// <summary>
    /// Defaults to an undef, empty entry with zero charge.
    /// </summary>
    public RoomEquipmentSaveData()
    {
        type = RoomEquipmentType.undef;
        item = ItemVariation.none;
        charge = 0.0f;
    }

    /// <summary>
    /// Copies the three fields from an existing entry.
    /// </summary>
    public RoomEquipmentSaveData(RoomEquipmentSaveData _old)
    {
        type = _old.type;
        item = _old.item;
        charge = _old.charge;
    }

    public RoomEquipmentSaveData(RoomEquipmentType _type, ItemVariation _item, float _charge)
    {
        type = _type;
        item = _item;
        charge = _charge;
    }
}
