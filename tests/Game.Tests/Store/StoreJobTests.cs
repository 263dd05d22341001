using System;
using Billing;
using Host;
using Store;
using UnityEngine;
using Xunit;

/// <summary>
/// The store jobs T1-T7 played through the store's UI from the host's start.
/// </summary>
public class StoreJobTests : StoreUITest
{
	[Fact]
	public void T1_TheOverviewShowsTheCategoriesWithTheirNewItemsAndACategoryItsTabsAndPages()
	{
		Play(Christmas(true));
		Player.Press("IngameUI/store");
		// The badge is read after opening the store, so the later checks count down from it rather
		// than from a fixed number.
		int badge = StoreBadge();
		Assert.Equal(Texts("STORE_CATEGORY_COINS", "STORE_CATEGORY_DIAMONDS", "STORE_CATEGORY_ANIMALS", "STORE_CATEGORY_ITEMS"), Titles());
		IngameStoreEntry items = Entry("STORE_CATEGORY_ITEMS");
		// Five new items: four on the first page and one on the second. The second page lowers the
		// badge by one, not by its two titles.
		Assert.Equal("5", Badge(items));
		// A category entry shows none of the price or state marks an item entry has.
		Assert.All(new GameObject[]{ items.indicatorPurchased, items.indicatorStackable, items.indicatorCoins, items.indicatorDiamonds, items.indicatorMoney, items.indicatorUnavailable },
			mark => Assert.False(mark != null && mark.activeInHierarchy));
		Player.Press("Overview/Navigation/next");
		Assert.Equal(Texts("STORE_CATEGORY_DECORATIONS"), Titles());

		Player.Press("Overview/Navigation/previous");
		Tap(Entry("STORE_CATEGORY_ITEMS"));
		Assert.Equal(LocaManager.GetString("STORE_CATEGORY_ITEMS"), Page().title.text);
		Assert.Equal(Texts("STORE_ITEM_TREAT_STD", "STORE_ITEM_BANDAGE_STD", "STORE_ITEM_ANTIBIOTIC_STD", "STORE_ITEM_GERMICIDE_STD"), Titles());
		Assert.Equal(badge - 4, StoreBadge());
		Player.Press("Standard/Navigation/next");
		Assert.Equal(Texts("STORE_ITEM_SHAMPOO_STD", "STORE_ITEM_THREAD_STD"), Titles());
		Assert.Equal(badge - 5, StoreBadge());
		Player.Press("Standard/overview");
		Assert.Equal(string.Empty, Badge(Entry("STORE_CATEGORY_ITEMS")));
		Assert.False(Entry("STORE_CATEGORY_ITEMS").indicatorNew.activeSelf);

		Player.Press("Overview/Navigation/next");
		Tap(Entry("STORE_CATEGORY_DECORATIONS"));
		// The Christmas tab is there only because the run started with Christmas(true). With
		// Christmas(false) in T6 the category has no tabs.
		Assert.Equal(Texts("STORE_TAB_DECORATIONS", "STORE_TAB_DECO_XMAS"), Tabs().ConvertAll(t => t.title.text));
		Tap(Tabs()[1]);
		Assert.Equal(Texts("STORE_" + Data.xmasItem.ToUpper()), Titles());
		Assert.True(Tabs()[1].objSelected.activeSelf);
	}

