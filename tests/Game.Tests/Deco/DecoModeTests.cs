/*
 * Drives the deco features through the player's own inputs (the HUD's deco button, taps on scene
 * objects and presses on the deco bar's slots), then reads back the placed variation, the slot
 * kinds in bar order, the coins and DecoManager's stock. Slot 0 empties the spot, and slot n
 * places variation n - 1, so pressing slot 2 shows variation 1. Restart followed by Play checks
 * what a new run keeps.
 */
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// D1-D5: deco mode, buying a variation, upgrading a room, unlocking a spot, the stock kept.
/// </summary>
public class DecoModeTests : DecoTest
{
	/// <summary>
	/// From the HUD's deco button to the carpet spot tapped in the scene.
	/// </summary>
	void SelectCarpet()
	{
		Player.Press("deco");
		// Waiting until no transition is active, and not only for the state, keeps the carpet tap
		// from being handled while the switch to deco mode is still under way.
		Assert.True(Session.Until(() => UISystem.currentState == UIStateID.decoMode && !UISystem.IsTransitionActive()));
		Tap(MainScene.carpet.transform);
		Assert.Same(MainScene.carpet, DecoMode.currentContainer);
	}

	/// <summary>
	/// The empty examination room tapped: it opens in deco mode.
	/// </summary>
	Room SelectExamRoom()
	{
		Room exam = MainScene.Room(RoomType.examination);
		Tap(exam.transform);
		// Tapping the room is enough to switch to deco mode, with no press of the deco button; up
		// to 5 seconds are allowed for the selection, the state and the end of the transition.
		Assert.True(Session.Until(() => Room.selected == exam && UISystem.currentState == UIStateID.decoMode && !UISystem.IsTransitionActive(), 5f));
		return exam;
	}

	/// <summary>
	/// Buys the item the store shows, answering yes to its popup.
	/// </summary>
	static void Buy()
	{
		// A purchase takes two presses: the store's buy button, then yes on the StorePopup it
		// raises.
		Player.Press("buy");
		Player.Press("StorePopup/yes");
	}

	[Fact]
	public void DecoModeEmptiesASpotAndPlacesTheOwnedVariation()
	{
		Boot();
		Play();
		SelectCarpet();
		// In a fresh run, slot 0 is the empty choice, slot 1 is the owned variation 0 already
		// placed, and slots 2 and 3 are variations still to buy.
		Assert.Equal(new string[]{ "empty", "selected", "buy", "buy" }, Slots().ToArray());

		PressSlot(0);
		// Pressing the empty slot removes the carpet, shown as variation -1, and marks slot 0
		// emptySelected while variation 0 drops to available.
		Assert.Equal(-1, MainScene.carpet.variation);
		Assert.Equal(new string[]{ "emptySelected", "available", "buy", "buy" }, Slots().ToArray());

		PressSlot(1);
		Assert.Equal(0, MainScene.carpet.variation);
		Assert.Equal("carpet_00_01(Clone)", MainScene.carpet.currentDecoObject.name);
		Assert.Equal(new string[]{ "empty", "selected", "buy", "buy" }, Slots().ToArray());
		// Taking the carpet away and putting it back leaves the stock of variation 0 at 1, so
		// placing draws nothing from it.
		Assert.Equal(1, DecoManager.GetStock(DecoType.carpet, 0));
	}

	/// <summary>
	/// The first patient, a labrador, completes the lexicon's dogs category.
	/// </summary>
	[Fact]
	public void ACompletedLexiconCategoryUnlocksTheLockedSpot()
	{
		Boot();
		StartPlaying();
		Assert.False(MainScene.plant.gameObject.activeSelf);
		WaitForPopup();
		Player.Press("close");
		UntilUnlocked(MainScene.plant);
		Assert.True(MainScene.plant.gameObject.activeSelf);
		Assert.Equal(0, MainScene.plant.variation);
		Assert.Equal(1, MainScene.plant.level);
		Assert.Equal(1, DecoManager.GetStock(DecoType.plantsindoor, 0));
	}

