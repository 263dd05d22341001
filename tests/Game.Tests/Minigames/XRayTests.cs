using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// M12: the sensor moved over the target with the arrow buttons, then the scan takes the picture;
/// away from the target the scan stays off.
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
		Hold(Button3DType.xray_right, 1f);
		Assert.Equal(Button3DState.deactivated, scan.state);
		Hold(Button3DType.xray_forward, 1f);
		Assert.Equal(Button3DState.normal, scan.state);

		Tap(Over(scan.gameObject));
		Assert.True(Session.Until(() => patient.nextTherapy == TherapyID.report && UIRewards.isEmpty));
		Assert.Equal(10, PlayerData.playerXP);
	}

	static void Hold(Button3DType _type, float _seconds)
	{
		Vector2 point = Over(Button(_type).gameObject);
		Finger(point, true);
		Session.Seconds(_seconds - Session.frameTime);
		Finger(point, false);
	}
}
