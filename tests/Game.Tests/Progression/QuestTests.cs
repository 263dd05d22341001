/*
 * Drives the quest panel through its slots. Collecting the daily video quest plays one video and
 * pays 30 coins, which move both coin quests forward. Collecting a finished quest pays diamonds
 * and XP and removes it from the panel, and the next quest takes its place. Restarts check what is
 * kept: removed quests stay gone and pool progress stays. Two more tests hand a slot its quest a
 * second time and load a save whose active quest is missing from the library.
 */
using System;
using Host;
using Store;
using UnityEngine;
using Xunit;

/// <summary>
/// P1: quests start, count the player's actions, pay when collected; the daily video quest; kept
/// across runs.
/// </summary>
public class QuestTests : ProgressionTest
{
	[Fact]
	public void CoinsFromTheVideoQuestCompleteTheCoinQuestWhoseRewardIsCollected()
	{
		Boot();
		Play();
		Player.Press("quests");
		Assert.True(Session.Until(() => Slot("quest_coins") != null && Slot("pool_coins") != null, 2f));
		Assert.Equal("0/20", Slot("quest_coins").txtProgress.text);
		Assert.False(Slot("quest_coins").objCollect.activeSelf);

		// Read before the tap, so the check measures exactly one video per collect.
		int videos = IronSource.Agent.videosShown;
		PressIn(Slot("quest_video"), "collect");
		Assert.Equal(videos + 1, IronSource.Agent.videosShown);
		Land();
		Assert.Equal(30, IngameStore.coins);
		// Both coin quests count the same 30 coins: 30/20 is finished past its goal, while 30/40
		// is not yet.
		Assert.Equal("30/20", Slot("quest_coins").txtProgress.text);
		Assert.Equal("30/40", Slot("pool_coins").txtProgress.text);

		PressIn(Slot("quest_coins"), "collect");
		Land();
		Assert.Equal("1", MainScene.ingameUI.valueDiamonds.txtValue.text);
		Assert.Equal(5, PlayerData.playerXP);
		// Collecting the coin quest brings in the loot quest and also removes the daily quest; the
		// wait allows for the frames the swap takes.
		Assert.True(Session.Until(() => Slot("quest_loot") != null, 2f));
		Assert.Null(Slot("quest_coins"));
		Assert.Null(Slot("quest_daily"));

		Restart();
		Play();
		Player.Press("quests");
		Assert.True(Session.Until(() => Slot("quest_loot") != null && Slot("pool_coins") != null, 2f));
		Assert.Null(Slot("quest_coins"));
		Assert.Null(Slot("quest_daily"));
		Assert.Null(Slot("quest_video"));
		Assert.Equal("30/40", Slot("pool_coins").txtProgress.text);
		Assert.Equal(1, QuestSystem.GetCompletionCount("quest_coins"));
	}

	[Fact]
	public void TheVideoQuestPaysOnceADayAndAOneOffQuestEndsWhenCollected()
	{
		Boot();
		Play();
		Player.Press("quests");
		Assert.True(Session.Until(() => Slot("quest_video") != null && Slot("pool_coins") != null, 2f));
		int videos = IronSource.Agent.videosShown;
		PressIn(Slot("quest_video"), "collect");
		Land();
		Assert.True(Session.Until(() => Slot("quest_video") == null, 2f));
		Player.Press("Quests/close");
		Assert.True(Session.Until(() => Session.InGame(), 2f));
		Player.Press("quests");
		// A second passes before the check, so any slot the panel would still add has already
		// appeared.
		Session.Seconds(1f);
		Assert.Null(Slot("quest_video"));
		Assert.Equal(videos + 1, IronSource.Agent.videosShown);
		Assert.Equal(30, IngameStore.coins);

		// 10 more coins take the pool quest from 30/40 to its goal of 40, so it can be collected.
		IngameStore.AddCoins(10, true);
		PressIn(Slot("pool_coins"), "collect");
		Land();
		Session.Seconds(1f);
		Assert.Null(Slot("pool_coins"));
		Assert.Equal(1, QuestSystem.GetCompletionCount("pool_coins"));
	}

	[Fact]
	public void ASlotGivenItsQuestAgainShowsEachRewardOnce()
	{
		Boot();
		Play();
		Player.Press("quests");
		Assert.True(Session.Until(() => Slot("quest_coins") != null, 2f));
		QuestSlot slot = Slot("quest_coins");
		int labels = slot.GetComponentsInChildren<RewardLabel>().Length;
		// Reads the private category array by name and gives the slot the same quest's info again;
		// the number of reward labels must not grow.
		slot.SetQuest(((QuestCategory[])MainScene.questSystem.Get("questCategories"))[0].GetInfo("quest_coins"));
		Session.Frames(1);
		Assert.Equal(labels, slot.GetComponentsInChildren<RewardLabel>().Length);
	}

	[Fact]
	public void AnActiveQuestGoneFromTheLibraryIsDroppedAndTheSaveLoads()
	{
		Boot();
		Play();
		IngameStore.AddCoins(10, true);
		Session.Quit();
		// Renames the first quest of the second category to pool_coins_2 before the scene starts;
		// the saved coins and the quest_coins progress must still load.
		Boot(() => ((QuestCategory[])MainScene.questSystem.Get("questCategories"))[1].quests[0].Set("__id", "pool_coins_2"));
		StartPlaying();
		Assert.Equal(10, IngameStore.coins);
		Player.Press("quests");
		Assert.True(Session.Until(() => Slot("quest_coins") != null && Slot("pool_coins_2") != null, 2f));
		Assert.Equal("10/20", Slot("quest_coins").txtProgress.text);
	}
}
