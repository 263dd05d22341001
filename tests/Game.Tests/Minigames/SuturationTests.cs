using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// M7: the thread dropped on the wound, then three stitches from side to side in one stroke;
/// lifting the finger before starts over.
/// </summary>
public class SuturationTests : MinigameTest
{
	[Fact]
	public void ThreeStitchesInOneStrokeCloseTheWound()
	{
		AnimalData patient = Patient(DiseaseID.H_wound_fore);
		Player.Press("action_therapy");
		WaitForMinigame(TherapyID.suturation_fore);
		DragItem(ItemVariation.thread_std, Over(patient));
		WaitForHelp(MinigameScreenID.suturation);
		Transform dock = patient.animalObjects.GetObjectComponent<CameraTarget>(AnimalObjectType.suturationPosition, AnimalObjectPosition.leg_fore).transform.Find("DockingPoint");
		Vector2 left = Over(dock.Find("Left").gameObject), right = Over(dock.Find("Right").gameObject);
		Swipe(new Vector2[]{ left, right });
		Assert.Equal(0, dock.GetComponentInChildren<Animator>().GetInteger("stitch"));

		Swipe(new Vector2[]{ left, right, left, right });
		Assert.True(Session.Until(() => patient.nextTherapy == TherapyID.report && UIRewards.isEmpty));
		Assert.Equal(10, PlayerData.playerXP);
		Assert.Equal(4, Inventory.GetItem(ItemVariation.thread_std).count);
	}
}
