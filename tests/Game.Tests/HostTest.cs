using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests that play the game from the host's scenes: each test has its own data
/// folder; Boot starts the app on it (scene 0, then the main scene up to the start menu), a second
/// Boot after Quit is the next run on the same saved data. At the end the engine and the game's
/// statics are fresh again, as for the next app.
/// </summary>
public abstract class HostTest : IDisposable
{
	protected readonly string dataPath;

	protected HostTest()
	{
		dataPath = Path.Combine(Path.GetTempPath(), "host-test-" + Guid.NewGuid().ToString("N"));
		UnityEngine.Debug.echo = false;
	}

	/// <summary>
	/// Starts the app and runs frames until the start menu takes input; _scene, when given,
	/// changes the main scene's data before it wakes.
	/// </summary>
	protected void Boot(Action _scene = null)
	{
		MainScene.customize = _scene;
		Session.Start(dataPath);
		Assert.True(Session.Until(Session.InStartMenu), "the start menu did not appear");
	}

	/// <summary>
	/// Presses "start" in the start menu and runs frames until the HUD takes input.
	/// </summary>
	protected void StartPlaying()
	{
		Player.Press("start");
		Assert.True(Session.Until(Session.InGame), "the HUD did not appear");
	}

	/// <summary>
	/// Starts playing and closes the news popup that greets the player in the first run.
	/// </summary>
	protected void Play()
	{
		StartPlaying();
		if(Session.Until(() => View.Popup() != "none", 2f)){
			Player.Press("close");
		}
		Assert.True(Session.Until(() => View.Popup() == "none" && Session.InGame(), 3f), "the news did not close");
		UntilUnlocked(MainScene.plant);
	}

	/// <summary>
	/// Runs frames until the spot is unlocked and the camera, shown it, is back in the facility
	/// view. The first patient completes the lexicon's dogs category, which unlocks the plant.
	/// </summary>
	protected static void UntilUnlocked(DecoContainer _spot)
	{
		Assert.True(Session.Until(() => !_spot.locked && CamControl.mode != CamMode.fixedstatic && Facility.teleportStart == null && !UISystem.IsTransitionActive() && Session.InGame(), 10f), _spot.name + " was not unlocked");
	}

	/// <summary>
	/// Runs frames until a popup is on screen and returns what View shows of it.
	/// </summary>
	protected string WaitForPopup()
	{
		Assert.True(Session.Until(() => View.Popup() != "none", 3f), "no popup appeared");
		return View.Popup();
	}

	/// <summary>
	/// Closes the app as the player does (the game saves) and starts it again on the same data.
	/// </summary>
	protected void Restart()
	{
		Session.Quit();
		Boot();
	}

	public virtual void Dispose()
	{
		EngineHost.Reset();
		Domain.Reload();
		if(Directory.Exists(dataPath)){
			Directory.Delete(dataPath, true);
		}
	}
}
