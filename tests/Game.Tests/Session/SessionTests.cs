/*
 * Runs the game's session features through the host. Each test boots, usually starts playing and
 * closes the news popup, then presses buttons and reads back popups, visible groups, music, prefs
 * and the wallet. Restart begins a new run on the same saved data, so checks made after it show
 * what is kept. Boot can take an action that edits the scene's data before the start. The tests
 * use it to set up a running season and a panel with no previous one.
 */
using System;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// S6-S13: options, news and rating, the popup queue, the back key, levels, seasons, the HUD's
/// event buttons, sounds and music.
/// </summary>
public class SessionTests : HostTest
{
	[Fact]
	public void OptionsAreSetAndKeptAcrossRuns()
	{
		Boot();
		Player.Press("options");
		Assert.StartsWith("options", WaitForPopup());
		Assert.False(Player.Sees("music_on"));
		Player.Press("music_off");
		Assert.True(Player.Sees("music_on"));
		Player.Press("sound_off");
		// Music was switched off two presses above, so within three seconds no track may play.
		Assert.True(Session.Until(() => View.Music() == "none", 3f));
		Player.Slide("quality", 0f);
		Assert.Equal("low", PlayerPrefs.GetString("quality"));
		// Slider value 0 gives low; value 2 is read back after the restart as high.
		Player.Slide("quality", 2f);
		Player.Press("credits");
		Assert.False(Player.Sees("policy"));
		// The policy button shows only on the buttons page, not on the credits page.
		Player.Press("buttons");
		Player.Press("policy");
		Assert.Contains(LocaManager.GetString("POLICY_URL"), Application.openedURLs);
		Player.Press("close");

		Restart();
		Assert.False(Options.playMusic);
		Assert.False(Options.playSounds);
		Assert.Equal("none", View.Music());
		Assert.Equal(QualityLevel.high, Game.quality);
		Player.Press("options");
		WaitForPopup();
		Assert.Equal(2f, MainScene.popupOptions.qualitySlider.value);
		Player.Press("music_on");
		Assert.True(Session.Until(() => View.Music() == "music_main", 3f));
	}

	[Fact]
	public void NewsShowsOncePerVersionAndTheRatingPromptEveryThirdStart()
	{
		Boot();
		StartPlaying();
		Assert.StartsWith("news", WaitForPopup());
		Player.Press("yes");
		Assert.True(View.StoreShown());
		Assert.Equal(Application.version, PlayerPrefs.GetString("news"));

		// After the run that showed the news, restarts 1 and 2 show no popup and restart 3 shows
		// the rating prompt.
		for(int start=1; start<=3; ++start)
		{
			Restart();
			StartPlaying();
			Session.Seconds(1f);
			Assert.Equal(start < 3 ? "none" : "rateMyApp", View.Popup());
		}
		Player.Press("yes");
		Assert.Contains("market://details?id=" + Application.identifier, Application.openedURLs);
		Assert.Equal(1, PlayerPrefs.GetInt("rateMyAppDone"));
	}

	[Fact]
	public void QueuedPopupsShowOneAfterAnother()
	{
		Boot();
		StartPlaying();
		Assert.StartsWith("news", WaitForPopup());
		// Queued while the news is open; it must wait until the news closes.
		UISystem.ShowPopup(PopupType.simpleText, "second", null);
		Session.Seconds(1f);
		Assert.StartsWith("news", View.Popup());
		Player.Press("close");
		// The back key while the news switches to the second popup closes nothing.
		Player.Back();
		Assert.Empty(EngineHost.exceptions);
		Assert.True(Session.Until(() => View.Popup() == "simpleText: second", 2f));
		Player.Press("close");
		Assert.True(Session.Until(() => !MainScene.popups.IsPopupOpen() && View.Popup() == "none", 2f));
	}

	[Fact]
	public void BackKeyClosesWhatIsOnTopThenLeavesTheGame()
	{
		Boot();
		StartPlaying();
		WaitForPopup();
		Player.Back();
		Assert.True(Session.Until(() => View.Popup() == "none", 2f));

		Player.Press("quests");
		Assert.True(Session.Until(() => View.VisibleGroups().Contains("Quests"), 2f));
		// The first back closes the quest panel and returns to the game, the next one leaves to
		// the start menu, and only the one after that quits.
		Player.Back();
		Assert.True(Session.Until(() => !View.VisibleGroups().Contains("Quests"), 2f));
		Assert.True(Session.Until(Session.InGame, 2f));

		Player.Back();
		Assert.True(Session.Until(Session.InStartMenu, 5f));
		Assert.Equal(0, Application.quitCalls);
		Player.Back();
		Assert.Equal(1, Application.quitCalls);
	}

