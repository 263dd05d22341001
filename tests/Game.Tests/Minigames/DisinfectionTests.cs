/*
 * Tests of the disinfection minigame. The full test drops the germicide, waits for the
 * DisinfectionSet on the back's camera target to become active, and then taps every point. A
 * second test builds a lone point to check that Reset clears it for the next round.
 */
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// M3: the germicide dropped on the animal, then every spot dabbed once the camera has arrived.
/// </summary>
public class DisinfectionTests : MinigameTest
{
	[Fact]
	public void EverySpotDabbedAfterTheCameraArrivedFinishesTheDisinfection()
	{
		AnimalData patient = Patient(DiseaseID.D_skinrash);
		Player.Press("action_therapy");
		WaitForMinigame(TherapyID.disinfection_back);
		DragItem(ItemVariation.germicide_std, Over(patient));
		DisinfectionSet set = patient.animalObjects.GetObjectComponent<CameraTarget>(AnimalObjectType.disinfectionPosition, AnimalObjectPosition.back).GetComponentInChildren<DisinfectionSet>(true);
		// This tap comes before the camera has arrived, while the set is not yet active, so it
		// must not count.
		Tap(Camera.main.WorldToScreenPoint(set.points[1].transform.position));
		Assert.False(set.points[1].hit);

		Assert.True(Session.Until(() => set.gameObject.activeInHierarchy, 2f));
		// One more frame after the set activates, before the points take taps.
		Session.Frames(1);
		foreach(DisinfectionPoint point in set.points)
		{
			Tap(Over(point.gameObject));
		}
		Assert.True(Session.Until(() => patient.nextTherapy == TherapyID.report && UIRewards.isEmpty));
		Assert.Equal(2 + 10, PlayerData.playerXP);
		Assert.Equal(4, Inventory.GetItem(ItemVariation.germicide_std).count);
	}

	[Fact]
	public void APointResetForTheNextRoundIsNotHit()
	{
		// Make.Fill prepares a bare DisinfectionPoint, and a BoxCollider is added for Check to act
		// on.
		DisinfectionPoint point = Make.Fill(new GameObject("Point").AddComponent<DisinfectionPoint>());
		Collider collider = point.gameObject.AddComponent<BoxCollider>();
		point.Reset();
		Assert.True(point.Check(collider));
		// Whatever Check did, a second Reset must clear hit and leave the collider enabled.
		point.Reset();
		Assert.False(point.hit);
		Assert.True(collider.enabled);
	}
}
