using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// M10: the probe turned until the image matches and lifted finishes the ultrasonic; lifted at
/// another turn, it goes on.
/// </summary>
public class UltrasonicTests : MinigameTest
{
	[Fact]
	public void TheProbeLiftedWhereTheImageMatchesFinishesTheUltrasonic()
	{
		AnimalData patient = Patient(DiseaseID.G_constipation);
		Player.Press("action_therapy");
		WaitForMinigame(TherapyID.ultrasonic);
		WaitForHelp(MinigameScreenID.ultrasonic);
		Transform plane = patient.animalObjects.GetObjectComponent<CameraTarget>(AnimalObjectType.ultrasonicPosition, AnimalObjectPosition.back).GetComponentInChildren<BoxCollider>().transform;
		Probe(plane, 0.2f);
		Assert.Equal(TherapyID.ultrasonic, patient.nextTherapy);

		Probe(plane, -0.2f);
		Assert.True(Session.Until(() => patient.nextTherapy == TherapyID.report && UIRewards.isEmpty));
		Assert.Equal(10, PlayerData.playerXP);
		Assert.DoesNotContain(Debug.lines, line => line.StartsWith("Error"));
	}

	/// <summary>
	/// Puts the probe down at the height on the plane, holds it there and lifts it.
	/// </summary>
	static void Probe(Transform _plane, float _height)
	{
		Vector2 point = Camera.main.WorldToScreenPoint(_plane.TransformPoint(new Vector3(0f, _height, 0f)));
		Finger(point, true);
		Session.Seconds(0.5f);
		Finger(point, false);
		Session.Seconds(0.5f);
	}
}
