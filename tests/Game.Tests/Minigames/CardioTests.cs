using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// M8: the treadmill started, sped up level by level and stopped at the last level finishes the
/// cardiogram; a press released off its button is dropped.
/// </summary>
public class CardioTests : MinigameTest
{
	[Fact]
	public void TheTreadmillStartedSpedUpAndStoppedFinishesTheCardiogram()
	{
		AnimalData patient = Patient(DiseaseID.C_heartdisease);
		Player.Press("action_therapy");
		WaitForMinigame(TherapyID.cardiogram);
		Button3D start = Button(Button3DType.cardio_start), speed = Button(Button3DType.cardio_speed), stop = Button(Button3DType.cardio_stop);
		Swipe(new Vector2[]{ Over(start.gameObject), new Vector2(1000f, 650f) });
		Assert.Equal(Button3DState.normal, start.state);

		Tap(Over(start.gameObject));
		Assert.Equal(Button3DState.deactivated, start.state);
		Assert.True(Session.Until(() => speed.state == Button3DState.normal, 2f));
		Tap(Over(speed.gameObject));
		Assert.True(Session.Until(() => stop.state == Button3DState.normal, 2f));
		Tap(Over(stop.gameObject));
		Assert.True(Session.Until(() => patient.nextTherapy == TherapyID.report && UIRewards.isEmpty));
		Assert.Equal(10, PlayerData.playerXP);
	}
}
