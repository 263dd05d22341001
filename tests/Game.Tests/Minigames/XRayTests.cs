using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// M12: the sensor moved over the target with the arrow buttons (its light turns green there),
/// then the scan takes the picture of the swallowed object; away from the target the scan stays
/// off and the light red.
/// </summary>
public class XRayTests : MinigameTest
{
	[Fact]
	public void TheSensorMovedOverTheTargetScansThePicture()
	{
		AnimalData patient = Patient(DiseaseID.G_foreignobject_swallowed);
		Player.Press("action_therapy");
		WaitForMinigame(TherapyID.xray);
		Assert.Equal(RoomType.xray, Room.selected.roomType);
		Button3D scan = Button(Button3DType.xray_scan);
		Material light = Room.selected.GetSpecialObjectComponent<Projector>(SpecialObjectType.xRayProjector).material;
		Hold(Button3DType.xray_right, 1f);
		Assert.Equal(Button3DState.deactivated, scan.state);
		Assert.Equal(Color.red, light.color);
		Hold(Button3DType.xray_forward, 1f);
		Assert.Equal(Button3DState.normal, scan.state);
		Assert.Equal(Color.green, light.color);

		Tap(Over(scan.gameObject));
		Assert.True(Session.Until(() => patient.nextTherapy == TherapyID.report && UIRewards.isEmpty));
		Assert.Equal(10, PlayerData.playerXP);
		Assert.DoesNotContain(Debug.lines, line => line.StartsWith("Error"));
	}

	static void Hold(Button3DType _type, float _seconds)
	{
		Vector2 point = Over(Button(_type).gameObject);
		Finger(point, true);
		Session.Seconds(_seconds - Session.frameTime);
		Finger(point, false);
	}
}
