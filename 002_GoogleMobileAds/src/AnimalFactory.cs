/*
 * Loads per-type animal configuration, spawns animals over time and records spawn counts and store
 * purchases for the save game. Awake builds the static animalInfos table indexed by AnimalType,
 * which Init, SetSaveData and every static helper then read, so it has to run first. Update adds
 * up play time and, once the spawn interval has passed and a reception room is free, calls
 * GenerateAnimal. That method instantiates the prefab, creates or restores the animal's save data
 * and asks PhotoStudio for a portrait. OnPhotoDone finishes each pending animal by storing its
 * icon and placing it in a room. The store callbacks set a type's available flag, and GetSaveData
 * writes those flags back as purchased store IDs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using System.IO;
using System;

/// <summary>
/// Per-type pulse values handed out by AnimalFactory.GetPulseInfo; a type without info gets a new
/// instance whose three values are all zero.
/// </summary>
[Serializable]
public class PulseInfo
{
    public int low;
    public int high;
    public int heartFailure;
}

/// <summary>
/// Inspector description of one animal type; Awake files each entry under the slot of its type
/// value, so only the first entry per type is used.
/// </summary>
[Serializable]
public class AnimalTypeInfo
{
    public string locaID = default;
    public string storeID = default;
    public Sprite icon = default;
    public bool free = default;
    public AnimalType type = default;
    public AnimalClass family = default;
    public int ageMin = default;
    public int ageMax = default;
    public PulseInfo pulse = default;
    public AnimalNeedsFactors factorsFood = default;
    public AnimalNeedsFactors factorsWater = default;
    public AnimalNeedsFactors factorsClean = default;
    public DiseaseID[] diseases = default;
    public AnimalVariationInfo[] variations = default;
    public DiseaseMaterial[] diseaseMaterials = default;
    /// <summary>
    /// GetTreatmillSpeed also returns 1.0 when a type has no info at all.
    /// </summary>
    public float treatmillSpeed = 1.0f;
    /// <summary>
    /// GetXRaySensorDown falls back to 0.1, not this default, when a type has no info.
    /// </summary>
    public float maxXRaySensorDown = 0.5f;
    public bool allowedOutside = true;

    /// <summary>
    /// Not saved directly: SetSaveData derives it from free or a purchased store ID, OnPurchase
    /// sets it, and GetSaveData turns it back into the purchased list.
    /// </summary>
    [NonSerialized] public bool available = default;

    // find the appropriate material for the given symptom
    public DiseaseMaterial GetDiseaseMaterial(Symptom _symptom)
    {
        // Linear search where the first material whose symptom matches wins; unlike the list
        // overload there is no fallback to Symptom.none, so a miss returns null.
        for (int a = 0; a < diseaseMaterials.Length; a++)
        {
            if (diseaseMaterials[a].symptom == _symptom)
                return diseaseMaterials[a];
        }
        return null;
    }

    /// <summary>
    /// Symptoms are tried in list order and the first with a material wins; if none matches (or the
    /// list is null) the entry with Symptom.none serves as default.
    /// </summary>
    public DiseaseMaterial GetDiseaseMaterial(ReadOnlyCollection<Symptom> _symptoms)
    {
        if (_symptoms != null)
        {
            for (int i = 0; i < _symptoms.Count; i++)
            {
                for (int a = 0; a < diseaseMaterials.Length; a++)
                {
                    if (diseaseMaterials[a].symptom == _symptoms[i])
                        return diseaseMaterials[a];
                }
            }
        }

        // Fallback pass. Example: symptoms [A, B] with materials for B and none returns B; with
        // materials only for none, the none entry is returned.
        for (int a = 0; a < diseaseMaterials.Length; a++)
        {
            if (diseaseMaterials[a].symptom == Symptom.none)
                return diseaseMaterials[a];
        }
        return null;
    }
}

[Serializable]
public class AnimalVariationInfo
{
    public bool female = default;
    public GameObject prefab = default;
    public Texture2D texture = default;
    public Texture2D normalMap = default;
    public string locaID = default;
}

[Serializable]
public class AnimalFactorySaveData
{
    public int lastMaleName = -1;
    public int lastFemaleName = -1;
    /// <summary>
    /// Indexed by AnimalType; the all slot serves as the running total of all generated
    /// animals (see GenerateAnimal).
    /// </summary>
    public int[] animalTypeCount = new int[(int) AnimalType.COUNT];
    /// <summary>
    /// Rebuilt from the available flags in GetSaveData; InitSaveGame sets it to an empty list.
    /// </summary>
    public List<string> purchased = default;
    /// <summary>
    /// Collects frame time until it reaches one second, then is moved into timeNextAnimal and
    /// zeroed.
    /// </summary>
    public float timeNextCheck = default;
    /// <summary>
    /// Seconds since the last spawn attempt, compared in Update against the first-animal time or
    /// the facility's next-animal time.
    /// </summary>
    public float timeNextAnimal = default;
}

/// <summary>
/// An animal whose portrait photo is still being made; fresh is true for newly generated animals,
/// which lets OnPhotoDone place them in an empty reception room.
/// </summary>
public class WaitingAnimalData
{
    public AnimalData animal;
    public AnimalSaveData savedata;
    public bool fresh;

    public WaitingAnimalData(AnimalData _animal, AnimalSaveData _savedata, bool _fresh)
    {
        animal = _animal;
        savedata = _savedata;
        fresh = _fresh;
    }
}

/// <summary>
/// One scripted spawn; firstAnimals[n] is used for the n-th generated animal, counting from 0.
/// </summary>
[Serializable]
public class AnimalSpawnSet
{
    public AnimalType type = default;
    public DiseaseID disease = default;
    public int variation = default;
}

public class AnimalFactory : IGlobal, IStoreConnectible
{
    [SerializeField] protected AnimalTypeInfo[] animalTypeInfos = default;
    /// <summary>
    /// Indexed by AnimalType value, so slots of types without configuration stay null and every
    /// reader checks for that.
    /// </summary>
    public static ReadOnlyCollection<AnimalTypeInfo> animalInfos = default;
    [SerializeField] public AnimalSpawnSet[] firstAnimals = default;
    /// <summary>
    /// In editor mode this replaces the very first animal when its type is not undef.
    /// </summary>
    [SerializeField] public AnimalSpawnSet firstAnimalEditor = default;
    /// <summary>
    /// In editor mode with this set, Update leaves timeNextAnimal running after a spawn attempt
    /// instead of zeroing it.
    /// </summary>
    [SerializeField] protected bool limitInEditorTo1 = default;
    /// <summary>
    /// In editor mode, the first generated animal always gets a new photo with the postcard
    /// callback, even if a saved portrait exists.
    /// </summary>
    [SerializeField] protected bool postcardTest = default;
    
    /// <summary>
    /// Set in Awake; the static methods reach the save data, name counts and spawn lists through
    /// it.
    /// </summary>
    private static AnimalFactory instance;
    /// <summary>
    /// Counted in Init; names are drawn from indices 1 to this count.
    /// </summary>
    private int numMaleNames;
    private int numFemaleNames;
    private AnimalFactorySaveData savedata = new AnimalFactorySaveData();
    /// <summary>
    /// Matched by reference in OnPhotoDone, which removes an entry once its photo arrives.
    /// </summary>
    private List<WaitingAnimalData> waiting = new List<WaitingAnimalData>();

    public void Awake()
    {
        instance = this;
        Game.AddStoreConnectible(this);

        // build ReadOnlyCollections
        AnimalTypeInfo[] _animalInfos = new AnimalTypeInfo[(int) AnimalType.COUNT];
        if (animalTypeInfos != null)
        {
            for (int a = 0; a < animalTypeInfos.Length; a++)
            {
                if (_animalInfos[(int) animalTypeInfos[a].type] == null)
                    _animalInfos[(int) animalTypeInfos[a].type] = animalTypeInfos[a];
                else
                    Debug.LogError("AnimalFactory.Awake - type already set: " + animalTypeInfos[a].type.ToString());
            }
        }
        animalInfos = new ReadOnlyCollection<AnimalTypeInfo>(_animalInfos);
    }

    /// <summary>
    /// Editor-only check that every disease listed for a type exists in Diseases.diseases.
    /// </summary>
    public void Start()
    {
        if (Game.editorMode)
        {
            for (int a = 0; a < animalTypeInfos.Length; a++)
            {
                for (int i = 0; i < animalTypeInfos[a].diseases.Length; i++)
                {
                    if (Diseases.diseases[(int) animalTypeInfos[a].diseases[i]] == null)
						Debug.LogError("AnimalFactory - disease " + animalTypeInfos[a].diseases[i] + " in animal " + animalTypeInfos[a].type.ToString() + " not found!");
                }
            }
        }
    }

    public override void Init()
    {
        int i;

        // count loca names
        for (i = 1; i < 9999; i++)
        {
            if (!LocaManager.Exists("NAME_FEMALE_" + i.ToString()))
            {
                numFemaleNames = i - 1;
                break;
            }
        }

        for (i = 1; i < 9999; i++)
        {
            if (!LocaManager.Exists("NAME_MALE_" + i.ToString()))
            {
                numMaleNames = i - 1;
                break;
            }
        }

        // initialize needs factors
        for (i = 0; i < animalInfos.Count; i++)
        {
            if (animalInfos[i] == null)
                continue;

            // Each type's three need-factor sets receive the matching global balancing factors.
            animalInfos[i].factorsFood.SetGlobals(Balancing.animalFoodFactors);
            animalInfos[i].factorsWater.SetGlobals(Balancing.animalWaterFactors);
            animalInfos[i].factorsClean.SetGlobals(Balancing.animalCleanFactors);
        }
    }

    public override void SetSaveData(string _data, int _version)
    {
        // Empty data or any deserialization error leads to a fresh save state through
        // InitSaveGame.
        if (!String.IsNullOrEmpty(_data))
        {
            try
            {
                XmlSerializer xs = new XmlSerializer(typeof(AnimalFactorySaveData));
                using (StringReader sr = new StringReader(_data))
                using (System.Xml.XmlReader xr = System.Xml.XmlReader.Create(sr))
                {
                    savedata = (AnimalFactorySaveData)xs.Deserialize(xr);
                }

                // some tweak for version updates
                if (savedata.animalTypeCount.Length < ((int) AnimalType.COUNT))
                    Array.Resize(ref savedata.animalTypeCount, (int) AnimalType.COUNT);
            }
            catch (Exception e)
            {
                Debug.LogWarning("AnimalFactory.SetSaveData(): exception: " + e);
                InitSaveGame();
            }
        }
        else
            InitSaveGame();

        // adopt saved availability into the game
        for (int i = 0; i < animalInfos.Count; i++)
        {
            if (animalInfos[i] == null)
                continue;

            // Types stay available after a load when they are free or their store ID is in the
            // saved purchase list.
            animalInfos[i].available = animalInfos[i].free || savedata.purchased.Contains(animalInfos[i].storeID);
        }
    }

    public override void InitSaveGame()
    {
        savedata = new AnimalFactorySaveData();
        savedata.animalTypeCount = new int[(int) AnimalType.COUNT];
        savedata.purchased = new List<string>();

        // The fresh state is in place before the base class hook runs.
        base.InitSaveGame();
    }

    public override string GetSaveData()
    {
        // Built from the available flags, so free types that have a store ID are listed as
        // purchased too.
        savedata.purchased = new List<string>();
        for (int i = 0; i < animalInfos.Count; i++)
        {
            if (animalInfos[i] != null && !String.IsNullOrEmpty(animalInfos[i].storeID) && animalInfos[i].available)
                savedata.purchased.Add(animalInfos[i].storeID);
        }

        try
        {
            XmlSerializer xs = new XmlSerializer(typeof(AnimalFactorySaveData));
            using (StringWriter sw = new StringWriter())
            {
                xs.Serialize(sw, savedata);
                return sw.ToString();
            }
        }
        catch (Exception e)
        {
            Debug.LogError("AnimalFactory.GetSaveData(): exception: " + e);
        }
        // An empty result is treated by SetSaveData as no data, which starts a fresh state.
        return String.Empty;
    }

    // check for new animal spawn
    public void Update()
    {
        // Spawning pauses while the game timer is stopped.
        if (Timer.timeStopped || savedata == null)
            return;

        savedata.timeNextCheck += Time.deltaTime;
        if (savedata.timeNextCheck < 1f)
            return;
        savedata.timeNextAnimal += savedata.timeNextCheck;
        savedata.timeNextCheck = 0f;

        // The first animal waits Balancing.timeFirstAnimal; every later one waits the facility's
        // current next-animal time.
        float time = savedata.animalTypeCount[(int) AnimalType.all] < 1 ? Balancing.timeFirstAnimal : Facility.GetNextAnimalTime();
        if (savedata.timeNextAnimal >= time && IsAnimalSpawnPossible())
        {
            int animalCount = savedata.animalTypeCount[(int) AnimalType.all];
            // Only one animal is generated while no portrait photo is pending; the timer below is
            // still reset, so a pending photo costs a whole interval.
            if (waiting.Count <= 0)
            {
                // Order of choice: the editor first animal, then the scripted firstAnimals by
                // total count, then a random type.
                if (animalCount <= 0 && Game.editorMode && instance.firstAnimalEditor.type != AnimalType.undef)
                    GenerateAnimal(instance.firstAnimalEditor.type, instance.firstAnimalEditor.variation, null);
                else if (animalCount < instance.firstAnimals.Length)
                    GenerateAnimal(firstAnimals[animalCount].type, firstAnimals[animalCount].variation, null);
                else
                {
                    AnimalType newType = GetRandomAnimalType();
                    GenerateAnimal(newType);
                }
            }

            // reset spawn counter
            if (!Game.editorMode || !limitInEditorTo1)
                savedata.timeNextAnimal = 0f;
        }
    }

    // pick a random animal type
    public static AnimalType GetRandomAnimalType()
    {
        List<AnimalType> usedTypes = new List<AnimalType>();

        for (int i = 0; i < animalInfos.Count; i++)
        {
            if (animalInfos[i] == null)
                continue;

            // animal is locked?
            if (!animalInfos[i].available)
                continue;

            // animal type not yet played with?
            if ((int) animalInfos[i].type >= instance.savedata.animalTypeCount.Length || instance.savedata.animalTypeCount[(int) animalInfos[i].type] <= 0)
                return animalInfos[i].type;

            // otherwise add to random reserve list
            usedTypes.Add(animalInfos[i].type);
        }

        // all animal types have been played with so draw from the the reserve list
        if (usedTypes.Count > 0)
            return usedTypes[UnityEngine.Random.Range(0, usedTypes.Count)];

        Debug.LogError("AnimalFactory.GetRandomAnimalType: no type possible");
        return AnimalType.undef;
    }

    /// <summary>
    /// Picks a variation uniformly; with no variations the range yields 0, which the overload below
    /// rejects.
    /// </summary>
    public static AnimalData GenerateAnimal(AnimalType _type)
    {
        if (animalInfos[(int) _type] == null)
        {
            Debug.LogError("AnimalFactory.GenerateAnimal: missing animal info " + _type.ToString());
            return null;
        }

        return GenerateAnimal(_type, UnityEngine.Random.Range(0, animalInfos[(int) _type].variations.Length), null);
    }

    // returns null on errors
    public static AnimalData GenerateAnimal(AnimalType _type, int _variationID, AnimalSaveData _savedata)
    {
        if (animalInfos[(int) _type] == null)
        {
            Debug.LogError("AnimalFactory.GenerateAnimal: missing animal info " + _type.ToString());
            return null;
        }
        if (_variationID >= animalInfos[(int) _type].variations.Length)
        {
            Debug.LogError("AnimalFactory.GenerateAnimal - variation index out of range: " + animalInfos[(int) _type].ToString() + " " + _variationID.ToString());
            return null;
        }

        AnimalVariationInfo vi = animalInfos[(int) _type].variations[_variationID];
        AnimalData newAnimal = Game.InstantiatePrefab<AnimalData>(vi.prefab, null, true);
        newAnimal.transform.position = new Vector3(0f, 0f, 20f); // start of animal's way is off camera view
        newAnimal.type = _type;
        
        AnimalSaveData animalSavedata = _savedata;
        // New animals always get a newly made portrait; restored ones try their stored photo
        // first.
        bool willCreatePhoto = _savedata == null;
        if (animalSavedata == null)
        {
            DiseaseInfo di = null;

            animalSavedata = new AnimalSaveData();
            // The id is the total count before this animal is counted, so ids run 0, 1, 2 in
            // generation order and also index firstAnimals.
            animalSavedata.id = instance.savedata.animalTypeCount[(int) AnimalType.all];
            animalSavedata.type = _type;
            animalSavedata.family = animalInfos[(int) _type].family;
            animalSavedata.variationID = _variationID;

            // generate name
            if (vi.female)
                animalSavedata.name = LocaManager.GetString("NAME_FEMALE_" + UnityEngine.Random.Range(1, instance.numFemaleNames + 1).ToString());
            else
                animalSavedata.name = LocaManager.GetString("NAME_MALE_" + UnityEngine.Random.Range(1, instance.numMaleNames + 1).ToString());

            // find a random age
            animalSavedata.age = UnityEngine.Random.Range(animalInfos[(int) _type].ageMin, animalInfos[(int) _type].ageMax);

            // find a valid disease (may return Disease.healthy)
            if (animalSavedata.id <= 0 && Game.editorMode && instance.firstAnimalEditor.type != AnimalType.undef)
                di = Diseases.diseases[(int) instance.firstAnimalEditor.disease];
            else if (animalSavedata.id < instance.firstAnimals.Length)
                di = Diseases.diseases[(int) instance.firstAnimals[animalSavedata.id].disease];
            else
            {
                // build random list
                List<int> randomList = new List<int>();
                bool inpatientPossible = IsInpatientPossible(_type);
                for (int i = 0; i < animalInfos[(int) _type].diseases.Length; i++)
                {
                    di = Diseases.diseases[(int) animalInfos[(int) _type].diseases[i]];
                    if (di == null || di.disabled || (!vi.female && !di.male) || (vi.female && !di.female))
                        continue;

                    // discard if inpatient not possible
                    if (!inpatientPossible && di.inpatient)
                        continue;

                    // add to the random list
                    for (int a = 0; a < di.randFactor; a++)
                        randomList.Add(i);
                }

                // nothing left to draw (e.g. only inpatient diseases while no box is free): no animal
                if (randomList.Count <= 0)
                {
                    // The instance is removed and nothing is counted, so the next attempt gets the
                    // same id.
                    Destroy(newAnimal.gameObject);
                    return null;
                }

                // done
                di = Diseases.diseases[(int) animalInfos[(int) _type].diseases[randomList[UnityEngine.Random.Range(0, randomList.Count)]]];
            }
            animalSavedata.disease = di.id;
            animalSavedata.diseasePhase = 0;
            animalSavedata.fresh = true;
            Debug.Log("AnimalFactory.GenerateAnimal: " + animalSavedata.type.ToString() + " - " + animalSavedata.disease.ToString());

            // count
            instance.savedata.animalTypeCount[(int) AnimalType.all]++;
            instance.savedata.animalTypeCount[(int) _type]++;
        }

        // apply save specific things
        newAnimal.name = vi.prefab.name + "_" + animalSavedata.disease.ToString();
        newAnimal.SetSaveData(animalSavedata);

        // try to load an animal portrait photo
        Sprite icon = null;
        // A new animal reusing an id first deletes any portrait stored under it.
        if (willCreatePhoto)
            PhotoStudio.DeleteIcon(animalSavedata.id, AnimalPhotoType.portrait);
        else
            icon = PhotoStudio.LoadPhoto(animalSavedata.id, AnimalPhotoType.portrait);

        // creating an animal icon (this will set the animal's texture as soon as it's available)
        bool postcard = Game.editorMode && instance.postcardTest && instance.savedata.animalTypeCount[(int) AnimalType.all] == 1;
        if (icon != null && !postcard)
            newAnimal.SetIcon(icon);
        else
        {
            // The waiting entry carries fresh as willCreatePhoto, which decides reception
            // placement in OnPhotoDone.
            instance.waiting.Add(new WaitingAnimalData(newAnimal, animalSavedata, willCreatePhoto));
            PhotoStudio.MakePhoto(newAnimal, AnimalPhotoType.portrait, instance.OnPhotoDone, postcard ? Postcards.postcardTestCallback : null);
        }

        // Quest and lexicon events fire only for newly generated animals, not restored ones.
        if (willCreatePhoto)
        {
            QuestSystem.OnAnimalSpawned();
            Lexicon.UnlockID(newAnimal.type.ToString(), false);
        }

        return newAnimal;
    }

    // wrapper
    public static Material GetMaterial(AnimalType _type, int _variation, Symptom _symptom)
    {
        // Single-symptom lookup without the Symptom.none fallback; the variation index is not
        // range-checked here.
        DiseaseMaterial dm = animalInfos[(int) _type].GetDiseaseMaterial(_symptom);
        if (dm == null)
        {
            Debug.LogError("AnimalFactory.GetMaterial - not found: " + _type.ToString() + _variation.ToString());
            return null;
        }

        AnimalVariationInfo vi = animalInfos[(int) _type].variations[_variation];
        return DiseaseMaterialManager.GetMaterial(dm, vi.texture, vi.normalMap);
    }

    // wrapper
    public static Material GetMaterial(AnimalType _type, int _variation, ReadOnlyCollection<Symptom> _symptoms)
    {
        // Uses the list lookup, which falls back to the Symptom.none material.
        DiseaseMaterial dm = animalInfos[(int) _type].GetDiseaseMaterial(_symptoms);
        if (dm == null)
        {
            Debug.LogError("AnimalFactory.GetMaterial - not found: " + _type.ToString() + _variation.ToString());
            return null;
        }

        AnimalVariationInfo vi = animalInfos[(int) _type].variations[_variation];
        return DiseaseMaterialManager.GetMaterial(dm, vi.texture, vi.normalMap);
    }

    public static bool IsFemale(AnimalType _type, int _variation)
    {
        // A variation index past the end reports male.
        if (_variation >= animalInfos[(int) _type].variations.Length)
            return false;
        return animalInfos[(int) _type].variations[_variation].female;
    }

    /// <summary>
    /// A type's store item counts as owned (1 of 1) when available; an unknown or empty id reports
    /// 0 of 0 and false.
    /// </summary>
    public bool GetItemData(string _id, out int _current, out int _max)
    {
        if (!String.IsNullOrEmpty(_id))
        {
            for (int i = 0; i < animalInfos.Count; i++)
            {
                if (animalInfos[i] == null || String.IsNullOrEmpty(animalInfos[i].storeID))
                    continue;

                if (animalInfos[i].storeID.Equals(_id))
                {
                    _current = animalInfos[i].available ? 1 : 0;
                    _max = 1;
                    return true;
                }
            }
        }
        _current = 0;
        _max = 0;
        return false;
    }

    public void OnStoreClose()
    {
    }

    /// <summary>
    /// Returns true only when the purchase newly unlocks a type, and only then notifies the quest
    /// system; an id already available returns false.
    /// </summary>
    public bool OnPurchase(string _id, int _count, bool _restored)
    {
        if (String.IsNullOrEmpty(_id))
            return false;

        for (int i = 0; i < animalInfos.Count; i++)
        {
            if (animalInfos[i] == null || String.IsNullOrEmpty(animalInfos[i].storeID))
                continue;

            if (_id.Equals(animalInfos[i].storeID))
            {
                if (!animalInfos[i].available)
                {
                    animalInfos[i].available = true;
                    QuestSystem.OnAction(ActionType.buy_animal, animalInfos[i].type, DiseaseID.undef, TherapyType.undef);
                    return true;
                }

                // else already purchased, ignore silently
                return false;
            }
        }
        return false;
    }

    public Sprite GetPurchaseIcon(string _id)
    {
        if (String.IsNullOrEmpty(_id))
            return null;
        for (int i = 0; i < animalInfos.Count; i++)
        {
            if (animalInfos[i] == null || String.IsNullOrEmpty(animalInfos[i].storeID))
                continue;

            if (_id.Equals(animalInfos[i].storeID))
                return animalInfos[i].icon;
        }
        return null;
    }

    public UnlockType OnUnlock(string _id)
    {
        return UnlockType.none;
    }

    /// <summary>
    /// IDs come out in type order, skipping types without a store ID.
    /// </summary>
    public List<string> GetStoreIDs()
    {
        List<string> ids = new List<string>();
        for (int i = 0; i < animalInfos.Count; i++)
            if (animalInfos[i] != null && !String.IsNullOrEmpty(animalInfos[i].storeID))
                ids.Add(animalInfos[i].storeID);
        return ids;
    }

    /// <summary>
    /// Finishes the first waiting entry whose animal is this exact instance; a callback for an
    /// animal not waiting does nothing.
    /// </summary>
    public void OnPhotoDone(AnimalData _animal, Texture2D _texture)
    {
        for (int i = 0; i < waiting.Count; i++)
        {
            if (waiting[i].animal == _animal)
            {
                // save
                PhotoStudio.SaveIcon(_texture, waiting[i].savedata.id, AnimalPhotoType.portrait);

                // assign
                waiting[i].animal.SetIcon(Sprite.Create(_texture, new Rect(0f, 0f, _texture.width, _texture.height), new Vector2(0.5f, 0.5f), 100f));
                // The sprite spans the whole texture, with its pivot at the centre and 100 pixels
                // per unit.
                waiting[i].animal.OnPhotoDone();

                // move to current room
                if (waiting[i].animal.currentRoom != null)
                    waiting[i].animal.currentRoom.SetAnimal(waiting[i].animal, true);
                // if fresh and the animal has not been placed somewhere else by the initial savegame setup
                else if (waiting[i].fresh && waiting[i].animal.currentRoom == null)
                {
                    // A fresh animal without a room goes to the first empty reception room for its
                    // family; a restored animal without a room, or one with no free room, stays
                    // unplaced.
                    Room room = Facility.FindFirstRoomOfType(RoomType.reception, _animal.family, RoomSearchParameter.onlyEmpty, true);
                    if (room != null)
                        room.SetAnimal(waiting[i].animal, true);
                }

                // done
                waiting.RemoveAt(i);
                break;
            }
        }
    }

    public static PulseInfo GetPulseInfo(AnimalType _type)
    {
        // Returns the configured object itself, so callers share it.
        return (animalInfos[(int) _type] != null ? animalInfos[(int) _type].pulse : new PulseInfo());
    }

    public static float GetXRaySensorDown(AnimalType _type)
    {
        return (animalInfos[(int) _type] != null ? animalInfos[(int) _type].maxXRaySensorDown : 0.1f);
    }

    public static float GetTreatmillSpeed(AnimalType _type)
    {
        return (animalInfos[(int) _type] != null ? animalInfos[(int) _type].treatmillSpeed : 1.0f);
    }

    public static bool IsAllowedOutside(AnimalType _type)
    {
        return (animalInfos[(int) _type] != null ? animalInfos[(int) _type].allowedOutside : false);
    }

    // false if space is not available
    public static bool IsAnimalSpawnPossible()
    {
        if (Facility.FindFirstRoomOfType(RoomType.reception, AnimalClass.undef, RoomSearchParameter.onlyEmpty, false) == null)
            return false;
        if (Facility.HasAnimalWithoutBox())
            return false;
        return true;
    }

    public static bool IsInpatientPossible(AnimalType _type)
    {
        // Without info for the type the free-box count is 0, which rules inpatient cases out.
        // Example: 5 boxes for 4 animals passes that check, while 4 boxes for 4 animals does not.
        int freeBoxesTotal = animalInfos[(int) _type] != null ? Facility.CountFreeBoxesForAnimal(animalInfos[(int) _type].family) : 0;
        // Inpatient diseases are excluded when no box is free for the type's family or none is
        // left at all, or when some animal is already waiting for a box.
        if (freeBoxesTotal <= 0 || Facility.CountRooms(RoomType.box, 1) <= Facility.GetAllAnimals(false).Count) // if last box
            return false;
        if (Facility.FindAnimalInBox(null) != null)
            return false;
        return true;
    }

    // count the number of animals of the given type that have ever been generated since the game start
    public static int GetTotalAnimalCount(AnimalType _type)
    {
        // Passing AnimalType.all returns the total over all types, because that slot holds the
        // total.
        return instance.savedata.animalTypeCount[(int) _type];
    }
}
