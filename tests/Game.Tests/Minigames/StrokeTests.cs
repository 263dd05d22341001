using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// M14: stroking the animal long and far enough counts a stroke and pays XP.
/// </summary>
public class StrokeTests : MinigameTest
{
	[Fact]
	public void StrokingTheAnimalCountsAStrokeAndPaysXp()
	{
		AnimalData patient = Patient(DiseaseID.G_heartburn);
		Player.Press("action_therapy");
		Assert.True(Session.Until(() => Room.selected != null && Room.selected.roomType == RoomType.box && UISystem.currentState == UIStateID.room && !UISystem.IsTransitionActive()));
		Player.Press("action_stroke");
		WaitForMinigame(TherapyID.stroke);
		Vector2 point = Over(patient);
		Rub(point, 1f);
		Assert.Equal(0, patient.strokeCount);
		Rub(point, 2.5f);
		Assert.Equal(1, patient.strokeCount);
		Assert.True(Session.Until(() => MinigameManager.activeGame == null && UISystem.currentState == UIStateID.room && UIRewards.isEmpty));
		Assert.Equal(5, PlayerData.playerXP);
		Assert.Equal(TherapyID.wait_standard, patient.nextTherapy);
	}
}
