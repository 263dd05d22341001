using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// M13: a drag turns the animal, a tap beside it examines nothing, the relevant area tapped on
/// the animal is examined with the item it needs; the diagnosis follows on the clipboard, and
/// closing it goes on to the next therapy.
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
		Vector2 beside = (Vector2)Camera.main.WorldToScreenPoint(patient.transform.position) + new Vector2(Screen.width * -0.3f, 0f);
		Vector3 camera = Camera.main.transform.position;
		Swipe(new Vector2[]{ beside, beside - new Vector2(Screen.width * 0.15f, 0f) });
		Assert.True(Vector3.Distance(camera, Camera.main.transform.position) > 1f, "the animal did not turn");
		camera = Camera.main.transform.position;
		Tap(beside);
		Session.Seconds(1f);
		Assert.Equal(camera, Camera.main.transform.position);
		Tap(Over(patient));
		Assert.True(Session.Until(() => MainScene.inventory.GetComponentInChildren<Slot>() != null, 2f), "the camera did not zoom in on the back");
		Assert.False(patient.examinationAreas.WasFound(AnimalObjectPosition.back));
		DragItem(ItemVariation.magnifier_std, Over(patient));
		Assert.True(Session.Until(() => UISystem.currentState == UIStateID.clipboard && !UISystem.IsTransitionActive() && UIRewards.isEmpty));
		Assert.True(patient.examinationAreas.WasFound(AnimalObjectPosition.back));
		Assert.Equal(10, PlayerData.playerXP);

		Player.Press("Clipboard/close");
		Assert.True(Session.Until(() => patient.nextTherapy == TherapyID.pickTick_back));
	}
}
