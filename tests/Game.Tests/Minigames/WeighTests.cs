using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// M11: the scale balanced at the animal's weight finishes the weigh; idle help shows whichever
/// side the slider is off.
/// </summary>
public class WeighTests : MinigameTest
{
	[Fact]
	public void TheSliderMovedUntilTheScaleBalancesFinishesTheWeigh()
	{
		AnimalData patient = Patient(DiseaseID.G_flatulence);
		Transform plane = StartWeigh();
		GameObject green = ((GameObject[])MinigameManager.activeGame.Get("lightGreen"))[0];
		Finger(Point(plane, 0.3f), true);
		for(float value=0.3f; value<0.7f && !green.activeSelf; value+=0.01f)
		{
			Finger(Point(plane, value), true);
			Session.Frames(2);
		}
		Assert.True(green.activeSelf, "the scale did not balance");
		Finger(Point(plane, 0.5f), false);
		Assert.True(Session.Until(() => patient.nextTherapy == TherapyID.report && UIRewards.isEmpty));
		Assert.Equal(10, PlayerData.playerXP);
	}

	[Fact]
	public void IdleHelpShowsWithTheSliderPastTheWeight()
	{
		Patient(DiseaseID.G_flatulence);
		Transform plane = StartWeigh();
		SimpleHelpScreen screen = (SimpleHelpScreen)MinigameUI.screens[(int)MinigameScreenID.weigh];
		Swipe(new Vector2[]{ Point(plane, 0.5f), Point(plane, 0.95f) });
		Assert.False(screen.helpObject.activeSelf);
		Session.Seconds(5f);
		Assert.True(screen.helpObject.activeSelf);
	}

	[Fact]
	public void TheScaleAtItsEndStopTiltsBackWithTheSliderBelowTheWeight()
	{
		Patient(DiseaseID.G_flatulence);
		Transform plane = StartWeigh();
		// a weight below the middle, as Init sets it up: the tilt and the display start at 1
		MinigameManager.activeGame.Set("targetValue", 0.45f).Set("currentValue", 1f).Set("rotation", 1f);
		Finger(Point(plane, 0.05f), true);
		Session.Seconds(1f);
		Assert.True((float)MinigameManager.activeGame.Get("rotation") < 0.5f, "the scale stayed at its end stop");
	}

	Transform StartWeigh()
	{
		Player.Press("action_therapy");
		WaitForMinigame(TherapyID.weigh);
		return Facility.GetAllAnimals(false)[0].animalObjects.GetObjectComponent<CameraTarget>(AnimalObjectType.weighPosition, AnimalObjectPosition.animal).GetComponentInChildren<BoxCollider>().transform;
	}

	/// <summary>
	/// The screen point of the slider value on the plane.
	/// </summary>
	static Vector2 Point(Transform _plane, float _value)
	{
		return Camera.main.WorldToScreenPoint(_plane.TransformPoint(new Vector3(_value - 0.5f, 0f, 0f)));
	}
}
