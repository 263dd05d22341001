/*
 * Checks the app's start from the loader to the game. The loader picks a quality level, asks for
 * the storage permission when the device lacks it, and loads the main scene. Booting shows the
 * start menu, starting play shows the HUD and then the news, and home saves and returns to the
 * menu. Session.Start runs only the loader, while Boot goes through to the start menu. The save
 * tests play, restart and compare the play time, including a run after a save that cannot be read.
 */
using DeadMosquito.AndroidGoodies;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// S1-S5: loader, boot, start playing, save and load, back to the start menu.
/// </summary>
public class StartTests : HostTest
{
	[Fact]
	public void LoaderPicksQualityAndLoadsTheMainScene()
	{
		Session.Start(dataPath);
		Assert.NotNull(LoaderScene.qualitySetter);
		Assert.False(LoaderScene.qualitySetter.objRequest.activeSelf);
		// Quality is chosen on the first frame; a fresh device gets high and is marked through
		// keyNew.
		Session.Frames(1);
		Assert.Equal("high", PlayerPrefs.GetString("quality"));
		Assert.True(Session.Until(() => LoaderScene.qualitySetter.progressBar.value > 0f, 1f));
		Assert.Equal(1, PlayerPrefs.GetInt(QualitySetter.keyNew));

		Assert.True(Session.Until(() => MainScene.game != null && MainScene.game.gameObject.activeInHierarchy));
		// The loading spinner stops once the main scene is active, and the loader's object is gone
		// a few seconds later.
		Assert.True(Session.Until(() => !Handheld.activityIndicator, 1f));
		Assert.False(LoaderScene.qualitySetter.progressBar.gameObject.activeSelf);
		Assert.Equal(1, QualitySettings.vSyncCount);
		Assert.True(Session.Until(() => !LoaderScene.qualitySetter, 3f));
	}

	[Fact]
	public void TheLoaderAsksForTheStoragePermissionOnADeviceWithout()
	{
		Session.Start(dataPath);
		// Set after Start but before the first frame, when the loader checks the permission.
		AGPermissions.granted = false;
		AGPermissions.dialogAnswer = AGPermissions.PermissionStatus.Denied;
		Session.Frames(1);
		Assert.True(LoaderScene.qualitySetter.objRequest.activeSelf);
		Assert.Equal(LocaManager.GetString("PERMISSION_REQUEST"), LoaderScene.qualitySetter.requestPopupText.text);
		// Cancel on the request switches to the denied text, OK keeps that text and the dialog
		// open, and a second cancel quits before the main scene loads.
		Player.Press("cancel");
		Assert.Equal(LocaManager.GetString("PERMISSION_DENIED"), LoaderScene.qualitySetter.requestPopupText.text);
		Player.Press("ok");
		Assert.Equal(LocaManager.GetString("PERMISSION_DENIED"), LoaderScene.qualitySetter.requestPopupText.text);
		Assert.True(LoaderScene.qualitySetter.objRequest.activeSelf);
		Player.Press("cancel");
		Assert.Equal(1, Application.quitCalls);
		Session.Seconds(2f);
		Assert.True(MainScene.game == null);

		Session.Start(dataPath);
		AGPermissions.granted = false;
		AGPermissions.dialogAnswer = AGPermissions.PermissionStatus.Denied;
		// With askAgain false the second OK quits, and the app's details page is opened for its
		// identifier.
		AGPermissions.askAgain = false;
		Session.Frames(1);
		Player.Press("ok");
		Assert.Equal(LocaManager.GetString("PERMISSION_DENIED"), LoaderScene.qualitySetter.requestPopupText.text);
		Player.Press("ok");
		Assert.Equal(1, Application.quitCalls);
		Session.Quit();
		Assert.Equal(Application.identifier, AGSettings.openedApplicationDetails);

		// A third start in which OK gets past the request and on into the start menu.
		Session.Start(dataPath);
		AGPermissions.granted = false;
		Session.Frames(1);
		Player.Press("ok");
		Assert.False(LoaderScene.qualitySetter.objRequest.activeSelf);
		Assert.True(Session.Until(Session.InStartMenu));
	}

