/*
 * Follows the first patient from its arrival in the reception: its drawn name, age, disease,
 * diagnosis text and portrait, and the way into and out of rooms by the new-animal event button,
 * the back button and a tap on a room's collider. The last test limits the other box to small cats
 * and the labrador to one disease, then runs twelve seconds to check that no second animal appears
 * and no exception is recorded.
 */
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// H1 a patient arrives, H2 rooms are entered and left.
/// </summary>
public class ArrivalTests : HospitalTest
{
	[Fact]
	public void ANewPatientArrivesWithNameAgeDiseaseAndPortraitInTheReception()
	{
		AnimalData patient = FirstPatient();
		Assert.Contains(patient.animalName, new string[]{ "Max", "Charlie", "Buddy", "Oscar", "Rocky", "Toby", "Jack", "Felix" });
		// InRange includes both bounds, so ages 2 and 59 both pass.
		Assert.InRange(patient.age, 2, 59);
		Assert.Equal(Data.firstDisease, patient.disease);
		Assert.Equal(TherapyID.examination, patient.nextTherapy);
		Assert.Same(MainScene.Room(RoomType.reception), patient.currentRoom);
		Assert.Null(patient.box);
		// With no box, the saved box index is -1.
		Assert.Equal(-1, patient.GetSaveData().box);
		Assert.Equal("Suspected: Tick", Diseases.GetDiagnosisString(patient.disease, patient.diseasePhase));
		Assert.NotNull(patient.icon);
		Assert.True(Session.Until(() => Player.Sees("event_newAnimal"), 5f));
	}

	[Fact]
	public void TheNewAnimalButtonEntersTheReceptionBackLeavesItAndATapEntersAnEmptyBoxInDecoMode()
	{
		AnimalData patient = FirstPatient();
		Assert.True(Session.Until(() => Player.Sees("event_newAnimal"), 5f));
		Player.Press("event_newAnimal");
		UntilInRoom(patient.currentRoom);
		Assert.Contains("ActionButtons", View.VisibleGroups());
		Assert.True(Session.Until(() => Player.Sees("action_therapy"), 3f));
		Assert.False(Player.Sees("event_newAnimal"));

		Player.Back();
		Assert.True(Session.Until(() => Room.selected == null && Session.InGame(), 5f));
		Assert.Equal(CamMode.facility, CamControl.mode);

		Room box = MainScene.Room(RoomType.box);
		// The box is reached by tapping its Collider child, whose world position is turned into a
		// screen point first.
		Tap(Camera.main.WorldToScreenPoint(box.transform.Find("Collider").position));
		Assert.True(Session.Until(() => Room.selected == box && !UISystem.IsTransitionActive(), 5f), "the box was not entered");
		Assert.Equal(UIStateID.decoMode, UISystem.currentState);
	}

	/// <summary>
	/// With the other box only for cats, a dog type with only inpatient diseases has nothing to
	/// draw: no dog is sent.
	/// </summary>
	[Fact]
	public void ADogWithOnlyInpatientDiseasesAndNoBoxForDogsIsNotSent()
	{
		AnimalData animal = PatientInBox(DiseaseID.G_intestinalparasite);
		AnimalBox other = System.Array.Find(MainScene.house.GetComponentsInChildren<AnimalBox>(true), _box => _box != animal.box);
		other.Set("__animalFamilies", new AnimalClass[]{ AnimalClass.small_cat });
		AnimalFactory.animalInfos[(int)AnimalType.labrador].diseases = new DiseaseID[]{ DiseaseID.G_intestinalparasite };
		Session.Seconds(12f);
		Assert.Empty(EngineHost.exceptions);
		Assert.Single(Object.FindObjectsOfType<AnimalData>());
	}
}
