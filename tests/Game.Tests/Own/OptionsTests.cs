using System;
using System.IO;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class OptionsTests
{
	[Fact]
	public void SettingsStartOnAndAreKeptAcrossRuns()
	{
		EngineHost.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "options-" + Guid.NewGuid().ToString("N"));
		Options.Init();
		Assert.True(Options.playSounds);
		Assert.True(Options.playMusic);

		Options.SetSound(false);
		Options.SetMusic(false);

		// The next run reads the settings from the same data folder.
		EngineHost.Reset();
		Options.Init();
		Assert.False(Options.playSounds);
		Assert.False(Options.playMusic);
	}
}
