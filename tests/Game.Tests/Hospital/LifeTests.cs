/*
 * Tests of the patient's life in its box. Each one either gets a patient into its box through
 * PatientInBox and then watches the animal's AnimalMover and the box's Door frame by frame with
 * Session.Until, or calls a movement or furniture helper directly. The fixed random seed from
 * HospitalTest gives the animal the same choices in every run.
 */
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
		// The flap is opened first, so the animal can leave the box once the room view is closed.
		Player.Press("action_flap");
		Player.Back();
		// Room.selected turns null when the view is back on the facility, with no room chosen.
		Assert.True(Session.Until(() => Room.selected == null, 5f));
		AnimalMover mover = animal.GetComponent<AnimalMover>();
		Door door = animal.box.GetComponentInChildren<Door>();
		bool walked = false;
		// The |= latches that the mover was walking on at least one frame. By the time the door's
		// first part hides, the animal may already have stopped. The |= has no short-circuit, so
		// the state is read on every frame.
		Assert.True(Session.Until(() => (walked |= mover.state == AnimalState.walking) && !door.parts[0].activeSelf, 120f), "the animal did not pass the door");
		// The door's Animator must still hold "open" on the frame its first part was hidden.
		Assert.True(door.GetComponent<Animator>().GetBool("open"));
		Assert.True(Session.Until(() => mover.mode == AnimalMode.outside, 10f));
		// The door's first part must show again after the animal is outside.
		Assert.True(Session.Until(() => door.parts[0].activeSelf, 10f));
	}

	[Fact]
	public void TheAnimalWalksInABoxWithoutAFlap()
	{
		AnimalData animal = PatientInBox(DiseaseID.G_intestinalparasite);
		// Clearing the box's flap field leaves the animal no way out, so it has to choose targets
		// inside the box.
		animal.box.Set("flap", null);
		Player.Back();
		AnimalMover mover = animal.GetComponent<AnimalMover>();
		// Any last target other than the std and cage kinds proves the animal walked to another
		// spot.
		Assert.True(Session.Until(() => mover.lastTarget.type != AnimalTargetType.std && mover.lastTarget.type != AnimalTargetType.cage, 120f), "the animal did not walk");
	}

	/// <summary>
	/// As on arriving at a target whose orientation counts, facing it already: the turn ends.
	/// </summary>
	[Fact]
	public void ATurnByNoAngleEndsAndATurnTakesTheShortWay()
	{
		AnimalData animal = PatientInBox(DiseaseID.G_intestinalparasite);
		AnimalMover mover = animal.GetComponent<AnimalMover>();
		// Moving to the target it already faces is a turn by no angle, which must end rather than
		// keep the walking state.
		mover.MoveTo(mover.lastTarget, true);
		Assert.True(Session.Until(() => mover.state != AnimalState.walking, 5f), "the animal turns forever");

		MoveData data = new MoveData();
		data.rot = 100f;
		// From 100 to -100 the direct difference is 200 degrees, so the short way is 360 - 200 =
		// 160, checked to three decimals.
		Assert.Equal(160f, data.DiffAngle(-100f), 3);
	}

	[Fact]
	public void TheFurnitureSetOfTheAnimalsTypeWinsOverOneOfItsFamily()
	{
		CompabilityObjects[] sets = new CompabilityObjects[]{
			Serialized.New<CompabilityObjects>("type", AnimalType.labrador, "__AnimalClass", AnimalClass.large_dog),
			Serialized.New<CompabilityObjects>("type", AnimalType.all, "__AnimalClass", AnimalClass.large_dog),
		};
		// Both sets match large_dog, but index 0 names the labrador itself, while index 1 is for
		// type all.
		Assert.Equal(0, CompabilityObjects.GetBestIndex(AnimalType.labrador, AnimalClass.large_dog, sets));
	}
}
