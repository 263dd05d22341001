using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// H9 the report pays the coins of the sheet (more for better care) and the video's diamonds, its
/// referral leads to the unbuilt room; H10 the discharged patient leaves and the game is saved.
/// </summary>
public class ReportTests : HospitalTest
{
	/// <summary>
	/// The therapy button opens the report; the stamp, offered once the statuses are counted, is
	/// dropped on the sheet.
	/// </summary>
	static Report StampReport()
	{
		Player.Press("action_therapy");
		WaitForMinigame(TherapyID.report);
		Report report = (Report)MinigameUI.screens[(int)MinigameScreenID.report];
		Assert.True(Session.Until(() => Inventory.GetItem(ItemVariation.stamp_std) != null && MainScene.inventory.GetComponentsInChildren<Slot>().Length > 0 && SlotOf(ItemVariation.stamp_std) != null, 10f));
		DragItem(ItemVariation.stamp_std, report.transform.position);
		return report;
	}

	[Fact]
	public void TheHealedPatientsReportPaysItsCoinsAndTheVideosDiamonds()
	{
		AnimalData animal = Patient(DiseaseID.G_intestinalparasite);
		GiveMedication(animal, ItemVariation.anthelmintic_std);
		Assert.True(Session.Until(() => animal.nextTherapy == TherapyID.report, Data.waitSeconds + 5f));
		UntilInRoom(animal.box);
		ReportData uncared = animal.GetReportData();
		Player.Press("action_giveTreat");
		WaitForMinigame(TherapyID.giveTreat);
		DragItem(ItemVariation.treat_std, SceneSpot());
		UntilInRoom(animal.box);

		Report report = StampReport();
		Assert.True(report.indicatorHealed.activeSelf);
		Assert.True(report.stamp.gameObject.activeSelf);
		ReportData data = animal.GetReportData();
		Assert.True(data.usedBox);
		Assert.True(data.statusCare > uncared.statusCare && data.coinsCare > uncared.coinsCare);
		Assert.Equal(data.GetCoinsTotal(), report.GetCoins());
		Player.Press("report_video");
		Assert.Equal(1, report.GetDiamonds());

		int coins = Store.IngameStore.coins;
		Player.Press("report_check");
		Assert.True(Session.Until(() => Store.IngameStore.coins == coins + data.GetCoinsTotal() && Store.IngameStore.diamonds == 1, 10f));
	}

	/// <summary>
	/// D3: the room is built from level 0 through its build item, which deco mode opens.
	/// </summary>
	[Fact]
	public void TheReferralsBuyRoomButtonLeadsToTheUnbuiltRoomsBuildItem()
	{
		Patient(DiseaseID.D_borreliosis);
		Store.IngameStore.AddCoins(500, true);
		Player.Press("action_therapy");
		WaitForMinigame(TherapyID.report);
		Assert.True(((Report)MinigameUI.screens[(int)MinigameScreenID.report]).indicatorReferral.activeSelf);
		Assert.True(Session.Until(() => Player.Sees("report_buyRoom"), 3f));
		Player.Press("report_buyRoom");
		Room lab = MainScene.Room(RoomType.laboratory);
		Assert.True(Session.Until(() => Room.selected == lab && UISystem.currentState == UIStateID.decoMode && View.StoreShown(), 5f));
		Assert.Equal(0, lab.level);
		Player.Press("buy");
		Player.Press("StorePopup/yes");
		Assert.Equal(1, lab.level);
		Assert.Equal(200, Store.IngameStore.coins);
		Assert.False(View.StoreShown());
	}

	[Fact]
	public void TheDischargedPatientLeavesAndTheGameIsSaved()
	{
		AnimalData animal = Patient(DiseaseID.H_mosquitobite);
		Report report = StampReport();
		Assert.True(report.indicatorReferral.activeSelf);
		Player.Press("report_check");
		Assert.True(Session.Until(() => !animal, 15f), "the patient did not leave");
		Assert.Empty(Facility.GetAllAnimals(false));
		Assert.Null(MainScene.Room(RoomType.reception).animal);

		Restart();
		StartPlaying();
		Assert.Empty(Facility.GetAllAnimals(false));
	}
}
