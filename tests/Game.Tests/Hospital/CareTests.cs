/*
 * Tests an animal's care in its box through the player's actions: a care button starts a minigame,
 * the item is dragged onto the scene, and the bowl, statuses, counts and the box's indicator are
 * read back. Two tests build a bare Indicator or bowl by hand instead of booting the scene. They
 * keep the object inactive until its fields and children are set, so it is complete when
 * activated. The flap test taps over the flap itself.
 */
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// H4 care (and the quest it moves), H5 needs and indicators, H6 the box flap.
/// </summary>
public class CareTests : HospitalTest
{
	/// <summary>
	/// Feeding also completes the care quest, whose reward unlocks the second plant spot.
	/// </summary>
	[Fact]
	public void FoodAndATreatFillTheBowlAndRaiseTheStatuses()
	{
		AnimalData animal = PatientInBox(DiseaseID.G_gastritis);
		Assert.False(animal.box.IsEquipmentFilled(RoomEquipmentType.food));
		Player.Press("action_giveFood");
		WaitForMinigame(TherapyID.giveFood);
		DragItem(ItemVariation.food_std, SceneSpot());
		Assert.True(animal.box.IsEquipmentFilled(RoomEquipmentType.food));
		// One food drag fills the bowl at once and counts one feeding; the food status is compared
		// only after the view is back in the box.
		Assert.Equal(1, animal.GetSaveData().foodCount);
		float food = animal.GetSaveData().statusFood;
		UntilInRoom(animal.box);
		Assert.True(animal.GetSaveData().statusFood > food);

		Player.Press("action_giveTreat");
		WaitForMinigame(TherapyID.giveTreat);
		DragItem(ItemVariation.treat_std, SceneSpot());
		Assert.True(Session.Until(() => animal.treatCount > 0, 5f));
		// A treat raises care and counts as a treat, not as a stroke.
		Assert.Equal(0, animal.GetSaveData().strokeCount);
		Assert.True(animal.statusCare > 0);

		UntilInRoom(animal.box);
		Player.Back();
		Assert.True(Session.Until(() => Room.selected == null && Session.InGame(), 5f));
		Player.Press("quests");
		QuestSlot quest = null;
		// The lambda assigns quest on each poll, so when Until returns true the variable holds the
		// slot of the pool_feed quest.
		Assert.True(Session.Until(() => (quest = System.Array.Find(Object.FindObjectsOfType<QuestSlot>(), _slot => _slot.quest == "pool_feed")) != null, 2f));
		Assert.Equal("1/1", quest.txtProgress.text);
		quest.transform.Find("collect").GetComponent<Click>().Invoke();
		UntilUnlocked(MainScene.questPlant);
		Assert.Equal(2, DecoManager.GetStock(DecoType.plantsindoor, 0));
	}

	[Fact]
	public void NeedsDrainOverTimeAndTheIndicatorShowsTheBiggestLack()
	{
		AnimalData animal = PatientInBox(DiseaseID.G_intestinalparasite);
		float water = animal.GetSaveData().statusWater;
		Session.Seconds(6f);
		Assert.True(animal.GetSaveData().statusWater < water);
		Assert.True(animal.GetSaveData().statusClean > 0.5f);

		Player.Back();
		Assert.True(Session.Until(() => Room.selected == null && Session.InGame(), 5f));
		Session.Frames(10);
		Transform indicator = animal.box.transform.Find("Indicator");
		// In the facility view the medication therapy shows on the indicator while the thirst
		// marker stays off, so a therapy need outranks thirst here.
		Assert.True(indicator.Find("therapy_medication").gameObject.activeSelf);
		Assert.False(indicator.Find("marker_thirst").gameObject.activeSelf);

		// The wait after the medication is no therapy need: thirst wins, shown beside the wait's icon.
		Tap(Camera.main.WorldToScreenPoint(animal.box.transform.Find("Collider").position));
		UntilInRoom(animal.box);
		GiveMedication(animal, ItemVariation.anthelmintic_std);
		Assert.True(Session.Until(() => animal.nextTherapy == TherapyID.wait_standard, 5f));
		UntilInRoom(animal.box);
		Player.Back();
		Assert.True(Session.Until(() => Room.selected == null && Session.InGame(), 5f));
		Session.Frames(10);
		Assert.True(indicator.Find("marker_thirst").gameObject.activeSelf);
		Assert.True(indicator.Find("therapy_wait").gameObject.activeSelf);
		Assert.False(indicator.Find("therapy_medication").gameObject.activeSelf);
	}

