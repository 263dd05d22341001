/*
 * Tests of the clipboard and of therapy progress. Two tests open the clipboard from the action
 * bar. They read its Text fields through the Text helper, or press a step that leads to deco mode
 * in the unbuilt laboratory. A third test gives a medication and then advances session time around
 * Data.waitSeconds to watch the wait end in healing.
 */
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// H7 the clipboard, its step to the unbuilt room; H8 therapies: a medication advances the phase, a
/// wait counts down in the box and the patient is healed with the report next.
/// </summary>
public class TherapyTests : HospitalTest
{
	[Fact]
	public void TheClipboardShowsThePatientsChart()
	{
		AnimalData animal = PatientInBox(DiseaseID.G_gastritis);
		Player.Press("action_clipboard");
		Assert.True(Session.Until(() => UISystem.currentState == UIStateID.clipboard && View.Shows(MainScene.clipboard), 3f));
		Assert.Equal("Patient: " + animal.animalName, Text("txtName"));
		// Below 24 months the age shows in months, otherwise in rounded years. For example 18
		// gives "18 months" and 40 gives 40 / 12 ≈ 3.33, shown as "3 years".
		Assert.Equal(animal.age < 24 ? animal.age + " months" : Mathf.RoundToInt(animal.age / 12f) + " years", Text("txtAge"));
		Assert.Equal("Suspected: " + LocaManager.GetString("DISEASE_G_gastritis"), Text("txtDiagnosis"));
		// Two of the Steps children are not step entries, so four steps mean six children.
		Assert.Equal(4, MainScene.clipboard.transform.Find("Steps").childCount - 2);
		Assert.Equal("5", MainScene.clipboard.transform.Find("costsHelper").GetComponentInChildren<UnityEngine.UI.Text>().text);

		Player.Press("close");
		UntilInRoom(animal.box);
	}

	[Fact]
	public void AStepOfTheClipboardLeadsToTheUnbuiltRoomItNeeds()
	{
		Patient(DiseaseID.D_borreliosis);
		Player.Press("action_clipboard");
		Assert.True(Session.Until(() => UISystem.currentState == UIStateID.clipboard && View.Shows(MainScene.clipboard), 3f));
		// For borreliosis the step at index 1 needs the laboratory, which is still at level 0
		// here.
		Player.Press("Steps/1");
		Room lab = MainScene.Room(RoomType.laboratory);
		Assert.True(Session.Until(() => Room.selected == lab && UISystem.currentState == UIStateID.decoMode && View.StoreShown(), 5f));
		Assert.Equal(0, lab.level);
	}

	[Fact]
	public void AMedicationAdvancesThePhaseAndTheWaitHealsInTheBox()
	{
		AnimalData animal = Patient(DiseaseID.G_heartburn);
		GiveMedication(animal, ItemVariation.antacid_std);
		Assert.True(Session.Until(() => animal.diseasePhase == 1, 5f));
		Assert.Equal(TherapyID.wait_standard, animal.nextTherapy);
		Assert.Same(animal.box, animal.currentRoom);
		Assert.Equal("Diagnosis: Heartburn", Diseases.GetDiagnosisString(animal.disease, animal.diseasePhase));
		Assert.False(animal.healed);

		// The wait counts from the moment the phase turned to 1. Two seconds short of
		// Data.waitSeconds it must still be waiting, and three seconds more pass the end by one.
		// With a wait of 10 seconds, the wait still shows at 8 seconds and the report is next at
		// 11.
		Session.Seconds(Data.waitSeconds - 2f);
		Assert.Equal(TherapyID.wait_standard, animal.nextTherapy);
		Session.Seconds(3f);
		Assert.Equal(TherapyID.report, animal.nextTherapy);
		Assert.True(animal.healed);
	}

	/// <summary>
	/// Looks up a named clipboard field and returns its text. The field must be a UI Text, or the
	/// cast throws.
	/// </summary>
	static string Text(string _field)
	{
		return ((UnityEngine.UI.Text)MainScene.clipboard.Get(_field)).text;
	}
}
