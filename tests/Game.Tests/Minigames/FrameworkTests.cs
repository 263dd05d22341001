/*
 * Tests of the minigame framework. Most tests start from a patient, press the therapy button and
 * wait for the expected minigame. They then either drop items to chain therapies or press back at
 * a given phase, and afterwards check the patient's phase and next therapy. Others check a help
 * screen's anchors, idling without a help screen, and the examination-points option across a
 * Restart.
 */
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// M0: the therapy button starts the next therapy's minigame, success chains the next one in the
/// same room, the back key closes a minigame; the "show examination points" option is toggled and
/// kept in the next run.
/// </summary>
public class FrameworkTests : MinigameTest
{
	[Fact]
	public void TwoTherapiesChainAndTheBackKeyClosesTheThird()
	{
		AnimalData patient = Patient(DiseaseID.G_gastritis);
		Player.Press("action_therapy");
		WaitForMinigame(TherapyID.medication_Antibiotic);
		Assert.Equal(RoomType.box, Room.selected.roomType);
		Assert.Equal(UIStateID.minigame, UISystem.currentState);
		DragItem(ItemVariation.antibiotic_std, Over(patient));

		// Success chains on without leaving the box: antibiotic, then antacid, each raising
		// diseasePhase by one.
		WaitForMinigame(TherapyID.medication_Antacid);
		Assert.Equal(1, patient.diseasePhase);
		DragItem(ItemVariation.antacid_std, Over(patient));

		WaitForMinigame(TherapyID.medication_Painkiller);
		Assert.Equal(2, patient.diseasePhase);
		// Back on the third minigame leaves the painkiller as the next therapy, and the painkiller
		// count stays at 5.
		Player.Back();
		Assert.True(Session.Until(() => MinigameManager.activeGame == null && UISystem.currentState == UIStateID.room && !UISystem.IsTransitionActive()));
		Assert.Equal(TherapyID.medication_Painkiller, patient.nextTherapy);
		Assert.Equal(5, Inventory.GetItem(ItemVariation.painkiller_std).count);
		Assert.True(Session.Until(() => Player.Sees("action_therapy"), 3f));
	}

	[Fact]
	public void TheHelpMovedFromAUIAnchorToASceneAnchorPointsAtTheScene()
	{
		Boot();
		SimpleHelpScreen screen = (SimpleHelpScreen)MinigameUI.screens[(int)MinigameScreenID.xray];
		RectTransform button = Make.Child<RectTransform>(screen.transform, "button");
		Transform start = new GameObject("start").transform, target = new GameObject("target").transform;
		start.position = new Vector3(1f, 0.5f, 2f);
		target.position = new Vector3(-1f, 1f, 2f);
		// The help is first anchored to UI transforms, then reset to scene transforms. The scene
		// points' UI positions must replace the earlier ones.
		screen.SetHelp(button, button, false);
		screen.SetHelp(start, target, true);
		Assert.Equal(UISystem.GetUIPosition(start.position), screen.posStart);
		Assert.Equal(UISystem.GetUIPosition(target.position), screen.posTarget);
	}

	[Fact]
	public void TheBackKeyWhileTheCameraReturnsKeepsTheTherapyDone()
	{
		AnimalData patient = Patient(DiseaseID.G_gastritis);
		Player.Press("action_therapy");
		WaitForMinigame(TherapyID.medication_Antibiotic);
		DragItem(ItemVariation.antibiotic_std, Over(patient));
		// Back is pressed only once the minigame waits for the camera to return, after the
		// medication has taken effect.
		Assert.True(Session.Until(() => (MinigamePhase)MinigameManager.activeGame.Get("phase") == MinigamePhase.waitForCamBack));
		Player.Back();
		Assert.True(Session.Until(() => MinigameManager.activeGame == null && !UISystem.IsTransitionActive()));
		Assert.Equal(1, patient.diseasePhase);
		Assert.Equal(TherapyID.medication_Antacid, patient.nextTherapy);
	}

	[Fact]
	public void AMinigameWithoutAHelpScreenIdlesPastTheHelpDelay()
	{
		Patient(DiseaseID.G_flatulence);
		((GameObject)Resources.Load(TherapyID.weigh.ToString())).GetComponent<MinigameWeigh>().Set("screenID", MinigameScreenID.none);
		Player.Press("action_therapy");
		WaitForMinigame(TherapyID.weigh);
		// Passing IMinigame.helpDelay by one second must raise no exception in the engine host.
		Session.Seconds(IMinigame.helpDelay + 1f);
		Assert.Empty(EngineHost.exceptions);
	}

	[Fact]
	public void TheExaminationPointsOptionIsToggledAndKeptInTheNextRun()
	{
		Patient(DiseaseID.D_tick_back);
		Player.Press("action_therapy");
		WaitForMinigame(TherapyID.examination);
		Assert.True(MinigameManager.showExaminationPoints);
		// The option starts checked; unchecking it must show the unchecked toggle only.
		Player.Press("toggle_examination_areas/checked");
		Assert.True(Player.Sees("toggle_examination_areas/unchecked") && !Player.Sees("toggle_examination_areas/checked"));

		Restart();
		StartPlaying();
		// After Restart the option keeps its unchecked value.
		Assert.False(MinigameManager.showExaminationPoints);
	}
}
