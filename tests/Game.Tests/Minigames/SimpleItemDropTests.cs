using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// M1: an item dropped on the animal is consumed and pays XP; dropped beside it, it is refused
/// with the bad sound.
/// </summary>
public class SimpleItemDropTests : MinigameTest
{
	[Fact]
	public void TheMedicationDroppedOnTheAnimalIsConsumedAndPaysXp()
	{
		AnimalData patient = Patient(DiseaseID.G_gastritis);
		Player.Press("action_therapy");
		WaitForMinigame(TherapyID.medication_Antibiotic);
		Vector2 beside = new Vector2(1000f, 600f);
		Assert.Null(SceneInput.Raycast(beside, Game.layerMaskAnimal));
		DragItem(ItemVariation.antibiotic_std, beside);
		Assert.Equal(TherapyID.medication_Antibiotic, MinigameManager.activeGame.therapy);
		Assert.Equal(5, Inventory.GetItem(ItemVariation.antibiotic_std).count);
		Assert.Contains("bad", AudioSource.played);

		DragItem(ItemVariation.antibiotic_std, Over(patient));
		Assert.Equal(4, Inventory.GetItem(ItemVariation.antibiotic_std).count);
		Assert.True(Session.Until(() => UIRewards.isEmpty));
		Assert.Equal(10 + 2, PlayerData.playerXP);
		WaitForMinigame(TherapyID.medication_Antacid);
		Assert.Equal(TherapyID.medication_Antacid, patient.nextTherapy);
	}
}
