using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// M4: after the examination the pick starts by itself; the tweezers dropped on the animal, then
/// dragged from the start along the line to the target; leaving the line starts over.
/// </summary>
public class PickTests : MinigameTest
{
	[Fact]
	public void AfterTheExaminationTheTweezersDraggedAlongTheLineToTheTargetPickTheTick()
	{
		AnimalData patient = Patient(DiseaseID.D_tick_back);
		Player.Press("action_therapy");
		WaitForMinigame(TherapyID.examination);
		Tap(Over(patient));
		Assert.True(Session.Until(() => MainScene.inventory.GetComponentInChildren<Slot>() != null, 2f));
		DragItem(ItemVariation.magnifier_std, Over(patient));
		Assert.True(Session.Until(() => UISystem.currentState == UIStateID.clipboard && !UISystem.IsTransitionActive() && UIRewards.isEmpty));
		Player.Press("Clipboard/close");
		WaitForMinigame(TherapyID.pickTick_back);
		DragItem(ItemVariation.tweezers_std, Over(patient));
		MinigamePick game = (MinigamePick)MinigameManager.activeGame;
		WaitForHelp(MinigameScreenID.pick);
		Vector2 start = Over(game.colStart.gameObject);
		Vector2 target = Camera.main.WorldToScreenPoint(game.colTarget.transform.position);
		Swipe(new Vector2[]{ start, start + new Vector2(0f, 150f) });
		Assert.True(game.colStart.gameObject.activeInHierarchy);

		Swipe(new Vector2[]{ start, target }, 8);
		Assert.True(Session.Until(() => patient.nextTherapy == TherapyID.report && UIRewards.isEmpty));
		Assert.Equal(20, PlayerData.playerXP);
	}
}
