using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// M2: the bandage dropped on the animal, then the finger circles the sphere until the bandage is
/// on and shows on the leg; leaving the sphere starts over.
/// </summary>
public class BandageTests : MinigameTest
{
	[Fact]
	public void CirclingTheSphereThreeTimesPutsTheBandageOn()
	{
		AnimalData patient = Patient(DiseaseID.H_bruise_fore);
		Player.Press("action_therapy");
		WaitForMinigame(TherapyID.bandage_fore);
		DragItem(ItemVariation.bandage_std, Over(patient));
		WaitForHelp(MinigameScreenID.bandage);
		Vector2 centre = Camera.main.WorldToScreenPoint(((MinigameBandage)MinigameManager.activeGame).dockingPoint.Find("sphere").position);
		Swipe(Circle(centre, 0.5f));
		Swipe(new Vector2[]{ centre + new Vector2(50f, 0f), centre + new Vector2(300f, 0f) });
		Assert.Equal(TherapyID.bandage_fore, patient.nextTherapy);

		GameObject bandage = System.Array.Find(patient.GetComponentsInChildren<AnimalExtension>(true), part => part.type == Symptom.mesh_bandage_fore).gameObject;
		Assert.False(bandage.activeSelf);
		Swipe(Circle(centre, 3.5f), 1);
		Assert.True(bandage.activeSelf);
		Assert.True(Session.Until(() => patient.nextTherapy == TherapyID.report && UIRewards.isEmpty));
		Assert.Equal(2 + 10, PlayerData.playerXP);
		Assert.Equal(4, Inventory.GetItem(ItemVariation.bandage_std).count);
		Assert.True(bandage.activeSelf);
	}

	/// <summary>
	/// Points clockwise around the centre, 50 pixels out, for the turns given.
	/// </summary>
	static Vector2[] Circle(Vector2 _centre, float _turns)
	{
		Vector2[] points = new Vector2[Mathf.CeilToInt(_turns * 24f) + 1];
		for(int i=0; i<points.Length; ++i)
		{
			float angle = -i * Mathf.PI / 12f;
			points[i] = _centre + new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * 50f;
		}
		return points;
	}
}