	[Fact]
	public void T2_TheSelectedItemShowsItsPictureTextCountdownAndButtons()
	{
		Play();
		Player.Press("IngameUI/store");
		Tap(Entry("STORE_CATEGORY_ANIMALS"));
		IngameStoreSelection selection = Selection();
		Assert.Equal(LocaManager.GetString("STORE_ANIMAL_CAT_DESC"), selection.textStandard.text);
		Assert.True(selection.renderImage.gameObject.activeSelf);
		// A cat is shown live through the globals camera's render texture. The bundle further down
		// shows a still screenshot instead.
		Assert.Same(MainScene.globals.GetComponentInChildren<Camera>(true).targetTexture, selection.renderImage.texture);
		Assert.False(Player.Sees("Selection/buy1/money/buy"));
		// With an empty wallet the diamond button turns into the too-expensive variant, which
		// still shows the price of 30.
		Assert.True(Player.Sees("Selection/buy2/diamonds/tooExpensive"));
		Assert.Equal("30", selection.btnBuy2.varDiamonds.objTooExpensive.GetComponentInChildren<UnityEngine.UI.Text>().text);

		Tap(Entry("STORE_BUNDLE_PETS"));
		Assert.True(selection.screenshot.gameObject.activeSelf);
		Assert.False(selection.renderImage.gameObject.activeSelf);
		Assert.True(Player.Sees("Selection/buy1/money/buy"));
		Assert.False(selection.btnBuy2.gameObject.activeSelf);
		Application.internetReachability = NetworkReachability.NotReachable;
		// One frame lets the money button switch to its offline variant before it is pressed.
		Session.Frames(1);
		Player.Press("Selection/buy1/money/offline");
		Assert.Equal(LocaManager.GetString("STORE_OFFLINE"), MainScene.storeUI.popup.message.text);
		Answer("ok");

		Player.Press("Standard/overview");
		Tap(Entry("STORE_CATEGORY_ITEMS"));
		Tap(Entry("STORE_ITEM_ANTIBIOTIC_STD"));
		Assert.True(selection.countdown.activeSelf);
		// The offer runs 72 hours (three days) from install. On a fresh install the countdown
		// therefore still reads under 72:00.
		Assert.StartsWith("71:59:", selection.textCountdown.text);
		Assert.Equal(LocaManager.GetString("STORE_ITEM_ANTIBIOTIC_STD_DESC"), selection.textWithCountdown.text);
		Tap(Entry("STORE_ITEM_TREAT_STD"));
		Assert.False(selection.countdown.activeSelf);
		Player.Press("Standard/Navigation/next");
		Tap(Entry("STORE_ITEM_THREAD_STD"));
		// A locked item shows the lock instead of a coin buy button.
		Assert.True(selection.btnBuy2.varCoins.objLocked.activeSelf);
		Assert.False(Player.Sees("Selection/buy2/coins/buy"));
	}

	[Fact]
	public void T3_ACoinPurchaseAsksChargesTheWalletAndGrantsTheItemAndTooExpensiveLeadsToTheCurrency()
	{
		Play();
		IngameStore.AddCoins(600, true);
		IngameStore.AddDiamonds(12, true);
		Player.Press("IngameUI/store");
		Tap(Entry("STORE_CATEGORY_ITEMS"));
		int treats = Inventory.GetItem(ItemVariation.treat_std).count;
		Player.Press("Selection/buy2/coins/buy");
		// A treat costs 20 coins, so the wallet goes from 600 to 580.
		Assert.Equal("Buy this for 20 coins?", MainScene.storeUI.popup.message.text);
		Answer("no");
		Assert.Equal("600/12", Header());
		Player.Press("Selection/buy2/coins/buy");
		Answer("yes");
		Assert.Equal("580/12", Header());
		Assert.Equal(treats + 1, Inventory.GetItem(ItemVariation.treat_std).count);

		Player.Press("Standard/overview");
		Player.Press("Overview/Navigation/next");
		Tap(Entry("STORE_CATEGORY_DECORATIONS"));
		Tap(Find("STORE_CARPET_01"));
		int carpets = DecoManager.GetStock(DecoType.carpet, 1);
		Player.Press("Selection/buy2/coins/buy");
		Answer("yes");
		Assert.Equal(carpets + 1, DecoManager.GetStock(DecoType.carpet, 1));
		// The carpet costs 100 coins: 580 - 100 = 480.
		Assert.Equal("480/12", Header());

		Player.Press("Preview/overview");
		Tap(Entry("STORE_CATEGORY_ANIMALS"));
		// The cat costs 30 diamonds and only 12 are held, so this button opens the diamonds
		// currency page instead of buying.
		Player.Press("Selection/buy2/diamonds/tooExpensive");
		Assert.Equal(LocaManager.GetString("STORE_CATEGORY_DIAMONDS"), Page().title.text);
		Assert.Equal(IapCategoryType.currency, Page().style);

		Player.Press("Currency/overview");
		Tap(Entry("STORE_CATEGORY_COINS"));
		IngameStoreEntry pack = Entry("STORE_COINS_FOR_DIAMONDS");
		Assert.Equal("1000", pack.txtContentCoins.text);
		Player.Press(In(pack, "purchase/diamonds/buy"));
		Answer("yes");
		// The pack trades 10 diamonds for 1000 coins: 480 + 1000 = 1480 and 12 - 10 = 2.
		Assert.Equal("1480/2", Header());
		Assert.Equal("1480/2", Hud());
	}