	[Fact]
	public void XpRaisesTheLevelAndTheLevelUpPays()
	{
		Boot();
		StartPlaying();
		WaitForPopup();
		Player.Press("close");
		// 110 XP reach level 2, and the level-up pays 100 coins and 2 diamonds, which the HUD then
		// counts up to.
		UIRewards.Add(FlyingObjectType.xp, 110);
		Assert.True(Session.Until(() => PlayerData.playerXP == 110, 20f));
		Assert.Equal("2", MainScene.ingameUI.txtLevel.text);
		Assert.True(Session.Until(() => Store.IngameStore.coins == 100 && Store.IngameStore.diamonds == 2, 10f));
		Assert.True(Session.Until(() => MainScene.ingameUI.valueCoins.txtValue.text == "100", 5f));

		// 141 more make 251 XP; after the level value moves on, a restart shows the popup naming
		// level 3 and a second payout to 200 coins and 4 diamonds.
		UIRewards.Add(FlyingObjectType.xp, 141);
		Assert.True(Session.Until(() => PlayerData.playerLevel == 2, 20f));
		Restart();
		StartPlaying();
		Assert.Contains("3", WaitForPopup());
		Player.Press("close");
		Assert.True(Session.Until(() => Store.IngameStore.coins == 200 && Store.IngameStore.diamonds == 4, 10f));
	}

	[Fact]
	public void TheSpecialOfferShowsWhileItsSeasonRuns()
	{
		// A Christmas season that began yesterday and lasts three days, so one to two days of it
		// are left.
		Boot(() => MainScene.seasons.Set("seasons", new SeasonData[]{
			Serialized.New<SeasonData>("seasonType", Season.xmas, "enabled", true, "dateType", SeasonDateType.fixDate,
				"day", DateTime.Now.AddDays(-1).Day, "month", DateTime.Now.AddDays(-1).Month, "duration", 3) }));
		Assert.Equal(Season.xmas, SeasonManager.GetActiveSeason());
		Assert.InRange(SeasonManager.GetTimeLeft(Season.xmas).TotalDays, 1.0, 2.0);
		// An id with no running season gives TimeSpan.MinValue.
		Assert.Equal(TimeSpan.MinValue, SeasonManager.GetTimeLeft("deco_easter_egg", DateTime.Now));
		StartPlaying();
		WaitForPopup();
		Player.Press("close");
		Assert.True(Player.Sees("specialOffer"));
		Player.Press("specialOffer");
		Assert.True(View.StoreShown());

		// A season that began last year and runs on over the turn of the year is running.
		DateTime start = DateTime.Now.AddDays(2);
		// The start lies two days ahead with a 365 day duration, so this year's start is still to
		// come and the run from last year's date covers today.
		SeasonData turn = Serialized.New<SeasonData>("enabled", true, "dateType", SeasonDateType.fixDate, "day", start.Day, "month", start.Month, "duration", 365);
		// Init comes before UpdateDate, which is expected to return true while the season runs.
		turn.Init();
		Assert.True(turn.UpdateDate(DateTime.Now));
	}

	[Fact]
	public void EventButtonsAppearWithTheirCountAndOpenTheirScreens()
	{
		Boot();
		StartPlaying();
		WaitForPopup();
		Player.Press("close");
		// The count 2 shows as "helper 2" in the view's list of event buttons.
		IngameUI.ShowEventButton(EventButtonType.helper, 2, true, true);
		Assert.True(Session.Until(() => Player.Sees("event_helper"), 2f));
		Assert.Contains("helper 2", View.EventButtons());
		Player.Press("event_helper");
		Assert.True(Session.Until(() => View.VisibleGroups().Contains("Helpers"), 2f));
	}

	[Fact]
	public void APanelAtTheEndOfItsChainOpensAndTheNavigationTurnsInTheSwitchOrder()
	{
		// The quests are the first panel of a chain, with none before them.
		Boot(() => Make.Leave(MainScene.questSystem.Set("previous", null), "previous"));
		StartPlaying();
		WaitForPopup();
		Player.Press("close");
		Player.Press("quests");
		Assert.True(Session.Until(() => View.VisibleGroups().Contains("Quests") && !UISystem.IsTransitionActive(), 2f));
		// Direction -1 from the quests, which have no previous panel, must still lead to the
		// helpers in the switch order.
		MainScene.ui.OnNavigationButton(UIStateID.quests, -1);
		Assert.True(Session.Until(() => View.VisibleGroups().Contains("Helpers") && UISystem.currentState == UIStateID.helper, 2f));
	}

	[Fact]
	public void MusicFollowsTheGameAndSoundsFollowTheOptions()
	{
		Boot();
		Assert.True(Session.Until(() => View.Music() == "music_main", 3f));
		StartPlaying();
		Assert.True(Session.Until(() => View.Music() == "music_ingame", 3f));
		WaitForPopup();
		AudioSource.played.Clear();
		Player.Press("close");
		// One button press plays exactly one click.
		Assert.Single(AudioSource.played, "click");
		AudioSource.played.Clear();
		Player.Press("quests");
		Assert.Contains("click", AudioSource.played);

		Player.Press("home");
		Assert.True(Session.Until(Session.InStartMenu, 5f));
		Player.Press("options");
		WaitForPopup();
		// With sounds off, later presses play no click.
		Player.Press("sound_off");
		AudioSource.played.Clear();
		Player.Press("credits");
		Assert.DoesNotContain("click", AudioSource.played);
	}
}
