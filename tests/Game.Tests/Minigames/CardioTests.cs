using System.Collections.Generic;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// M8: the treadmill started, sped up level by level and stopped at the last level finishes the
/// cardiogram; a press released off its button is dropped. The heart disease's first cardiogram
/// finds the bad heart (the pulse climbs past the animal's high and the monitor turns yellow,
/// then red), the check after it stays green.
/// </summary>
public class CardioTests : MinigameTest
{
	[Fact]
	public void TheTreadmillStartedSpedUpAndStoppedFinishesTheCardiogram()
	{
		AnimalData patient = Patient(DiseaseID.C_heartdisease);
		Player.Press("action_therapy");
		WaitForMinigame(TherapyID.cardiogram);
		Button3D start = Button(Button3DType.cardio_start);
		Swipe(new Vector2[]{ Over(start.gameObject), new Vector2(1000f, 650f) });
		Assert.Equal(Button3DState.normal, start.state);

		IMinigame bad = MinigameManager.activeGame;
		List<int> pulses = new List<int>();
		Assert.Equal(new string[]{ "green", "green", "yellow", "red" }, Levels(pulses));
		Assert.InRange(pulses[3], 130, 150);
		Assert.True(Session.Until(() => MinigameManager.activeGame != bad && MinigameManager.activeGame != null && !UISystem.IsTransitionActive()), "the check did not start");
		Assert.Equal(TherapyID.cardiogram, MinigameManager.activeGame.therapy);
		pulses.Clear();
		Assert.Equal(new string[]{ "green", "green", "green", "green" }, Levels(pulses));
		Assert.InRange(pulses[0], 65, 80);
		Assert.InRange(pulses[3], 100, 115);
		Assert.True(Session.Until(() => patient.nextTherapy == TherapyID.report && UIRewards.isEmpty));
		Assert.Equal(10 + 10, PlayerData.playerXP);
	}

	/// <summary>
	/// Starts the treadmill, speeds it up while the game offers it, then stops it: the monitor's
	/// colour at each level, its pulse added to _pulses.
	/// </summary>
	static List<string> Levels(List<int> _pulses)
	{
		Button3D start = Button(Button3DType.cardio_start), speed = Button(Button3DType.cardio_speed), stop = Button(Button3DType.cardio_stop);
		Text pulse = (Text)MinigameManager.activeGame.Get("txtPulse");
		List<string> levels = new List<string>();
		Tap(Over(start.gameObject));
		Assert.Equal(Button3DState.deactivated, start.state);
		while(stop.state != Button3DState.normal)
		{
			Assert.True(Session.Until(() => speed.state == Button3DState.normal || stop.state == Button3DState.normal, 2f));
			string colour = pulse.color == Color.red ? "red" : pulse.color == Color.yellow ? "yellow" : pulse.color == Color.green ? "green" : pulse.color.ToString();
			levels.Add(colour);
			_pulses.Add(int.Parse(pulse.text));
			if(speed.state == Button3DState.normal){
				Tap(Over(speed.gameObject));
			}
		}
		Tap(Over(stop.gameObject));
		return levels;
	}
}