	[Fact]
	public void T4_AMoneyPurchaseGrantsNothingAndLeavesTheStoreNotBusyAndRestoreFindsNothing()
	{
		Play();
		Player.Press("Display/coins");
		Assert.Equal(LocaManager.GetString("STORE_CATEGORY_COINS"), Page().title.text);
		Player.Press(In(Entry("STORE_COINS_SMALL"), "purchase/money/buy"));
		// The money purchase is not paid, so the wallet stays empty and the button returns to its
		// buy state.
		Assert.Equal("0/0", Header());
		Assert.False(IngameStore.busy);
		Assert.True(Player.Sees(In(Entry("STORE_COINS_SMALL"), "purchase/money/buy")));

		Player.Press("close");
		Player.Press("IngameUI/store");
		Tap(Entry("STORE_CATEGORY_ANIMALS"));
		Tap(Entry("STORE_BUNDLE_PETS"));
		int treats = Inventory.GetItem(ItemVariation.treat_std).count;
		Player.Press("Selection/buy1/money/buy");
		Assert.False(IngameStore.busy);
		Assert.True(Selection().btnBuy1.varMoney.objNormal.activeSelf);
		Assert.False(Selection().btnBuy1.varMoney.objBusy.activeSelf);
		Assert.Equal(treats, Inventory.GetItem(ItemVariation.treat_std).count);
		Assert.False(AnimalFactory.animalInfos[(int)AnimalType.cat].available);

		// The restore button is not shown on this platform; what it calls finds nothing.
		Assert.False(Player.Sees("restore"));
		MainScene.storeUI.OnClick("restore");
		Assert.False(IngameStore.busy);
		Assert.False(AnimalFactory.animalInfos[(int)AnimalType.cat].available);
		Assert.False(BillingService.paid);
	}

	[Fact]
	public void T5_TheWalletShowsOnTheHudAndInTheStoreAndIsKeptAcrossRuns()
	{
		Play();
		IngameStore.AddDiamonds(12, true);
		Assert.Equal("0/12", Hud());
		Player.Press("Display/diamonds");
		Assert.Equal(LocaManager.GetString("STORE_CATEGORY_DIAMONDS"), Page().title.text);
		Assert.Equal("0/12", Header());
		Player.Press("close");
		Player.Press("IngameUI/store");
		Tap(Entry("STORE_CATEGORY_COINS"));
		Player.Press(In(Entry("STORE_COINS_FOR_DIAMONDS"), "purchase/diamonds/buy"));
		Answer("yes");
		Assert.Equal("1000/2", Header());
		Player.Press("close");

		Restart();
		StartPlaying();
		// The wallet from the first run (0 + 1000 coins, 12 - 10 diamonds) is read again after the
		// restart.
		Assert.Equal("1000/2", Hud());
		Player.Press("IngameUI/store");
		Assert.Equal("1000/2", Header());
	}

