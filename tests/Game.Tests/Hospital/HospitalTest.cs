using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// Base of the hospital tests: playing with the first patient arrived, a tap on the scene, a
/// room entered.
/// </summary>
public abstract class HospitalTest : MinigameTest
{
	/// <summary>
	/// The same random draws in every run: the animal's choices are the same.
	/// </summary>
	protected HospitalTest()
	{
		UnityEngine.Random.InitState(7);
	}

	/// <summary>
	/// Starts playing, closes the news and waits for the first patient in the reception.
	/// </summary>
	protected AnimalData FirstPatient()
	{
		Boot();
		StartPlaying();
		Assert.True(Session.Until(() => View.Popup() != "none", 2f));
		Player.Press("close");
		Assert.True(Session.Until(() => Facility.GetAllAnimals(false).Count > 0 && Facility.GetAllAnimals(false)[0].currentRoom != null, 10f), "no patient arrived");
		UntilUnlocked(MainScene.plant);
		return Facility.GetAllAnimals(false)[0];
	}

	/// <summary>
	/// A first patient of the disease (whose first therapy is in a box) taken to its box by the
	/// therapy button; its minigame closed by the back key, the box's room view on screen.
	/// </summary>
	protected AnimalData PatientInBox(DiseaseID _disease)
	{
		AnimalData animal = Patient(_disease);
		Player.Press("action_therapy");
		WaitForMinigame(animal.nextTherapy);
		Player.Back();
		UntilInRoom(animal.box);
		return animal;
	}

	/// <summary>
	/// Plays the medication minigame of the next therapy: the item dragged onto the head.
	/// </summary>
	protected static void GiveMedication(AnimalData _animal, ItemVariation _item)
	{
		Player.Press("action_therapy");
		WaitForMinigame(_animal.nextTherapy);
		DragItem(_item, Over(_animal));
	}

	/// <summary>
	/// A point of the screen where only the scene lies under the finger.
	/// </summary>
	protected static Vector2 SceneSpot()
	{
		for(float x=0.5f; x<1f; x+=0.05f)
		{
			Vector2 point = new Vector2(Screen.width * x, Screen.height * 0.5f);
			if(SceneOnly(point)){
				return point;
			}
		}
		throw new Xunit.Sdk.XunitException("the scene is covered");
	}

	/// <summary>
	/// Runs frames until the room is entered and takes input.
	/// </summary>
	protected static void UntilInRoom(Room _room)
	{
		Assert.True(Session.Until(() => Room.selected == _room && UISystem.currentState == UIStateID.room && !UISystem.IsTransitionActive() && View.Shows(MainScene.actionButtons), 5f), "the room was not entered");
	}
}
