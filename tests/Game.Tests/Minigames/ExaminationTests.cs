using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// M13: the relevant area tapped on the animal is examined; the diagnosis follows on the
/// clipboard, and closing it goes on to the next therapy.
/// </summary>
public class ExaminationTests : MinigameTest
{
	[Fact]
	public void TheTappedAreaIsExaminedAndTheDiagnosisFollows()
	{
		AnimalData patient = Patient(DiseaseID.D_tick_back);
		Player.Press("action_therapy");
		WaitForMinigame(TherapyID.examination);
		Assert.Equal(RoomType.examination, Room.selected.roomType);
		Tap(Over(patient));
		Assert.True(Session.Until(() => UISystem.currentState == UIStateID.clipboard && !UISystem.IsTransitionActive() && UIRewards.isEmpty));
		Assert.True(patient.examinationAreas.WasFound(AnimalObjectPosition.back));
		Assert.Equal(10, PlayerData.playerXP);

		Player.Press("Clipboard/close");
		Assert.True(Session.Until(() => patient.nextTherapy == TherapyID.pickTick_back));
	}
}
