/*
 * Manages the facility's houses from one instance, which Awake stores in a static field that all
 * the static helpers read. Start gathers every room of every house into one list and logs
 * duplicate house and deco IDs. Update hides or shows objects when the room selection changes and
 * refreshes one room's indicators per frame. The save data goes to and from XML, with each house's
 * entry kept at the index equal to its ID. Teleports store their start, target, animal and
 * callback, then switch the overlay, and OnTeleport finishes the move from that stored state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

//==========================================================================================================

public class Facility : IGlobal
{
    //==========================================================================================================

    public static DecoContainer teleportStart { get; protected set; }
    public static DecoContainer teleportTarget { get; protected set; }
    public static AnimalData teleportAnimal { get; protected set; }

    [SerializeField] protected House[] houses;

    [SerializeField] protected GameObject[] objectsToHide;
    
    //==========================================================================================================

    private static Facility instance;

    private Action<bool> teleportCallback;

    /// <summary>
    /// Holds the last seen Room.selected, so Update switches objectsToHide only when the selection
    /// changes.
    /// </summary>
    private Room lastSelectedRoom;

    /// <summary>
    /// This list is built in Start from every house's rooms. GetRoom, GetAnimal, GetAllAnimals,
    /// GetNextAnimalTime and the indicator refresh in Update all read it.
    /// </summary>
    private List<Room> roomsAll;

    private FacilitySaveData saveData;

    /// <summary>
    /// This is the round-robin index into roomsAll for the indicator refresh.
    /// </summary>
    public int counterIndicator;

    //==========================================================================================================

    public class FacilitySaveData
    {
        /// <summary>
        /// The array is indexed by house ID, not by position in houses. IDs with no house leave a
        /// null entry.
        /// </summary>
        public HouseSavedata[] houseSaveData;
        public int numBoxesUpgraded;
        public int numBoxUpgrades;
        public int numRoomsPurchased;
    }

    //==========================================================================================================

    void Awake ()
    {
        instance = this;
        lastSelectedRoom = null;
    }
    
    //==========================================================================================================

    void Start ()
    {
        // When a house ID repeats, an error is logged, but that house's rooms are still added.
        roomsAll = new List<Room>();

        List <int> allHouseIDs = new List<int>();
        List <int> allDecoIDs = new List<int>();

        for (int iHouse=0; iHouse<houses.Length; iHouse++)
        {
            if (allHouseIDs.Contains (houses[iHouse].id))
            {
                Debug.LogError ("Facility.Start(): house id " + houses[iHouse].id + " already assigned!");
            }
            allHouseIDs.Add (houses[iHouse].id);
            roomsAll.AddRange (houses[iHouse].rooms);

            for (int iDeco=0; iDeco<houses[iHouse].numDecos; iDeco++)
            {
                // The deco key combines the house and deco IDs. For example, deco 5 in house 2
                // gives 20005, so equal deco IDs in different houses do not count as duplicates.
                int decoId = houses[iHouse].GetDeco(iDeco).id + 10000 * houses[iHouse].id;
                if (allDecoIDs.Contains (decoId))
                {
                    Debug.LogError ("Facility.Start(): deco id " + decoId + " in house " + houses[iHouse].id + " already assigned!");
                }
                allDecoIDs.Add (decoId);
            }
        }
    }
    
    //==========================================================================================================

    public override void Init ()
    {
        // Only the start and the target are cleared here; teleportAnimal is left as it is.
        teleportStart = null;
        teleportTarget= null;
    }

    //==========================================================================================================

    void Update ()
    {
        // The hidden objects are visible only while no room is selected.
        if (Room.selected != lastSelectedRoom)
        {            
            for (int i=0; i<objectsToHide.Length; i++)
            {
                objectsToHide[i].SetActive (Room.selected == null);
            }

            lastSelectedRoom = Room.selected;
        }
		
		// While no room is selected, one room's indicators are refreshed each frame. The index
		// wraps after it is incremented, so with three rooms the refresh runs on rooms 0, 1, 2, 0
		// and so on.
		if (!Room.selected)
		{
			roomsAll[counterIndicator++].UpdateIndicators();
			
			if (counterIndicator >= roomsAll.Count)
			{
				counterIndicator = 0;
			}
		}
    }
    
    //==========================================================================================================

    public override void SetSaveData(string _data, int _version)
    {
        // Null or empty data starts a fresh save instead of deserializing.
        if (string.IsNullOrEmpty(_data))
        {
            InitSaveGame();
            return;
        }

        try
        {
            XmlSerializer serializer;
            serializer = new XmlSerializer(typeof(FacilitySaveData));
            StringReader stringReader = new StringReader(_data);
            XmlReader xmlReader = XmlReader.Create(stringReader);
            saveData = (FacilitySaveData) serializer.Deserialize(xmlReader);
            for (int i=0; i<houses.Length; i++)
            {
                // Each house looks up its entry by its own ID. If the array is missing or too
                // short (for example, length 3 and house ID 3), the house gets null.
                if (saveData != null && saveData.houseSaveData != null && saveData.houseSaveData.Length > houses[i].id)
                {
                    houses[i].SetSavedata(saveData.houseSaveData[houses[i].id]);
                }
                else
                {
                    houses[i].SetSavedata(null);
                }
            }
        }
        catch (Exception e)
        {
            // Any failure in parsing or in a house's SetSavedata is logged as a warning. The save
            // then restarts, and InitSaveGame resets every house, including any already loaded.
            Debug.LogWarning ("Facility.SetSaveData(): exception: " + e);
            InitSaveGame();
            return;
        }
        
        // Send the animal in the examination room back to its box
        Room exam = FindFirstRoomOfType (RoomType.examination, AnimalClass.undef, RoomSearchParameter.onlyFull, false);
        // Passing false above means a missing examination room logs nothing, and this check then
        // skips the step.
        if (exam != null)
        {
            if (exam.animal != null)
            {
                exam.animal.BackToBox();
            }
        }
    }
    
    //==========================================================================================================

    public override void InitSaveGame()
    {
        // A fresh container replaces any loaded data, and each house gets null to reset it before
        // the base Init runs.
        saveData = new FacilitySaveData();

        for (int i=0; i<houses.Length; i++)
        {
            houses[i].SetSavedata (null);
        }

        base.InitSaveGame();
    }

    //==========================================================================================================

    public override string GetSaveData()
    {
        // The array length is the highest house ID plus one. For example, IDs 0, 2 and 5 give
        // length 6 with nulls at 1, 3 and 4. With no houses the length is 1.
        int maxHouseId = 0;
        for (int i=0; i<houses.Length; i++)        {
            maxHouseId = Mathf.Max (houses[i].id, maxHouseId);
        }

        saveData.houseSaveData = new HouseSavedata[maxHouseId + 1];
        
        for (int i=0; i<houses.Length; i++)
        {
            saveData.houseSaveData[houses[i].id] = houses[i].GetSavedata();
        }
        
        try
        {
            XmlSerializer serializer;
            serializer = new XmlSerializer(typeof(FacilitySaveData));
            StringWriter stringWriter = new StringWriter();
            serializer.Serialize(stringWriter, saveData);
            return stringWriter.ToString();
        }
        catch (Exception e)
        {
            // On failure an empty string is returned. SetSaveData treats empty data as a new game,
            // so a failed save loads back as a fresh start.
            Debug.LogError ("Facility.GetSaveData(): exception: " + e);
        }
        
        return string.Empty;
    }
    
    //==========================================================================================================
        
    public static bool TeleportTo (RoomType _type)
    {
        // Before leaving, the selected room's animal is handed back to its own box or, lacking
        // one, to the first empty box of its family.
        if (Room.selected != null && Room.selected.animal != null)
        {
            if (Room.selected.animal.box != null)
            { 
                Room.selected.animal.box.SetAnimal (Room.selected.animal, false);
            }
            else
            {
                Room emptyBox = FindFirstRoomOfType (RoomType.box, Room.selected.animal.family, RoomSearchParameter.onlyEmpty, true);
                // FindFirstRoomOfType returns null and logs an error when no empty box exists; the
                // animal then stays where it is.
                if (emptyBox != null)
                {
                    emptyBox.SetAnimal (Room.selected.animal, true);
                }
            }
        }

        // The destination is the first room of the type for any class with no filter. If none
        // exists, an error is logged and null is passed on as the target.
        return TeleportTo (FindFirstRoomOfType (_type, AnimalClass.undef, RoomSearchParameter.undef), null, null);
    }

    //==========================================================================================================

    public static bool TeleportTo (Room _room = null, AnimalData _animal = null)
    {
        // Both arguments default to null, and no callback is stored. The start is the currently
        // selected room.
        return TeleportTo (_room, _animal, null);
    }

    //==========================================================================================================

    public static bool TeleportTo (DecoContainer _target, AnimalData _animal, Action<bool> _callback)
    {
        return TeleportTo (Room.selected, _target, _animal, _callback);
    }
    
    //==========================================================================================================

    public static bool TeleportTo (DecoContainer _start, DecoContainer _target, AnimalData _animal, Action<bool> _callback)
    {
        // The state is kept in statics and the callback on the instance. A second call before
        // OnTeleport runs overwrites the first. The method always returns true, because the move
        // itself finishes in OnTeleport.
        teleportStart  = _start;
        teleportTarget = _target;
        teleportAnimal = _animal;
        instance.teleportCallback = _callback;
        OverlaySwitcher.Switch (OverlayType.standard, instance.OnTeleport);
        return true;
    }
    
    //==========================================================================================================

    public void OnTeleport (bool _done)
    {
        // When _done is true, both ends are notified with true, the callback fires once with true
        // and is cleared, and all teleport state is reset.
        if (_done)
        {
            if (teleportTarget != null)
            {
                teleportTarget.OnTeleport (true, true);
                teleportTarget = null;
            }
            
            if (teleportStart != null)
            {
                teleportStart.OnTeleport (false, true);
            }
            
            if (teleportCallback != null)
            {
                teleportCallback (true);
                teleportCallback = null;
            }
            teleportStart = null;
            teleportAnimal = null;
            teleportTarget = null;
        }
        else
        {
            // When _done is false, the target is handed its animal and both ends are notified with
            // false. The callback receives false but stays stored, so a later true call can still
            // reach it.
            MinigameManager.OnTeleportFromMinigame();
            
            if (teleportTarget != null)
            {
                if (teleportAnimal != null)
                {
                    // The stored teleport animal takes precedence. Without one, the target's
                    // current animal is set on it again.
                    teleportTarget.SetAnimal (teleportAnimal, false);
                }
                else if (teleportTarget.animal != null)
                {
                    teleportTarget.SetAnimal (teleportTarget.animal, false);
                }

                teleportTarget.OnTeleport (true, false);
            }
            else
            {
                // With no target, the deco button call receives false instead.
                IngameUI.HideDecoButton(false);
            }
            if (teleportStart != null)
            {
                teleportStart.OnTeleport (false, false);
            }
            if (teleportCallback != null)
            {
                teleportCallback (false);
            }
        }
    }

    //==========================================================================================================

    public static Room FindFirstRoomOfType (RoomType _type, AnimalClass _animalClass, RoomSearchParameter _param, bool _warningIfNotFound = true)
    {
        // Houses are searched in array order, and the first match is returned.
        for (int i = 0; i < instance.houses.Length; i++)
        {
            Room assignRoom = instance.houses[i].FindFirstRoomOfType (_type, _animalClass, _param);
            if (assignRoom != null)
            {
                return assignRoom;
            }
        }

        // A miss logs an error unless the caller passes false, and null is returned in both cases.
        if (_warningIfNotFound)
        {
            Debug.LogError ("Facility.FindFirstRoomOfType: " + _type.ToString() + " not found for " + _animalClass.ToString() + " (" + _param.ToString() + ")");
        }

        return null;
    }
    
    //==========================================================================================================

    public static int CountFreeBoxesForAnimal (AnimalClass _animalClass)
    {
        int retVal = 0;
        // The result is the sum over all houses, so zero means no house reports a free box for
        // that class.
        for (int i = 0; i < instance.houses.Length; i++)
        {
            retVal += instance.houses[i].CountFreeBoxesForAnimal(_animalClass);
        }
        return retVal;
    }
    
    //==========================================================================================================

    public static bool HasAnimalWithoutBox ()
    {
        for (int i = 0; i < instance.houses.Length; i++)
        {
            if (instance.houses[i].HasAnimalWithoutBox())
            {
                return true;
            }
        }
        return false;
    }
    
    //==========================================================================================================

    public static AnimalData FindAnimalInBox (AnimalBox _box)
    {
        for (int i = 0; i < instance.houses.Length; i++)
        {
            AnimalData animal = instance.houses[i].FindAnimalInBox (_box);
            if (animal != null)
            {
                return animal;
            }
        }
        return null;
    }

    //==========================================================================================================

    public static Room GetRoom (int _id)
    {
        // This is a linear search over every room, where the first room with the ID wins and null
        // means none matched.
        for (int i=0; i<instance.roomsAll.Count; i++)
        {
            if (instance.roomsAll[i].id == _id)
            {
                return instance.roomsAll[i];
            }
        }

        return null;
    }

    //==========================================================================================================
    
    public static int CountRooms (RoomType _type, int _minLevel)
    {
        int retVal = 0;
        for (int i=0; i<instance.houses.Length; i++)
        {
            retVal += instance.houses[i].CountRooms (_type, _minLevel);
        }
        return retVal;
    }

    //==========================================================================================================
    
    public static AnimalData GetAnimal (int _id)
    {
        // Only animals currently held by some room can be found.
        for (int i=0; i<instance.roomsAll.Count; i++)
        {
            if (instance.roomsAll[i].animal != null && instance.roomsAll[i].animal.id == _id)
            {
                return instance.roomsAll[i].animal;
            }
        }

        return null;
    }

    //==========================================================================================================

    public static List <AnimalData> GetAllAnimals (bool _onlyBoxed)
    {
        List <AnimalData> retVal = new List<AnimalData>();
        
        for (int i=0; i<instance.roomsAll.Count; i++)
        {
            if (instance.roomsAll[i].animal == null)
            { 
                continue;
            }
            // With _onlyBoxed set, animals whose box is null are skipped. Otherwise every room's
            // animal is listed, in room order.
            if (instance.roomsAll[i].animal.box == null && _onlyBoxed)
            { 
                continue;
            }
            retVal.Add (instance.roomsAll[i].animal);
        }

        return retVal;
    }
    
    //==========================================================================================================
    
    public static bool IsNextTherapyPossibile (AnimalData _animal)
    {
        // A null animal counts as having no possible therapy.
        if (_animal == null)
        {
            return false;
        }

        return IsTherapyPossibile (_animal.nextTherapy, _animal.family);
    }

    //==========================================================================================================
    
    public static bool IsTherapyPossibile (TherapyID _therapy, AnimalClass _animalClass)
    {
        // An undef therapy, or one with no entry in the table, is never possible.
        if (_therapy == TherapyID.undef || Diseases.therapies[(int)_therapy] == null)
        {
            return false;
        }
        
        // A therapy counts as possible when the selected room already suits it. Otherwise it needs
        // an empty room of the therapy's required type for the animal class, and that search
        // passes false so a miss stays silent.
        if (Diseases.therapies[(int)_therapy].CheckRoom (Room.selected))
        {
            return true;
        }
        
        if (FindFirstRoomOfType (Diseases.therapies[(int)_therapy].GetRoom (Room.selected), _animalClass, RoomSearchParameter.onlyEmpty, false) != null)
        {
            return true;
        }
        
        return false;
    }

    //==========================================================================================================
    
    public static List <DecoContainer> GetAllDecoContainer ()
    {
        List <DecoContainer> retVal = new List<DecoContainer>();
        
        // The result is a flat list of every house's containers, in house order.
        for (int i = 0; i < instance.houses.Length; i++)
        {
            DecoContainer[] containers = instance.houses[i].GetDecos();
            for (int j = 0; j < containers.Length; j++)
            {
                retVal.Add (containers[j]);
            }
        }

        return retVal;
    }

    //==========================================================================================================

    public static float GetNextAnimalTime ()
    {
        float animalCount = 0;
        float boxCount = 0;
        for (int i=0; i<instance.roomsAll.Count; i++)
        {
            if (instance.roomsAll[i].animal != null)
            { 
                animalCount++;
            }
            // Every room holding an animal adds to animalCount, whatever its type. A box adds to
            // boxCount only when its level is above zero.
            if (instance.roomsAll[i].roomType == RoomType.box 
            && instance.roomsAll[i].level > 0)
            { 
                boxCount++;
            }
        }
        
        // Example: 4 animals and 8 boxes give base + 16 * factor / 8 = base + 2 * factor. With no
        // counted box, the division is by one box.
        return Balancing.timespanAnimalSpawnBase + animalCount * animalCount * Balancing.animalSpawFactor / Mathf.Max (boxCount, 1f);
    }
        
    //==========================================================================================================
}
