using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// H3 the animal lives in its box and goes out through the open flap; H12 the door opens as it
/// passes.
/// </summary>
public class LifeTests : HospitalTest
{
	[Fact]
	public void TheAnimalWalksInItsBoxAndOutThroughTheOpenFlapAndDoor()
	{
		AnimalData animal = PatientInBox(DiseaseID.G_gastritis);
		Player.Press("action_flap");
		Player.Back();
		Assert.True(Session.Until(() => Room.selected == null, 5f));
		AnimalMover mover = animal.GetComponent<AnimalMover>();
		Door door = animal.box.GetComponentInChildren<Door>();
		bool walked = false;
		Assert.True(Session.Until(() => (walked |= mover.state == AnimalState.walking) && !door.parts[0].activeSelf, 120f), "the animal did not pass the door");
		Assert.True(door.GetComponent<Animator>().GetBool("open"));
		Assert.True(Session.Until(() => mover.mode == AnimalMode.outside, 10f));
		Assert.True(Session.Until(() => door.parts[0].activeSelf, 10f));
	}
}