	[Fact]
	public void T6_EachKindOfItemShowsWhetherItCanBeBought()
	{
		Play(Christmas(false));
		IngameStore.AddDiamonds(30, true);
		Player.Press("IngameUI/store");
		Tap(Entry("STORE_CATEGORY_ANIMALS"));
		Assert.DoesNotContain(LocaManager.GetString("STORE_FULLVERSION"), Titles());
		Assert.True(Entry("STORE_ANIMAL_LABRADOR").indicatorPurchased.activeSelf);
		Assert.True(Entry("STORE_BUNDLE_PETS").indicatorMoney.activeSelf);
		Player.Press("Selection/buy2/diamonds/buy");
		Answer("yes");
		// 30 diamonds are exactly the cat's price, so this buy goes through and leaves the bundle
		// that contains the cat off the list.
		Assert.True(AnimalFactory.animalInfos[(int)AnimalType.cat].available);
		Assert.True(Selection().indicatorPurchased.activeSelf);
		Player.Press("Standard/overview");
		Tap(Entry("STORE_CATEGORY_ANIMALS"));
		Assert.DoesNotContain(LocaManager.GetString("STORE_BUNDLE_PETS"), Titles());

		Player.Press("Standard/overview");
		Assert.True(Entry("STORE_CATEGORY_ITEMS").indicatorTemporary.activeSelf);
		Tap(Entry("STORE_CATEGORY_ITEMS"));
		Assert.True(Entry("STORE_ITEM_ANTIBIOTIC_STD").indicatorTemporary.activeSelf);
		Player.Press("Standard/Navigation/next");
		Assert.True(Entry("STORE_ITEM_THREAD_STD").indicatorLocked.activeSelf);
		Assert.False(Entry("STORE_ITEM_THREAD_STD").indicatorCoins.activeSelf);

		Player.Press("Standard/overview");
		Player.Press("Overview/Navigation/next");
		Tap(Entry("STORE_CATEGORY_DECORATIONS"));
		Assert.Empty(Tabs());

		// Four days after the install the offer of the first three days is over.
		Session.Quit();
		// The install time is written as ticks before the host starts, so the store reads it as
		// four days old.
		Boot(() => PlayerPrefs.SetString(IngameStore.keyInstalled, DateTime.Now.AddDays(-4).Ticks.ToString()));
		StartPlaying();
		IngameStore.AddDiamonds(40, true);
		Player.Press("IngameUI/store");
		Assert.False(Entry("STORE_CATEGORY_ITEMS").indicatorTemporary.activeSelf);
		Tap(Entry("STORE_CATEGORY_ITEMS"));
		IngameStoreEntry offer = Entry("STORE_ITEM_ANTIBIOTIC_STD");
		Assert.False(offer.indicatorTemporary.activeSelf);
		Assert.False(offer.indicatorDiamonds.activeSelf);
		Tap(offer);
		int antibiotics = Inventory.GetItem(ItemVariation.antibiotic_std).count;
		Player.Press("Selection/buy2/diamonds/buy");
		// With the offer over, the diamond price is gone, so no confirm popup opens and the wallet
		// and inventory stay as they were.
		Assert.False(MainScene.storeUI.popup.gameObject.activeSelf);
		Assert.Equal("0/40", Header());
		Assert.Equal(antibiotics, Inventory.GetItem(ItemVariation.antibiotic_std).count);
	}

	[Fact]
	public void T7_TheSpecialButtonLeadsToDecoModeAndTheStoreClosesByButtonAndBackKeyWithItsSounds()
	{
		Play();
		Player.Press("IngameUI/store");
		// Sounds from opening the store are cleared, so only those of the tap and the close are
		// checked.
		AudioSource.played.Clear();
		Tap(Entry("STORE_CATEGORY_ANIMALS"));
		Assert.Contains("click", AudioSource.played);
		Assert.True(MainScene.storeUI.background.gameObject.activeSelf);
		Player.Press("close");
		Assert.False(View.StoreShown());
		Assert.False(MainScene.storeUI.background.gameObject.activeSelf);
		Assert.Contains("page", AudioSource.played);
		Player.Press("IngameUI/store");
		Player.Back();
		Assert.False(View.StoreShown());
		Assert.Equal(UIStateID.ingame, UISystem.currentState);

		Player.Press("IngameUI/store");
		Player.Press("Overview/Navigation/next");
		Tap(Entry("STORE_CATEGORY_DECORATIONS"));
		Player.Press("Preview/decoMode");
		Assert.False(View.StoreShown());
		// Give the switch to deco mode up to 3 seconds to finish before the store is opened from
		// there.
		Assert.True(Session.Until(() => UISystem.currentState == UIStateID.decoMode && !UISystem.IsTransitionActive(), 3f));
		Player.Press("IngameUI/store");
		Assert.Equal(LocaManager.GetString("STORE_CATEGORY_DECORATIONS"), Page().title.text);
		// Opened from deco mode, the store starts on the decorations page with no way back to the
		// overview, and back returns to deco mode.
		Assert.False(Player.Sees("Preview/overview"));
		Player.Back();
		Assert.False(View.StoreShown());
		Assert.Equal(UIStateID.decoMode, UISystem.currentState);

		// The back key in the game with the store never opened leaves for the start menu.
		Restart();
		StartPlaying();
		Player.Back();
		Assert.True(Session.Until(Session.InStartMenu, 3f));
	}

	[Fact]
	public void TheBackKeyWithTheConfirmPopupOpenClosesOnlyThePopup()
	{
		Play();
		IngameStore.AddCoins(50, true);
		Player.Press("IngameUI/store");
		Tap(Entry("STORE_CATEGORY_ITEMS"));
		Player.Press("Selection/buy2/coins/buy");
		Player.Back();
		Assert.True(View.StoreShown());
		// The popup closes through its animation, so allow it up to a second.
		Assert.True(Session.Until(() => !Player.Sees("StorePopup/yes"), 1f));
		Assert.Equal("50/0", Header());
		Player.Back();
		Assert.False(View.StoreShown());
	}
}
