/*
 * Holds one patient animal's saved record and its live state in the clinic. AnimalSaveData is the
 * serializable record, AnimalData is the component that wraps it, and ReportData is the discharge
 * summary built from it. On each timer tick, an animal sitting in its own box uses up food, water
 * and cleaning supplies and counts down any wait therapy. Finished minigames and expired waits
 * move the disease phase forward through OnTherapy, which picks the next therapy and refreshes
 * symptoms and materials. SetSaveData has to run after Awake, which caches the mover, and before
 * anything reads saveData.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;


/// <summary>
/// Filled only by AnimalData.GetReportData. The five coin fields make up the discharge reward, and
/// the status fields hold the levels those coins were derived from.
/// </summary>
public class ReportData
{
	public int coinsBase;
	public int coinsFood;
	public int coinsCare;
	public int coinsCondition;
	public int coinsComfort;

	public List<Sprite> therapies;
	public bool personalHelper;

	public int statusCondition;
	public bool conditionTrendPositive;
	public int statusCare;
	public int statusFood;
	public int statusComfort;
	public float postcardValue;
	public bool usedBox = false;

	/// <summary>
	/// Plain sum of the five parts, so 10 base + 4 food + 3 care + 5 condition + 2 comfort gives
	/// 24.
	/// </summary>
	public int GetCoinsTotal()
	{
		return coinsBase + coinsFood + coinsCare + coinsCondition + coinsComfort;
	}
}

/// <summary>
/// Per-animal state that is written out by the save system. box holds the room id, or -1 for no
/// box, and the three status values stay within 0..1, starting at 0.5.
/// </summary>
[System.Serializable]
public class AnimalSaveData
{
	public int id;
	public AnimalType type;
	public AnimalClass family;
	public int variationID;
	public string name;
	public int age;
	public DiseaseID disease;
	public int diseasePhase;
	public bool healed;

	/// <summary>
	/// Seconds left of a wait therapy. AnimalData.OnUpdate counts it down only while the animal
	/// sits in its own box.
	/// </summary>
	public float statusWait;
	public int foodCount;
	/// <summary>
	/// Running total of the quality of every food item eaten. Divided by foodCount it gives the
	/// average quality.
	/// </summary>
	public float foodQualitySum;
	public int treatCount;
	public int strokeCount;

	public bool fresh;

	public int box = -1;

	public float statusFood = 0.5f;
	public float statusWater = 0.5f;
	public float statusClean = 0.5f;

	/// <summary>
	/// Average food quality, returning 0 when nothing was eaten so it never divides by zero. Three
	/// foods with a summed quality of 2.4 give 0.8.
	/// </summary>
	public float foodQuality { get { return foodCount <= 0 ? 0 : foodQualitySum / foodCount; } }
}

public class AnimalData : MonoBehaviour
{
	[System.NonSerialized]
	public AnimalType type;
	[SerializeField]
	protected AnimalClass __family;
	public AnimalClass family { get { return __family; } }

	/// <summary>
	/// Null until SetSaveData runs. Every property in the Properties region reads through it.
	/// </summary>
	protected AnimalSaveData saveData;
	public ReadOnlyCollection<Symptom> curSymptoms;
	[SerializeField]
	protected Renderer mainRenderer = null;
	private bool initialized = false;

	private AnimalMover mover;
	private AnimalSoundPlayer sound;

	public AnimalBox box { get; protected set; }
	public Room currentRoom { get; protected set; }
	public TherapyID nextTherapy { get; protected set; }
	public bool discharged = false;
	public CamOrbitInfo orbit { get; protected set; }
	public ExaminationAreas examinationAreas { get; protected set; }
	public AnimalObjects animalObjects { get; protected set; }

	protected AnimalExtension[] extensions;
	public Sprite icon { get; protected set; }

	#region RewardData

	/// <summary>
	/// Kept from the last GetReportData call so that OnDischarge can check the reported status
	/// levels for quests. It stays null if no report was built.
	/// </summary>
	protected ReportData reportData;

	#endregion

	#region Properties

	public int id { get { return saveData.id; } }
	public string animalName { get { return saveData.name; } }
	public int age { get { return saveData.age; } }
	public bool female { get { return AnimalFactory.IsFemale(type, saveData.variationID); } }
	public int variation { get { return saveData.variationID; } }
	public DiseaseID disease { get { return saveData.disease; } }
	public int diseasePhase { get { return saveData.diseasePhase; } }
	public int treatCount { get { return saveData.treatCount; } }
	public int strokeCount { get { return saveData.strokeCount; } }
	public float foodQuality { get { return saveData.foodQuality; } }
	public float cleanValue { get { return saveData.statusClean; } }
	public bool fresh { get { return saveData.fresh; } }
	public bool healed { get { return saveData.healed; } }

	public int statusFood { get { return Balancing.GetFoodQualityStatusLevel(saveData.foodQuality); } }
	/// <summary>
	/// Care counts strokes plus treats, and the animal currently chosen as the personal helper gets
	/// 10 extra.
	/// </summary>
	public int statusCare { get { return Balancing.GetCareStatusLevel(saveData.strokeCount + saveData.treatCount + (id == Helpers.helperAnimalID ? 10 : 0)); } }
	
	/// <summary>
	/// Level derived from the mean of the food, water and clean statuses.
	/// </summary>
	public int statusCondition { get { return Balancing.GetConditionStatusLevel(GetOverallCondition()); } }
	/// <summary>
	/// Comfort follows the furniture level of the box and counts as level 0 when the animal has no
	/// box.
	/// </summary>
	public int statusComfort { get { return Balancing.GetComfortStatusLevelByFurnitureLevel(box != null ? box.level : 0); } }
	/// <summary>
	/// Number of supplies (food, water, clean, so 0..3) that were available in the last Consume
	/// call.
	/// </summary>
	public int conditionPositives { get; protected set; }

	#endregion

	#region Start/Dispose
	/// <summary>
	/// Subscribes to the shared timer tick. OnDestroy removes the handler again, so a destroyed
	/// animal is no longer updated.
	/// </summary>
	public void Awake()
	{
		Init();
		Timer.onUpdate += OnUpdate;
	}

	public void OnDestroy()
	{
		Timer.onUpdate -= OnUpdate;
	}

	/// <summary>
	/// Mover and sound start disabled, the orbit marker and every symptom extension start hidden,
	/// and SetSaveData, the presence change and UpdateSymptoms switch them on later. The flag makes
	/// repeated calls do nothing.
	/// </summary>
	private void Init()
	{
		if(initialized)
			return;

		mover = GetComponent<AnimalMover>();
		mover.enabled = false;
		sound = GetComponent<AnimalSoundPlayer>();
		sound.enabled = false;

		orbit = GetComponentInChildren<CamOrbitInfo>(true);
		if(orbit != null)
			orbit.gameObject.SetActive(false);

		examinationAreas = GetComponentInChildren<ExaminationAreas>(true);
		animalObjects = GetComponentInChildren<AnimalObjects>(true);

		extensions = GetComponentsInChildren<AnimalExtension>(true);
		for (int i = 0; i < extensions.Length; i++)
			extensions[i].gameObject.SetActive(false);

		initialized = true;
	}
	#endregion

	#region Update

	private void OnUpdate(float _dTime)
	{
		// Nothing happens until SetRoom has placed the animal somewhere.
		if (currentRoom == null) return;

		// Supplies and the wait countdown only run while the current room is the animal's own box.
		// In any other room time passes with no effect.
		if (box == currentRoom)
		{
			Consume(_dTime);

			// The countdown is scaled by the furniture's medication factor. With a factor of 2 and
			// a tick of 0.5 s, 1 s is removed, so a 60 s wait finishes after 30 s.
			if(saveData.statusWait > 0 && Diseases.GetType(nextTherapy) == TherapyType.wait)
			{
				saveData.statusWait -= _dTime * currentRoom.currentFurniture.durationFactorMedication;
				if(saveData.statusWait <= 0)
					OnTherapy(false);
			}
			else if(saveData.statusWait <= 0 && IsHelperTherapyPossible())
			{
				// Once no wait is pending, the personal helper has its next therapy applied
				// automatically whenever the facility can perform it.
				OnTherapy(true);
			}
		}
	}

	/// <summary>
	/// For each of food, water and clean, it asks the box to use an amount equal to the animal
	/// type's consume factor times _dTime. On success the status rises by the increase factor and
	/// conditionPositives goes up by one; otherwise the status falls by the decrease factor. Every
	/// result is clamped to 0..1. The default _dTime of 0 only refreshes conditionPositives.
	/// </summary>
	public void Consume(float _dTime = 0f)
	{
		if (box != currentRoom || box == null)
			return;

		// Reset each call, so the count only reflects the current tick.
		conditionPositives = 0;

		if(box.Consume(RoomEquipmentType.food, AnimalFactory.animalInfos[(int)type].factorsFood.consumeFactor * _dTime))
		{
			saveData.statusFood = Mathf.Clamp01(saveData.statusFood + AnimalFactory.animalInfos[(int)type].factorsFood.statusIncreaseFactor * _dTime);
			++conditionPositives;
		}
		else
		{
			saveData.statusFood = Mathf.Clamp01(saveData.statusFood - AnimalFactory.animalInfos[(int)type].factorsFood.statusDecreaseFactor * _dTime);
		}

		if (box.Consume(RoomEquipmentType.water, AnimalFactory.animalInfos[(int)type].factorsWater.consumeFactor * _dTime))
		{
			saveData.statusWater = Mathf.Clamp01(saveData.statusWater + AnimalFactory.animalInfos[(int)type].factorsWater.statusIncreaseFactor * _dTime);
			++conditionPositives;
		}
		else
		{
			saveData.statusWater = Mathf.Clamp01(saveData.statusWater - AnimalFactory.animalInfos[(int)type].factorsWater.statusDecreaseFactor * _dTime);
		}

		// Cleaning use is also scaled by the furniture's clean duration factor, unlike food and
		// water.
		if (box.Consume(RoomEquipmentType.clean, AnimalFactory.animalInfos[(int)type].factorsClean.consumeFactor * currentRoom.currentFurniture.durationFactorClean * _dTime))
		{
			saveData.statusClean = Mathf.Clamp01(saveData.statusClean + AnimalFactory.animalInfos[(int)type].factorsClean.statusIncreaseFactor * _dTime);
			++conditionPositives;
		}
		else
		{
			saveData.statusClean = Mathf.Clamp01(saveData.statusClean - AnimalFactory.animalInfos[(int)type].factorsClean.statusDecreaseFactor * _dTime);
		}
	}

	#endregion

	/// <summary>
	/// Reports quests for full status levels (3 for care, comfort and food, 6 for condition) from
	/// the last built report. It then empties the food and water equipment, puts one standard
	/// cleaning item back, frees the room and portrait, and informs the helpers. Finally it saves
	/// the game.
	/// </summary>
	public void OnDischarge()
	{
		if (reportData != null)
		{
			if (reportData.statusCare == 3)
				QuestSystem.OnAction(ActionType.status_full_care, this);
			if (reportData.statusComfort == 3)
				QuestSystem.OnAction(ActionType.status_full_comfort, this);
			if (reportData.statusFood == 3)
				QuestSystem.OnAction(ActionType.status_full_food, this);
			if(reportData.statusCondition == 6)
				QuestSystem.OnAction(ActionType.status_full_condition, this);
		}

		// clear
		if (box != null && box.currentFurniture.equipments[(int)RoomEquipmentType.food] != null)
			box.currentFurniture.equipments[(int)RoomEquipmentType.food].Clear(true);

		if (box != null && box.currentFurniture.equipments[(int)RoomEquipmentType.water] != null)
			box.currentFurniture.equipments[(int)RoomEquipmentType.water].Clear(true);

		if (box != null && box.currentFurniture.equipments[(int)RoomEquipmentType.clean] != null)
			box.currentFurniture.equipments[(int)RoomEquipmentType.clean].SetItem(Inventory.GetItem(ItemVariation.clean_std), 1);

		// Needs currentRoom to be set, because it is dereferenced here without a check.
		currentRoom.SetAnimal(null, false);

		PhotoStudio.DeleteIcon(saveData.id, AnimalPhotoType.portrait);
		ActionButtons.UpdateButtons(true);
		Helpers.OnAnimalDischarged(saveData.id);

		if (saveData.healed)
			QuestSystem.OnAction(ActionType.heal, type, disease, TherapyType.undef);

		// Postcards.OnAnimalDischarge returning true keeps the object alive; otherwise it is
		// destroyed here.
		if (!Postcards.OnAnimalDischarge(this, false))
			Destroy(gameObject);

		Game.Save();
	}

	/// <summary>
	/// Reparents the animal and lets the mover place it at the target. box and saveData.box change
	/// only when the new room is a box, so a visit to another room keeps the box for the trip back.
	/// Clearing fresh marks the animal as having been placed.
	/// </summary>
	public void SetRoom(Room _room, AnimalTarget _target)
	{
		currentRoom = _room;

		transform.SetParent(_room.transform, false);

		GetComponent<AnimalMover>().SetRoom(_room.roomType, _target);

		if (currentRoom.roomType == RoomType.box)
		{
			box = (AnimalBox)_room;

			saveData.box = box.id;
		}


		if (currentRoom.indicator != null)
			currentRoom.indicator.SetTherapy(Diseases.GetType(nextTherapy));

		saveData.fresh = false;
	}

	public void SetToTarget(AnimalTarget _target)
	{
		GetComponent<AnimalMover>().SetToTarget(_target);
	}

	/// <summary>
	/// Takes over the record and derives the pending therapy and symptoms from disease and phase.
	/// nextTherapy becomes undef when that phase has no therapy. A saved box id of 0 or more
	/// restores the box reference.
	/// </summary>
	public void SetSaveData(AnimalSaveData _data)
	{
		saveData = _data;

		Therapy therapy = Diseases.GetTherapy(saveData.disease, saveData.diseasePhase);
		nextTherapy = therapy != null ? therapy.id : TherapyID.undef;
		curSymptoms = new ReadOnlyCollection<Symptom>(Diseases.GetSymptoms(saveData.disease, saveData.diseasePhase));
		mover.enabled = true;
		mover.SetSymptoms(curSymptoms);
		UpdateSymptoms();

		if(saveData.box >= 0)
			box = (AnimalBox)Facility.GetRoom(saveData.box);
	}

	public void SetIcon(Sprite _icon)
	{
		icon = _icon;
	}

	public void OnPhotoDone()
	{
		mover.SetSymptoms(curSymptoms);
	}

	/// <summary>
	/// A treat adds its quality, rounded, to treatCount (2.6 adds 3) and is the only case that
	/// returns true. Food adds to the quality average. Water and clean only report quests. Any
	/// other item type plays the item animation. When fromHelper is set, quest reports are skipped,
	/// as is the animation for treats.
	/// </summary>
	public virtual bool OnItem(Item _item, Vector3 _pos2D, bool fromHelper = false)
	{
		switch (_item.type)
		{
			case ItemType.treat:
				saveData.treatCount += Mathf.RoundToInt(_item.quality);
				if (!fromHelper)
					mover.OnTrigger(MoverTigger.item);
				if (!fromHelper)
					QuestSystem.OnAction(ActionType.treats, this);
				return true;

			case ItemType.food:
				saveData.foodQualitySum += _item.quality;
				++saveData.foodCount;
				if (!fromHelper)
					QuestSystem.OnAction(ActionType.feed, this);
				return false;

			case ItemType.water:
				if (!fromHelper)
					QuestSystem.OnAction(ActionType.water, this);
				break;

			case ItemType.clean:
				if (!fromHelper)
					QuestSystem.OnAction(ActionType.clean, this);
				break;

			default:
				mover.OnTrigger(MoverTigger.item);
				break;
		}
		return false;
	}

	public AnimalSaveData GetSaveData()
	{
		return saveData;
	}

	/// <summary>
	/// Resets the mover into the room and reapplies symptom animations, and plays sounds only while
	/// the player is present.
	/// </summary>
	public void OnPayerPresensChanged(bool _present)
	{
		mover.OnPayerPresensChanged(currentRoom, _present);
		mover.SetSymptoms(curSymptoms);
		sound.enabled = _present;
	}

	public void OnAnimation(AnimalState _type, bool _finished)
	{
		if (currentRoom != null && currentRoom.roomType == RoomType.box) { }
	}

	public void OnReadyForInteraction()
	{
		if (currentRoom != null && currentRoom.roomType == RoomType.box) { }
	}

	/// <summary>
	/// A wait therapy needs no minigame. The animal is only sent to a box when the current room
	/// cannot host the wait. Other therapies start a minigame for the selected room's animal,
	/// falling back to the report when the facility cannot do its next therapy.
	/// </summary>
	public void OnTherapyButton()
	{
		if (Diseases.GetType(nextTherapy) == TherapyType.wait)
		{
			if (!Diseases.therapies[(int)nextTherapy].CheckRoom(currentRoom))
				TeleportToBox(null, true);
		}
		else
			MinigameManager.StartMinigame(Facility.IsNextTherapyPossibile(Room.selected.animal)? Room.selected.animal.nextTherapy : TherapyID.report);
	}

	#region Game Interaction

	/// <summary>
	/// With no box and _setIfNull set, it claims the first empty box of its family. Without a box
	/// it goes to the first empty reception room instead.
	/// </summary>
	public void TeleportToBox(System.Action<bool> _callback, bool _setIfNull)
	{
		if(box == null && _setIfNull)
			box = (AnimalBox)Facility.FindFirstRoomOfType(RoomType.box, family, RoomSearchParameter.onlyEmpty, true);

		if (box != null)
			Facility.TeleportTo(box, this, _callback);
		else
			Facility.TeleportTo(Facility.FindFirstRoomOfType(RoomType.reception, family, RoomSearchParameter.onlyEmpty, true), this, _callback);
	}

	/// <summary>
	/// While a minigame runs, the animator's minigame index is set, and finishing resets it to -1.
	/// A successful minigame while the report is pending unlocks the disease's lexicon entry. A
	/// finished minigame that failed, or that was not the pending therapy or a discharge, only
	/// refreshes symptoms and returns false. A finished match advances the therapy, and an
	/// unfinished minigame returns true.
	/// </summary>
	public bool OnMinigame(TherapyID _therapy, bool _finished, bool _success, int _animatorMinigame = -1)
	{
		mover.SetMinigame(_finished ? -1 : _animatorMinigame);
		if (_success && nextTherapy == TherapyID.report)
			Lexicon.UnlockID(Diseases.diseases[(int)saveData.disease].lexiconID.ToString(), false);
		if (_success && _finished && _therapy == TherapyID.report)
			nextTherapy = TherapyID.report;

		// && binds tighter than ||, so this reads as (wrong therapy and not discharge) or failure.
		if (_finished && (nextTherapy != _therapy && _therapy != TherapyID.discharge || !_success))
		{
			UpdateSymptoms();
			return false;
		}
		return _finished ? OnTherapy(false) : true;
	}

	public void LeaveMinigameState(bool _gotoBox = false)
	{
		if (_gotoBox)
			BackToBox();
		else
			mover.SetMinigame(-1);
	}

	/// <summary>
	/// An animal without a box that already sits in reception stays there. Otherwise it prefers an
	/// empty reception room and only then claims an empty box. If neither exists it stays where it
	/// is, but the minigame index is still reset.
	/// </summary>
	public void BackToBox()
	{
		if (box == null && currentRoom != null && currentRoom.roomType == RoomType.reception)
			return;

		if (box == null)
		{
			Room room = Facility.FindFirstRoomOfType(RoomType.reception, family, RoomSearchParameter.onlyEmpty, true);
			if(room != null)
			{
				room.SetAnimal(this, false);
				mover.SetMinigame(-1);
				return;
			}
		}

		if (box == null)
			box = (AnimalBox)Facility.FindFirstRoomOfType(RoomType.box, family, RoomSearchParameter.onlyEmpty, true);

		if(box != null)
			box.SetAnimal(this, false);

		mover.SetMinigame(-1);
	}

	/// <summary>
	/// Advances to the next therapy and returns true in every path. A pending report becomes
	/// discharge, and the phase is raised only for a healed animal. Otherwise the phase goes up by
	/// one and the therapy for that phase is looked up; no therapy means discharge, and reaching
	/// the report marks the animal healed.
	/// </summary>
	protected bool OnTherapy(bool _byHelper)
	{

		if (nextTherapy == TherapyID.undef)
			return true;

		// Reported before advancing, so the quest sees the therapy that was just completed.
		QuestSystem.OnAction(ActionType.therapy, type, disease, Diseases.GetType(nextTherapy));

		// Only active treatments count as a treatment action; care, examinations, waits and
		// discharges do not.
		switch (Diseases.GetType(nextTherapy))
		{
			case TherapyType.undef:
			case TherapyType.none:
			case TherapyType.care:
			case TherapyType.examination:
			case TherapyType.wait:
			case TherapyType.discharge:
				break;
			default:
				QuestSystem.OnAction(ActionType.treatment, this);
				break;
		}

		if (nextTherapy == TherapyID.report)
		{
			if(saveData.healed)
				saveData.diseasePhase++;

			nextTherapy = TherapyID.discharge;
		}
		else
		{
			Therapy nextT = Diseases.GetTherapy(saveData.disease, ++saveData.diseasePhase);
			if (nextT == null)
			{
				nextTherapy = TherapyID.discharge;
			}
			else
			{
				nextTherapy = nextT.id;
			}

			if (nextTherapy == TherapyID.report)
				saveData.healed = true;
		}

		if (nextTherapy != TherapyID.undef)
		{
			curSymptoms = new ReadOnlyCollection<Symptom>(Diseases.GetSymptoms(saveData.disease, saveData.diseasePhase));
			mover.SetSymptoms(curSymptoms);
			UpdateSymptoms();
			// A wait starts its countdown, at only 1 s when skipping is on in editor mode.
			// Otherwise a helper animal recurses straight into the next therapy, which repeats
			// until a wait, the report, a discharge or an unavailable therapy stops it.
			if (Diseases.GetType(nextTherapy) == TherapyType.wait)
				saveData.statusWait = Game.editorMode && Diseases.skipWaitInEditor ? 1 : Diseases.therapies[(int)nextTherapy].duration;
			else if (IsHelperTherapyPossible())
				OnTherapy(true);
            else if(currentRoom.indicator != null)
                currentRoom.indicator.SetTherapy(Diseases.GetType(nextTherapy));
        }

        ActionButtons.UpdateButtons(true);
		return true;
	}

	public bool IsOutsideBox()
	{
		return mover.mode != AnimalMode.inside;
	}

	public bool IsReady()
	{
		return mover.IsReady();
	}

	/// <summary>
	/// Mean of the three statuses, so it stays within 0..1. For example, 0.9, 0.6 and 0.3 give 0.6.
	/// </summary>
	public float GetOverallCondition()
	{
		return (saveData.statusFood + saveData.statusWater + saveData.statusClean) / 3f;
	}

	public void SetStroke(bool _stroke)
	{
		mover.SetStroke(_stroke);
	}

	public void OnStrokeDone()
	{
		++saveData.strokeCount;
	}

	/// <summary>
	/// The material depends on type, variation and the full symptom list. Each extension is shown
	/// only while its symptom is current.
	/// </summary>
	protected void UpdateSymptoms()
	{
		mainRenderer.material = AnimalFactory.GetMaterial(saveData.type, saveData.variationID, curSymptoms);
		for (int i = 0; i < extensions.Length; i++)
			extensions[i].gameObject.SetActive(curSymptoms.Contains(extensions[i].type));
	}

	/// <summary>
	/// Leaves the material unchanged and returns false when no material exists for the symptom.
	/// </summary>
	public bool SetSymptomMaterial(Symptom _symptom)
	{
		Material mat = AnimalFactory.GetMaterial(saveData.type, saveData.variationID, _symptom);
		if (mat == null)
			return false;
		mainRenderer.material = AnimalFactory.GetMaterial(saveData.type, saveData.variationID, _symptom);
		return true;
	}

	public void SetExtensionActive(Symptom _type, bool _active)
	{
		for (int i = 0; i < extensions.Length; i++)
			if(extensions[i].type == _type && extensions[i].gameObject != null)
				extensions[i].gameObject.SetActive(_active);
	}

	public void SetTrigger(MoverTigger _trigger, bool _set)
	{
		mover.OnTrigger(_trigger, _set);
	}

	public void SetSpeed(float _speedValue, float _speedAnimator)
	{
		mover.SetSpeed(_speedValue, _speedAnimator);
	}

	#endregion

	#region Report

	/// <summary>
	/// Builds a fresh report on every call, which also replaces the cached reportData.
	/// </summary>
	public int GetDischargeReward()
	{
		return GetReportData().GetCoinsTotal();
	}

	/// <summary>
	/// Base coins come from animalDischargeHealed for healed and animalDischargeReferral otherwise.
	/// Status coins and postcard value are set only when the animal had a box and stay zero otherwise.
	/// </summary>
	public ReportData GetReportData()
	{
		reportData = new ReportData();
		reportData.coinsBase = RewardData.GetCoins(healed ? RewardOrigin.animalDischargeHealed : RewardOrigin.animalDischargeReferral);
		reportData.therapies = Diseases.GetCompletedSpecialIcons(saveData.disease, saveData.diseasePhase);
		reportData.usedBox = box != null;
		if (reportData.usedBox)
		{
			reportData.personalHelper = Helpers.helperAnimalID == saveData.id;

			// Counts as positive when at least two of the three supplies were available on the
			// last Consume.
			reportData.conditionTrendPositive = conditionPositives > 1;

			reportData.statusFood = statusFood;
			reportData.coinsFood = RewardData.GetCoins(RewardOrigin.foodQuality, reportData.statusFood);

			reportData.statusCare = statusCare;
			reportData.coinsCare = RewardData.GetCoins(RewardOrigin.care, reportData.statusCare);

			reportData.statusCondition = statusCondition;
			reportData.coinsCondition = RewardData.GetCoins(RewardOrigin.condition, reportData.statusCondition);

			reportData.statusComfort = statusComfort;
			reportData.coinsComfort = RewardData.GetCoins(RewardOrigin.comfort, reportData.statusComfort);

			// Only non-preventive diseases whose therapies are done (next is undef, report or
			// discharge) get a postcard value. It is the mean of food quality relative to the
			// maximum, overall condition, and care clamped to 0..1. Full food, a condition of 0.6
			// and full care give about 0.87.
			if (Diseases.diseases[(int)saveData.disease].diagnosisType != DiagnosisType.preventive
				&& (nextTherapy == TherapyID.undef || nextTherapy == TherapyID.report || nextTherapy == TherapyID.discharge))
				reportData.postcardValue = (saveData.foodQuality / Balancing.maxFoodQuality + GetOverallCondition() + Mathf.Clamp01((saveData.strokeCount + saveData.treatCount) / Balancing.maxCare)) / 3f;
			else
				reportData.postcardValue = 0;
		}
		return reportData;
	}
	#endregion

	#region Helper

	/// <summary>
	/// True only for the personal helper animal, when its next step is neither report nor discharge
	/// and the facility can perform that therapy for its family.
	/// </summary>
	public bool IsHelperTherapyPossible()
	{
		return Helpers.helperAnimalID == id && nextTherapy != TherapyID.report && nextTherapy != TherapyID.discharge && Facility.IsTherapyPossibile(nextTherapy, family);
	}

	/// <summary>
	/// The personal helper always reports 2. Other animals report strokes plus treats over the care
	/// maximum, without clamping.
	/// </summary>
	public float GetRelCareState()
	{
		return id == Helpers.helperAnimalID ? 2f :       // care maximum for the personal helper
			(saveData.strokeCount + saveData.treatCount) / Balancing.maxCare;
	}

	#endregion
}
