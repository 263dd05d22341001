/*
 * Furniture that adapts to the animal in its room. It holds several compatibility sets, activates
 * the best one for the animal, and collects that set's RoomEquipment components into a table
 * indexed by equipment type. SetAnimal drives this. InitEquipments fills the table, links each
 * equipment to this furniture and restores saved items and charges. Items offered to the furniture
 * go to the equipments in type order until one accepts, and GetContents gathers their save data.
 * Animal targets of the active set are looked up by type or picked at random among the sleep,
 * food, drink and idle ones.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;


/// <summary>
/// A compatibility set extended with the animal targets and the stroke camera target that apply
/// while it is active.
/// </summary>
[Serializable]
public class AnimalCompabilitySet : CompabilityObjects
{
    [SerializeField]
    protected AnimalTarget[]                __animalTargets;
    [SerializeField]
    protected CameraTarget                  __camStroke;

    public AnimalTarget[]                   animalTargets   { get { return __animalTargets; } }
    public CameraTarget                     camStroke       { get { return __camStroke; } }
}


public class Furniture : DecoObject
{
    [SerializeField]
    protected bool                          __standard;
    [SerializeField]
    protected AnimalCompabilitySet[]        __compabilitySets;

    /// <summary>
    /// Index returned by CompabilityObjects.ActivateBest. The accessors below use it on the set
    /// array without a range check.
    /// </summary>
    protected int                           currentSet;
    /// <summary>
    /// One slot per RoomEquipmentType, null where the active set has no equipment of that type. It
    /// is replaced whenever SetAnimal finds a valid set.
    /// </summary>
    public ReadOnlyCollection<RoomEquipment>
                                            equipments;
    [SerializeField]
    protected float                         __durationFactorClean = 1.0f;
    [SerializeField]
    protected float                         __durationFactorMedication = 1.0f;

    public bool                             standard        { get { return __standard; } }
    public AnimalCompabilitySet[]           compabilitySets { get { return __compabilitySets; } }
    public float                            durationFactorClean
                                                            { get { return __durationFactorClean; } }
    public float                            durationFactorMedication
                                                            { get { return __durationFactorMedication; } }
    public CameraTarget                     camStroke       { get { return __compabilitySets[ currentSet].camStroke; } }
    public Room                             currentRoom     { get; protected set; }
    
    /// <summary>
    /// Activates the set chosen for no particular animal. With AnimalType.undef, the equipment
    /// state check in SetAnimal is skipped and no saved data is restored.
    /// </summary>
    public void                             Awake           ()
    {
        SetAnimal( AnimalType.undef, AnimalClass.none, false, null);
    }

    public void                             SetRoom         ( Room _room)
    {
        currentRoom = _room;
    }

    public void                             SetAnimal       ( AnimalType _type,
                                                              AnimalClass _family,
                                                              bool _newAnimal,
                                                              RoomEquipmentSaveData[] _savedata)
    {
        // If the returned index is out of range, the equipment table keeps its previous contents.
        currentSet = CompabilityObjects.ActivateBest( _type, _family, __compabilitySets);

        if ( __compabilitySets != null && currentSet >= 0 && currentSet < __compabilitySets.Length)
        {
            InitEquipments( __compabilitySets[ currentSet].FindComponentsInObjects<RoomEquipment>(), _type, _family, _savedata);
        }

        // An empty collection stands in when no set was ever initialised. The state check below
        // runs only for an existing animal of a known type, not for a new animal or for none.
        if ( equipments == null)
        {
            equipments = new ReadOnlyCollection<RoomEquipment>( new List<RoomEquipment>( 0));
        }
        else if ( !_newAnimal && _type != AnimalType.undef)
        {
            // check the state of all equipments when switching animals
            for ( int cc = 1; cc < ( int)RoomEquipmentType.COUNT; cc++)
            {
                // Slot 0 is never checked. In a box room, a missing equipment of any other type is
                // logged as a setup error of the active set.
                if ( equipments[ cc] != null)
                {
                    equipments[ cc].CheckState( false);
                }
                else if ( currentRoom.roomType == RoomType.box)
                {
                    Debug.LogError( "Furniture.SetAnimal - compability object missing RoomEquipment: " + __compabilitySets[ currentSet].editorID);
                }
            }
        }
    }

    /// <summary>
    /// Returns the target of the given type. undef returns the first target, and an unknown type
    /// logs an error and also falls back to the first. A missing or empty target list logs an error
    /// and returns null.
    /// </summary>
    public AnimalTarget                     GetAnimalTarget ( AnimalTargetType _type)
    {
        if ( __compabilitySets[ currentSet].animalTargets == null || __compabilitySets[ currentSet].animalTargets.Length < 1)
        {
            Debug.LogError( "Furniture.GetAnimalTarget - animalTargets empty: " + __compabilitySets[ currentSet].editorID);
            return null;
        }
        if ( _type == AnimalTargetType.undef)
        {
            return __compabilitySets[ currentSet].animalTargets[ 0];
        }
        for ( int cc = 0; cc < __compabilitySets[ currentSet].animalTargets.Length; cc++)
        {
            if ( __compabilitySets[ currentSet].animalTargets[ cc].type == _type)
            {
                return __compabilitySets[ currentSet].animalTargets[ cc];
            }
        }
        Debug.LogError( "Furniture.GetAnimalTarget - animalTarget not found for type : " + _type.ToString());
        return __compabilitySets[ currentSet].animalTargets[ 0];
    }

    /// <summary>
    /// Adds the active set's sleep, food, drink and idle targets whose GetDistance from _pos
    /// exceeds 0.2 to the caller's list. It then picks uniformly from the whole list, so targets
    /// the caller supplied compete equally. The caller's list is changed in place, and an empty
    /// list gives null.
    /// </summary>
    public AnimalTarget                     GetRandomAnimalTarget
                                                            ( Vector3 _pos,
                                                              List<AnimalTarget> _additionalTargets)
    {
        for ( int cc = 0; cc < __compabilitySets[ currentSet].animalTargets.Length; cc++)
        {
            switch ( __compabilitySets[ currentSet].animalTargets[ cc].type)
            {
            case AnimalTargetType.sleep:
            case AnimalTargetType.food:
            case AnimalTargetType.drink:
            case AnimalTargetType.idle:
                if ( __compabilitySets[ currentSet].animalTargets[ cc].GetDistance( _pos) > 0.2f)
                {
                    _additionalTargets.Add( __compabilitySets[ currentSet].animalTargets[ cc]);
                }
                break;

            default:
                break;
            }
        }
        return _additionalTargets.Count > 0 ? _additionalTargets[ UnityEngine.Random.Range( 0, _additionalTargets.Count)] : null;
    }

    /// <summary>
    /// One save record per present equipment, in type order. Returns an empty array when no
    /// equipment table exists.
    /// </summary>
    public override RoomEquipmentSaveData[] GetContents     ()
    {
        if ( equipments == null)
        {
            return new RoomEquipmentSaveData[ 0];
        }
        List<RoomEquipmentSaveData> savedata = new List<RoomEquipmentSaveData>();
        for ( int cc = 0; cc < equipments.Count; cc++)
        {
            if ( equipments[ cc] != null)
            {
                savedata.Add( equipments[ cc].GetSaveData());
            }
        }
        return savedata.ToArray();
    }

    /// <summary>
    /// Offers the item to each equipment in type order and stops at the first that accepts it.
    /// </summary>
    public bool                             OnItem          ( Item _item,
                                                              AnimalType _type,
                                                              AnimalClass _family,
                                                              bool _dropped)
    {
        for ( int cc = 0; cc < equipments.Count; cc++)
        {
            if ( equipments != null && equipments[ cc] != null && equipments[ cc].OnItem( _item, _type, _family, _dropped))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A null item is refused. Otherwise the item goes to the first equipment whose SetItem accepts
    /// it at the given charge.
    /// </summary>
    public bool                             SetItem         ( Item _item,
                                                              AnimalType _type,
                                                              AnimalClass _family,
                                                              float _charge)
    {
        if ( _item == null) { return false; }
        for ( int cc = 0; cc < equipments.Count; cc++)
        {
            if ( equipments != null && equipments[ cc] != null && equipments[ cc].SetItem( _item, _charge, false))
            {
                return true;
            }
        }
        return false;
    }

    public void                             InitEquipments  ( List<RoomEquipment> _unsorted,
                                                              AnimalType _type,
                                                              AnimalClass _family,
                                                              RoomEquipmentSaveData[] _savedata)
    {
        if ( _unsorted == null)
        {
            Debug.LogError( "Furniture.InitEquipments - _unsorted == null");
        }
        // There is one slot per equipment type, so every type value must be below COUNT. A
        // duplicate type keeps the first one.
        RoomEquipment[] arr = new RoomEquipment[ ( int)RoomEquipmentType.COUNT];
        for ( int cc = 0; cc < _unsorted.Count; cc++)
        {
            if ( arr[ ( int)_unsorted[ cc].type] == null)
            {
                arr[ ( int)_unsorted[ cc].type] = _unsorted[ cc];
            }
            else
            {
                Debug.LogError( "Furniture.InitEquipments - RoomEquipment already set: " + _unsorted[ cc].type.ToString());
            }
        }
        // Each equipment gets its furniture reference before any saved state is applied.
        equipments = new ReadOnlyCollection<RoomEquipment>( arr);
        for ( int cc = 0; cc < equipments.Count; cc++)
        {
            if ( equipments[ cc] != null)
            {
                equipments[ cc].SetFurniture( this);
            }
        }

        // Without save data, nothing is restored.
        if ( _savedata == null) { return; }
        for ( int cc = 0; cc < _savedata.Length; cc++)
        {
            // Saved entries whose type has no equipment here are ignored. An entry with an item
            // and a positive charge reloads that item from Inventory. Anything else clears the
            // slot, so an item saved with charge 0 ends up empty.
            if ( equipments[ ( int)_savedata[ cc].type] != null)
            {
                if ( _savedata[ cc].item != ItemVariation.none && _savedata[ cc].charge > 0.0f)
                {
                    equipments[ ( int)_savedata[ cc].type].SetItem( Inventory.GetItem( _savedata[ cc].item), _savedata[ cc].charge, false);
                }
                else
                {
                    equipments[ ( int)_savedata[ cc].type].Clear( false);
                }
            }
        }
    }
}
