/*
 * Checks that the spirometry only finishes when the finger lifts at the target height on the
 * measuring plane. Letting go at a wrong height leaves the therapy and the XP unchanged.
 */
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// M9: the slider moved to the target value and let go finishes the spirometry.
/// </summary>
public class SpirometryTests : MinigameTest
{
	[Fact]
	public void TheSliderLetGoAtTheTargetFinishesTheSpirometry()
	{
		AnimalData patient = Patient(DiseaseID.I_bronchitis);
		Player.Press("action_therapy");
		WaitForMinigame(TherapyID.spirometry);
		Assert.Equal(RoomType.examination, Room.selected.roomType);
		Transform plane = patient.animalObjects.GetObjectComponent<CameraTarget>(AnimalObjectType.spirometryPosition, AnimalObjectPosition.animal).GetComponentInChildren<BoxCollider>().transform;
		Vector2 wrong = Camera.main.WorldToScreenPoint(plane.TransformPoint(new Vector3(0f, 0f, 0f)));
		// Both points come from the plane's local y axis: 0 is the wrong reading and 0.2 is the
		// target. They are turned into screen points through the main camera.
		Vector2 right = Camera.main.WorldToScreenPoint(plane.TransformPoint(new Vector3(0f, 0.2f, 0f)));
		// Both points must be free of UI, or the swipes would not reach the scene input.
		Assert.True(SceneOnly(wrong) && SceneOnly(right));
		Swipe(new Vector2[]{ right, wrong });
		Assert.Equal(TherapyID.spirometry, patient.nextTherapy);
		Assert.Equal(0, PlayerData.playerXP);

		Swipe(new Vector2[]{ wrong, right });
		Assert.True(Session.Until(() => patient.nextTherapy == TherapyID.report && UIRewards.isEmpty));
		Assert.Equal(10, PlayerData.playerXP);
	}
}