	/// <summary>
	/// Deco mode's locked spots leave a locked room out.
	/// </summary>
	[Fact]
	public void TheLockedSpotsLeaveOutALockedRoom()
	{
		Boot(() => MainScene.Room(RoomType.xray).Set("__unlockID", "unlock_xray"));
		Room xray = MainScene.Room(RoomType.xray);
		Assert.True(xray.locked);
		// With false, GetLocked lists only the two locked plant spots, in this order; with true
		// the locked x-ray room is included as well.
		Assert.Equal(new DecoContainer[]{ MainScene.plant, MainScene.questPlant }, DecoManager.GetLocked(false).ToArray());
		Assert.Contains(xray, DecoManager.GetLocked(true));
	}

	[Fact]
	public void ABuyableVariationIsPreviewedRevertedWhenTheStoreClosesAndBought()
	{
		Boot();
		Play();
		Store.IngameStore.AddCoins(500, true);
		SelectCarpet();
		PressSlot(2);
		Assert.Equal(1, MainScene.carpet.variation);
		Assert.True(View.StoreShown());
		Player.Press("IngameStoreUI/close");
		// Closing the store without buying puts back the variation placed before, 0, and the bar
		// returns to its first state.
		Assert.Equal(0, MainScene.carpet.variation);
		Assert.Equal(new string[]{ "empty", "selected", "buy", "buy" }, Slots().ToArray());

		PressSlot(2);
		Buy();
		// 500 coins less the 400 left gives a price of 100 for variation 1.
		Assert.Equal(400, Store.IngameStore.coins);
		Assert.Equal(1, DecoManager.GetStock(DecoType.carpet, 1));
		Player.Press("IngameStoreUI/close");
		Assert.Equal(1, MainScene.carpet.variation);
		Assert.Equal(new string[]{ "empty", "available", "selected", "buy" }, Slots().ToArray());
	}

	[Fact]
	public void TheUpgradeItemRaisesTheRoomsLevel()
	{
		Boot();
		Play();
		Store.IngameStore.AddCoins(500, true);
		Room exam = SelectExamRoom();
		Assert.Equal(1, exam.level);
		Player.Press("upgrade_1");
		Buy();
		Assert.Equal(2, exam.level);
		// 500 - 200 = 300 coins for the upgrade. Unlike a carpet variation, the store is already
		// closed after this purchase, and no next upgrade button shows.
		Assert.Equal(200, Store.IngameStore.coins);
		Assert.False(View.StoreShown());
		Assert.Equal(1, DecoManager.GetStock(DecoType.furnitureExaminationroom, 0));
		Assert.False(Player.Sees("upgrade_2"));
	}

	[Fact]
	public void AnUpgradeGivesNoSparePiece()
	{
		Boot();
		Play();
		Store.IngameStore.AddCoins(500, true);
		Room exam = SelectExamRoom();
		MainScene.game.OnPurchase("furnitureExaminationroom_00", string.Empty, "coins", 100f);
		MainScene.game.OnPurchase("furnitureExaminationroom_00", string.Empty, "coins", 100f);
		Player.Press("upgrade_1");
		Buy();
		Assert.Equal(2, exam.level);
		// Two direct purchases plus the upgrade give 3, where the upgrade alone gave 1 in the test
		// before, so the upgrade adds only its own piece.
		Assert.Equal(3, DecoManager.GetStock(DecoType.furnitureExaminationroom, 0));
	}

	[Fact]
	public void TheStockComesBackInTheNextRun()
	{
		Boot();
		Play();
		Store.IngameStore.AddCoins(500, true);
		SelectCarpet();
		PressSlot(2);
		Buy();
		Player.Press("IngameStoreUI/close");
		PressSlot(1);
		Assert.Equal(0, MainScene.carpet.variation);

		Restart();
		Play();
		Assert.Equal(1, DecoManager.GetStock(DecoType.carpet, 1));
		SelectCarpet();
		// After the restart, variation 0 is still placed and selected, and the bought variation 1
		// stays owned, shown as available rather than buy.
		Assert.Equal(new string[]{ "empty", "selected", "available", "buy" }, Slots().ToArray());
	}

	[Fact]
	public void AVariationBoughtOutsideDecoModeLeavesTheHud()
	{
		Boot();
		Play();
		// This purchase is reported straight to the game while no deco bar is open. The stock
		// grows, but the UI state is still ingame two frames later.
		MainScene.game.OnPurchase("carpet_02", string.Empty, "coins", 150f);
		Assert.Equal(1, DecoManager.GetStock(DecoType.carpet, 2));
		Session.Frames(2);
		Assert.Equal(UIStateID.ingame, UISystem.currentState);
	}
}
