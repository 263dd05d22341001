/*
 * Checks the daily bonus. When the last collection lies on an earlier day, the event button
 * appears and opens the calendar, and today's reward can be collected only once, even after a
 * restart.
 */
using System;
using Host;
using Store;
using UnityEngine;
using Xunit;

/// <summary>
/// P2: the daily bonus button on a new day, the calendar and today's reward collected once.
/// </summary>
public class DailyRewardTests : ProgressionTest
{
	/// <summary>
	/// The clock cannot be moved: the last collection is put back instead.
	/// </summary>
	static void LastCollected(DateTime _time)
	{
		((DailyRewardSaveData)MainScene.dailyRewards.Get("savedata")).lastCollected = _time;
	}

	/// <summary>
	/// activeInHierarchy counts a path as shown only when all of its parents are active too.
	/// </summary>
	static bool Shows(string _path)
	{
		return MainScene.dailyRewards.transform.Find(_path).gameObject.activeInHierarchy;
	}

	[Fact]
	public void OnANewDayTheBonusButtonOpensTheCalendarWhoseRewardIsCollectedOnce()
	{
		Boot();
		Play();
		// A collection dated yesterday makes today a new day.
		LastCollected(DateTime.Now.AddDays(-1));
		Assert.True(Session.Until(() => Player.Sees("event_dailyBonus(Clone)"), 16f));
		Player.Press("event_dailyBonus(Clone)");
		Assert.True(Session.Until(() => View.Shows(MainScene.dailyRewards), 2f));
		Assert.True(Shows("day1/active/collect"));
		Assert.True(Shows("day2/inactive"));

		Player.Press("day1/active/collect");
		Land();
		// The first day's reward is 50 coins.
		Assert.Equal(50, IngameStore.coins);
		Assert.True(Shows("day1/collected"));
		Assert.False(Player.Sees("collect"));

		// After the restart the calendar is reached through the quests and lexicon pages. The
		// first day must still show as collected, with no second payment.
		Restart();
		Play();
		Player.Press("quests");
		Assert.True(Session.Until(() => View.Shows(MainScene.questSystem), 2f));
		Player.Press("Quests/next");
		Assert.True(Session.Until(() => View.Shows(MainScene.lexicon), 2f));
		Player.Press("Lexicon/next");
		Assert.True(Session.Until(() => View.Shows(MainScene.dailyRewards), 2f));
		Assert.True(Shows("day1/collected"));
		Assert.False(Player.Sees("collect"));
		Assert.Equal(50, IngameStore.coins);
	}

	[Fact]
	public void TheSameDayAYearLaterIsANewDay()
	{
		Boot();
		Play();
		// Exactly one year back is the same calendar day, yet it must still count as a new day.
		LastCollected(DateTime.Now.AddYears(-1));
		Assert.True(Session.Until(() => Player.Sees("event_dailyBonus(Clone)"), 16f));
	}
}