	[Fact]
	public void BootShowsTheStartMenu()
	{
		Boot();
		Assert.Equal(new string[]{ "StartMenu" }, View.VisibleGroups().ToArray());
		Assert.Equal(LocaManager.GetString("BUTTON_NEWS"), MainScene.startMenu.txtCrosspromoButton.text);
		Assert.NotEqual("BUTTON_NEWS", MainScene.startMenu.txtCrosspromoButton.text);
		Assert.Equal(CamMode.menu, CamControl.mode);
		Assert.Equal("music_main", View.Music());
		Assert.True(Facebook.Unity.FB.IsInitialized);
		Assert.True(Store.IngameStore.initialized);
		Assert.True(Timer.timeStopped);
	}

	[Fact]
	public void StartShowsTheHudAndThenTheNews()
	{
		Boot();
		StartPlaying();
		Assert.Contains("IngameUI", View.VisibleGroups());
		Assert.DoesNotContain("StartMenu", View.VisibleGroups());
		Assert.Equal("0", MainScene.ingameUI.valueCoins.txtValue.text);
		Assert.Equal("1", MainScene.ingameUI.txtLevel.text);
		Assert.Equal(CamMode.FreeView, CamControl.mode);
		Assert.False(Timer.timeStopped);
		Assert.True(Session.Until(() => View.Popup() != "none", 2f));
		Assert.StartsWith("news", View.Popup());
		Player.Press("close");
		Assert.True(Player.Sees("IngameUI/store"));
	}

	[Fact]
	public void TheHudHasNoStoreButtonOnceTheFullVersionIsOwned()
	{
		Boot();
		// paid is true only around this one full version purchase.
		Billing.BillingService.paid = true;
		Store.IngameStore.OnBuy("fullversion", Store.CurrencyType.money);
		Billing.BillingService.paid = false;
		StartPlaying();
		WaitForPopup();
		Player.Press("close");
		Assert.False(Player.Sees("IngameUI/store"));
	}

	[Fact]
	public void TheSavedGameComesBackInTheNextRun()
	{
		Boot();
		StartPlaying();
		Session.Seconds(10f);
		double played = PlayerData.totalGameTime;
		// 10 seconds of play must count at least 9, which allows for frame timing.
		Assert.True(played >= 9.0);

		Restart();
		// Before play starts the counter is 0; the saved time is loaded only on start.
		Assert.Equal(0.0, PlayerData.totalGameTime);
		StartPlaying();
		Assert.True(PlayerData.totalGameTime >= played);

		Session.Quit();
		// A save that cannot be parsed: the next run starts near zero without exceptions, and its
		// new save loads again afterwards.
		PlayerPrefs.SetString(Game.savekeyData, "broken");
		PlayerPrefs.Save();
		Boot();
		StartPlaying();
		Assert.True(PlayerData.totalGameTime < 1.0);
		Session.Seconds(5f);
		Assert.Empty(EngineHost.exceptions);
		played = PlayerData.totalGameTime;

		Restart();
		StartPlaying();
		Assert.True(PlayerData.totalGameTime >= played);
	}

	[Fact]
	public void HomeSavesAndReturnsToTheStartMenu()
	{
		Boot();
		StartPlaying();
		Assert.True(Session.Until(() => View.Popup() != "none", 2f));
		Player.Press("close");
		UntilUnlocked(MainScene.plant);
		Player.Press("home");
		Assert.True(Session.Until(Session.InStartMenu));
		Assert.Equal(new string[]{ "StartMenu" }, View.VisibleGroups().ToArray());
		Assert.True(Timer.timeStopped);
		// Home writes the save format version and the data, then clears the in-memory play time.
		Assert.Equal(Game.savedataVersion, PlayerPrefs.GetInt(Game.savekeyVersion));
		Assert.Contains("totalGameTime", PlayerPrefs.GetString(Game.savekeyData));
		Assert.Equal(0.0, PlayerData.totalGameTime);
		Assert.True(Session.Until(() => View.Music() == "music_main", 3f));
	}
}
