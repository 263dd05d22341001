/*
 * Saving of patients and box equipment across runs. A gastritis patient in its box is fed once,
 * and its name, age and box id are noted. Restart then quits, which saves, and boots again on the
 * same data folder. The reloaded patient and its box must match what was noted.
 */
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// H14: rooms, equipment and patients are saved and come back in the next run.
/// </summary>
public class SaveTests : HospitalTest
{
	[Fact]
	public void ThePatientsAndTheirBoxesEquipmentComeBackInTheNextRun()
	{
		AnimalData animal = PatientInBox(DiseaseID.G_gastritis);
		Player.Press("action_giveFood");
		WaitForMinigame(TherapyID.giveFood);
		DragItem(ItemVariation.food_std, SceneSpot());
		UntilInRoom(animal.box);
		// Read before Restart, so they can be compared with the patient rebuilt from the saved
		// data.
		string name = animal.animalName;
		int age = animal.age;
		int box = animal.box.id;

		Restart();
		StartPlaying();
		AnimalData back = Facility.GetAnimal(0);
		Assert.NotNull(back);
		Assert.Equal(name, back.animalName);
		Assert.Equal(age, back.age);
		Assert.Equal(DiseaseID.G_gastritis, back.disease);
		// Feeding does not advance the disease, so the first therapy is still next.
		Assert.Equal(TherapyID.medication_Antibiotic, back.nextTherapy);
		Assert.Equal(box, back.box.id);
		Assert.Same(back.box, back.currentRoom);
		Assert.Equal(1, back.GetSaveData().foodCount);
		Assert.True(back.box.IsEquipmentFilled(RoomEquipmentType.food));
		// Only food was given, so water must stay unfilled after the reload.
		Assert.False(back.box.IsEquipmentFilled(RoomEquipmentType.water));
		Assert.NotNull(back.icon);
		Assert.Equal(1, MainScene.Room(RoomType.reception).level);
		// Exactly one patient after the reload: the saved one is not doubled.
		Assert.Single(Facility.GetAllAnimals(false));
	}
}
