/*
 * Checks the report and discharge steps of a patient's treatment by driving them as a player
 * would. Each test gets a fresh patient from Patient, reaches the report either through the
 * therapy button or by finishing the spirometry, and then checks the coins, the next therapy, or
 * the patient leaving. OpenReport runs frames until the stamp shows in the inventory bar, so a
 * drag can follow it at once.
 */
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// M15: the stamp dropped on the report and the report closed pay its coins; closed unstamped,
/// it pays nothing and the report stays the next therapy. M16: the healed patient is discharged
/// with the healed effect and leaves.
/// </summary>
public class ReportMinigameTests : MinigameTest
{
	[Fact]
	public void TheStampedReportClosedByTheBackKeyPaysItsCoins()
	{
		AnimalData patient = Patient(DiseaseID.H_mosquitobite);
		Report report = OpenReport();
		// The stamp is dropped at a fixed screen point. The next assertion shows that this point
		// is off the report, so nothing gets stamped.
		DragItem(ItemVariation.stamp_std, new Vector2(1100f, 100f));
		Assert.False(report.stamp.gameObject.activeSelf);
		Player.Back();
		// Closing an unstamped report ends the minigame but leaves the report as the patient's
		// next therapy and pays nothing, so the coins are still zero.
		Assert.True(Session.Until(() => MinigameManager.activeGame == null && UISystem.currentState == UIStateID.room && !UISystem.IsTransitionActive()));
		Assert.Equal(TherapyID.report, patient.nextTherapy);
		Assert.Equal(0, Store.IngameStore.coins);

		report = OpenReport();
		// The coins are read before stamping. Since the balance starts at zero, the later wait for
		// an equal balance shows that exactly this amount was paid once.
		int coins = report.GetCoins();
		Assert.True(coins > 0);
		DragItem(ItemVariation.stamp_std, report.transform.position);
		Assert.True(report.stamp.gameObject.activeSelf);
		Player.Back();
		Assert.True(Session.Until(() => Store.IngameStore.coins == coins));
	}

	[Fact]
	public void TheHealedPatientIsDischargedAndLeaves()
	{
		AnimalData patient = Patient(DiseaseID.I_bronchitis);
		Player.Press("action_therapy");
		WaitForMinigame(TherapyID.spirometry);
		Transform plane = patient.animalObjects.GetObjectComponent<CameraTarget>(AnimalObjectType.spirometryPosition, AnimalObjectPosition.animal).GetComponentInChildren<BoxCollider>().transform;
		// A tap at local height 0.2 on the spirometry plane is the point that SpirometryTests lets
		// go at to finish the test. Here it brings the patient to the report healed.
		Tap(Camera.main.WorldToScreenPoint(plane.TransformPoint(new Vector3(0f, 0.2f, 0f))));
		WaitForMinigame(TherapyID.report);
		Assert.True(patient.healed);
		Report report = (Report)MinigameUI.screens[(int)MinigameScreenID.report];
		// Either the check button or a stamp slot must appear before the drag. Otherwise DragItem
		// finds no slot and throws.
		Assert.True(Session.Until(() => Player.Sees("report_check") || MainScene.inventory.GetComponentsInChildren<Slot>().Length > 0, 10f));
		DragItem(ItemVariation.stamp_std, report.transform.position);
		Player.Press("report_check");
		WaitForMinigame(TherapyID.discharge);
		Assert.True(patient.discharged);
		// Unity adds the "(Clone)" suffix to an instantiated prefab's name, so this is how the
		// healed effect is found.
		Assert.True(Session.Until(() => System.Array.Exists(Object.FindObjectsOfType<Fx>(), fx => fx.name == "FxHealed(Clone)"), 2f));
		// Unity's overloaded bool on an object turns false once it is destroyed, so !patient means
		// the animal's object is gone.
		Assert.True(Session.Until(() => !patient && Session.InGame(), 10f), "the patient did not leave");
		Assert.Empty(Facility.GetAllAnimals(false));
	}

	[Fact]
	public void TheReportClosedWithNoMinigameActiveIsHidden()
	{
		Patient(DiseaseID.H_mosquitobite);
		// The report screen is shown directly while no minigame is active. OnClose must then set
		// the static closed flag and hide the screen itself.
		MinigameUI.SetScreen(MinigameScreenID.report);
		Report report = (Report)MinigameUI.screens[(int)MinigameScreenID.report];
		report.OnClose();
		Assert.True(Report.closed);
		Assert.False(report.gameObject.activeSelf);
	}

	/// <summary>
	/// The therapy button opens the report; runs frames until it offers the stamp.
	/// </summary>
	static Report OpenReport()
	{
		Assert.True(Session.Until(() => Player.Sees("action_therapy"), 3f));
		Player.Press("action_therapy");
		WaitForMinigame(TherapyID.report);
		Assert.True(Session.Until(() => MainScene.inventory.GetComponentsInChildren<Slot>().Length > 0, 10f), "no stamp offered");
		return (Report)MinigameUI.screens[(int)MinigameScreenID.report];
	}
}
