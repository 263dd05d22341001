using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// M6: the shampoo dropped on the animal, then rubbed in long and far enough: the soap bubbles
/// show and go, and so does the dirt.
/// </summary>
public class WashTests : MinigameTest
{
	[Fact]
	public void TheShampooRubbedInWashesTheAnimal()
	{
		AnimalData patient = Patient(DiseaseID.D_dandruff);
		Player.Press("action_therapy");
		WaitForMinigame(TherapyID.wash);
		DragItem(ItemVariation.shampoo_std, Over(patient));
		WaitForHelp(MinigameScreenID.rub);
		Transform dock = patient.animalObjects.GetObjectComponent<CameraTarget>(AnimalObjectType.rubPosition, AnimalObjectPosition.back).transform.Find("DockingPoint");
		GameObject dirt = System.Array.Find(patient.GetComponentsInChildren<AnimalExtension>(true), part => part.type == Symptom.texture_scurf).gameObject;
		Assert.True(dirt.activeSelf);
		Rub(Over(dock.Find("plane").gameObject), 2.5f, 60f);
		Assert.False(dirt.activeSelf);
		Assert.Equal(TherapyID.wash, patient.nextTherapy);
		BubblePosition[] bubbles = dock.GetComponentsInChildren<BubblePosition>(true);
		Assert.True(Session.Until(() => patient.nextTherapy == TherapyID.report && UIRewards.isEmpty));
		Assert.Equal(2 + 10, PlayerData.playerXP);
		Assert.Equal(4, Inventory.GetItem(ItemVariation.shampoo_std).count);
		Assert.All(bubbles, bubble => Assert.Equal(3, (int)bubble.Get("state")));
	}
}
