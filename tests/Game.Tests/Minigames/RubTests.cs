/*
 * Plays the ointment therapy on an eczema patient: after the ointment is dropped on the animal, a
 * one-second rub on the back's docking plane leaves the therapy open, while a 2.5-second rub
 * finishes it.
 */
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// M5: the ointment dropped on the animal, then rubbed long and far enough in one stroke.
/// </summary>
public class RubTests : MinigameTest
{
	[Fact]
	public void TheOintmentRubbedInFinishesTheTherapy()
	{
		AnimalData patient = Patient(DiseaseID.D_eczema);
		Player.Press("action_therapy");
		WaitForMinigame(TherapyID.ointment_back);
		DragItem(ItemVariation.ointment_heal_std, Over(patient));
		GameObject plane = patient.animalObjects.GetObjectComponent<CameraTarget>(AnimalObjectType.rubPosition, AnimalObjectPosition.back).transform.Find("DockingPoint/plane").gameObject;
		WaitForHelp(MinigameScreenID.rub);
		Rub(Over(plane), 1f, 60f);
		// A one-second rub is too short, so this therapy stays the next one.
		Assert.Equal(TherapyID.ointment_back, patient.nextTherapy);
		Rub(Over(plane), 2.5f, 60f);
		Assert.True(Session.Until(() => patient.nextTherapy == TherapyID.report && UIRewards.isEmpty));
		Assert.Equal(2 + 10, PlayerData.playerXP);
		Assert.Equal(4, Inventory.GetItem(ItemVariation.ointment_heal_std).count);
	}
}