	/// <summary>
	/// A therapy cleared to none is no therapy need: no marker for it.
	/// </summary>
	[Fact]
	public void ATherapyClearedToNoneIsNoNeed()
	{
		GameObject obj = new GameObject("Indicator");
		obj.SetActive(false);
		GameObject marker = new GameObject("marker_therapy");
		marker.transform.SetParent(obj.transform, false);
		// The indicator gets one IndicatorInfo tying the therapy type to the marker object before
		// the object is activated.
		Indicator indicator = obj.AddComponent<Indicator>().Set("__indicators", new IndicatorInfo[]{ Serialized.New<IndicatorInfo>("type", IndicatorType.therapy, "indicator", marker) });
		// Adds one TherapyIndicator child per therapy type from undef up to COUNT, named therapy_
		// plus the type, matching the therapy_ children the scene's indicator has.
		for(TherapyType type = TherapyType.undef; type < TherapyType.COUNT; ++type)
		{
			Make.Child<TherapyIndicator>(obj.transform, "therapy_" + type).therapy = type;
		}
		obj.SetActive(true);
		indicator.SetTherapy(TherapyType.medication);
		Assert.True(marker.activeSelf);
		indicator.SetTherapy(TherapyType.none);
		// Clearing to none leaves no need at all, so GetMostImportant gives none and the marker
		// turns off.
		Assert.Equal(IndicatorType.none, indicator.GetMostImportant());
		Assert.False(marker.activeSelf);
	}

	/// <summary>
	/// A food without particles, dropped after one with them, plays the bowl's own particles.
	/// </summary>
	[Fact]
	public void AFoodWithoutParticlesPlaysTheBowlsOwn()
	{
		GameObject bowl = new GameObject("bowl");
		bowl.SetActive(false);
		Animators.Plain(bowl);
		// The bowl's own particles do not play on awake, so isPlaying shows only what SetItem
		// started.
		ParticleSystem own = new GameObject("own").AddComponent<ParticleSystem>().Set("playOnAwake", false);
		own.transform.SetParent(bowl.transform, false);
		RoomEquipment equipment = bowl.AddComponent<RoomEquipment>().Set("__type", RoomEquipmentType.food).Set("__requiredItemType", ItemType.food);
		bowl.SetActive(true);
		GameObject sparkle = EngineHost.NewPrefab("sparkle");
		sparkle.AddComponent<ParticleSystem>().Set("playOnAwake", false);

		// The meat item brings its own particle prefab, so the bowl's particles stay off.
		Assert.True(equipment.SetItem(Serialized.New<Item>("__type", ItemType.food, "__variation", ItemVariation.food_meat, "__particlePrefab", sparkle), 1f, true));
		Assert.False(own.isPlaying);
		Assert.True(equipment.SetItem(Serialized.New<Item>("__type", ItemType.food, "__variation", ItemVariation.food_std), 1f, true));
		// food_std has no particle prefab, so this SetItem plays the bowl's own particles even
		// after an item that had one.
		Assert.True(own.isPlaying);
	}

	[Fact]
	public void TheFlapOpensAndClosesWithTheAnimalInside()
	{
		AnimalData animal = PatientInBox(DiseaseID.G_gastritis);
		AnimalBox box = animal.box;
		BoxFlap flap = box.GetComponentInChildren<BoxFlap>();
		// Each tap over the flap toggles it. The first opens it and sets the animator's open flag,
		// and the second closes it.
		Tap(Over(flap.gameObject));
		Assert.True(box.IsFlapOpen());
		Assert.True(flap.GetComponent<Animator>().GetBool("open"));
		Tap(Over(flap.gameObject));
		Assert.False(box.IsFlapOpen());
	}
}
