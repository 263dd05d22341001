using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// Base of the hospital tests: playing with the first patient arrived, a tap on the scene, a
/// room entered.
/// </summary>
public abstract class HospitalTest : HostTest
{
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
		return Facility.GetAllAnimals(false)[0];
	}

	/// <summary>
	/// A tap with the finger on what the main camera shows at the world position.
	/// </summary>
	protected static void Tap(Vector3 _world)
	{
		Vector3 screen = Camera.main.WorldToScreenPoint(_world);
		Input.SetMouse(screen, true);
		Session.Frames(1);
		Input.SetMouse(screen, false);
		Session.Frames(1);
	}

	/// <summary>
	/// Runs frames until the room is entered and takes input.
	/// </summary>
	protected static void UntilInRoom(Room _room)
	{
		Assert.True(Session.Until(() => Room.selected == _room && UISystem.currentState == UIStateID.room && !UISystem.IsTransitionActive(), 5f), "the room was not entered");
	}
}
