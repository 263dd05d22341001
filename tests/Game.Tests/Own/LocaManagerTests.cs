/*
 * Checks LocaManager lookups against the game's real text file. Before each test it is registered
 * afresh as the loca resource.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class LocaManagerTests
{
	public LocaManagerTests()
	{
		// A fresh start of the app: the texts are read again from the registered resource.
		EngineHost.Reset();
		// Clears the private static texts cache by reflection, so the next lookup reads the
		// resource again.
		typeof(LocaManager).GetField("texts", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		string dir = AppContext.BaseDirectory;
		// Walks up from the test binaries' folder until the game's text file is found under a
		// parent directory.
		while(!File.Exists(Path.Combine(dir, "002_GoogleMobileAds/src/Resources/loca.txt")))
		{
			dir = Path.GetDirectoryName(dir);
		}
		Resources.Register("loca", new TextAsset(File.ReadAllText(Path.Combine(dir, "002_GoogleMobileAds/src/Resources/loca.txt"))));
	}

	[Fact]
	public void GivesTheTextOfAKeyAndTheKeyWhenMissing()
	{
		Assert.Equal("Patient: %NAME%", LocaManager.GetString("CLIPBOARD_TITLE"));
		// A missing key comes back as itself, so a gap shows as the key on screen.
		Assert.Equal("NO_SUCH_KEY", LocaManager.GetString("NO_SUCH_KEY"));
		Assert.False(LocaManager.Exists("NO_SUCH_KEY"));
	}

	[Fact]
	public void NameListsEndAtTheFirstMissingNumber()
	{
		Assert.True(LocaManager.Exists("NAME_FEMALE_1"));
		Assert.True(LocaManager.Exists("NAME_MALE_8"));
		// The male names stop at 8, so a lookup of 9 must report that the key does not exist.
		Assert.False(LocaManager.Exists("NAME_MALE_9"));
	}
}
