using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// M14: stroking the animal long and far enough counts a stroke and pays XP.
/// </summary>
public class StrokeTests : HospitalTest
{
	[Fact]
	public void StrokingTheAnimalCountsAStrokeAndPaysXp()
	{
		AnimalData patient = PatientInBox(DiseaseID.G_heartburn);
		Player.Press("action_stroke");
		WaitForMinigame(TherapyID.stroke);
		Vector2 point = Over(patient);
		Rub(point, 1f);
		Assert.Equal(0, patient.strokeCount);
		Rub(point, 2.5f);
		Assert.Equal(1, patient.strokeCount);
		Assert.True(Session.Until(() => MinigameManager.activeGame == null && UISystem.currentState == UIStateID.room && UIRewards.isEmpty));
		Assert.Equal(5, PlayerData.playerXP);
		Assert.Equal(TherapyID.medication_Antacid, patient.nextTherapy);
	}
}
