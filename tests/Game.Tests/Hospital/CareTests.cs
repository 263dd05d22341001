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
		Assert.Equal(1, animal.GetSaveData().foodCount);
		float food = animal.GetSaveData().statusFood;
		UntilInRoom(animal.box);
		Assert.True(animal.GetSaveData().statusFood > food);

		Player.Press("action_giveTreat");
		WaitForMinigame(TherapyID.giveTreat);
		DragItem(ItemVariation.treat_std, SceneSpot());
		Assert.True(Session.Until(() => animal.treatCount > 0, 5f));
		Assert.Equal(0, animal.GetSaveData().strokeCount);
		Assert.True(animal.statusCare > 0);

		UntilInRoom(animal.box);
		Player.Back();
		Assert.True(Session.Until(() => Room.selected == null && Session.InGame(), 5f));
		Player.Press("quests");
		QuestSlot quest = null;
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

	[Fact]
	public void TheFlapOpensAndClosesWithTheAnimalInside()
	{
		AnimalData animal = PatientInBox(DiseaseID.G_gastritis);
		AnimalBox box = animal.box;
		BoxFlap flap = box.GetComponentInChildren<BoxFlap>();
		Tap(Over(flap.gameObject));
		Assert.True(box.IsFlapOpen());
		Assert.True(flap.GetComponent<Animator>().GetBool("open"));
		Tap(Over(flap.gameObject));
		Assert.False(box.IsFlapOpen());
	}
}
