/*
 * Collects two quests and checks that coins, diamonds and XP are credited only once the flying
 * rewards land. Going home while rewards are still in flight credits them too, as the next run
 * shows.
 */
using Host;
using Store;
using UnityEngine;
using Xunit;

/// <summary>
/// P5: rewards fly to the HUD and are credited when they land; leaving credits those still flying.
/// </summary>
public class RewardTests : ProgressionTest
{
	[Fact]
	public void RewardsAreCreditedWhenTheyLandAndAllOfThemOnLeaving()
	{
		Boot();
		Play();
		Player.Press("quests");
		Assert.True(Session.Until(() => Slot("quest_video") != null && Slot("quest_coins") != null, 2f));
		PressIn(Slot("quest_video"), "collect");
		// Right after the tap the 30 coins are still flying, so the wallet stays at 0.
		Assert.False(UIRewards.isEmpty);
		Assert.Equal(0, IngameStore.coins);
		Land();
		Assert.Equal(30, IngameStore.coins);
		Assert.True(Session.Until(() => MainScene.ingameUI.valueCoins.txtValue.text == "30", 3f));

		PressIn(Slot("quest_coins"), "collect");
		Assert.False(UIRewards.isEmpty);
		Assert.Equal(0, IngameStore.diamonds);
		Assert.Equal(0, PlayerData.playerXP);
		Player.Press("home");
		Assert.True(Session.Until(Session.InStartMenu, 5f));

		Restart();
		Play();
		Assert.Equal(30, IngameStore.coins);
		Assert.Equal(1, IngameStore.diamonds);
		Assert.Equal(5, PlayerData.playerXP);
	}
}
