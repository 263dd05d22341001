/*
 * Tests the in-game store on its own, without the host scene. Each test resets the engine, gives
 * the app a new temporary data folder and records each purchase from IngameStore.OnPurchase as its
 * id and price. NewStore builds a store object while it is inactive, fills in its items and one
 * category, then activates it. NextRun quits to write the stored state and builds the store again
 * on the same folder. GameHolds sets the callback that tells the store how many of an item the
 * game owns. Dispose clears the static handler, callback, billing flag and texts, which would
 * otherwise carry over into the next test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Billing;
using Store;
using UnityEngine;
using Xunit;

/// <summary>
/// In the Engine collection, so these tests do not run in parallel with others in that collection
/// that share the engine's static state.
/// </summary>
[Collection("Engine")]
public class StoreTests : IDisposable
{
	readonly List<string> bought = new List<string>();

	public StoreTests()
	{
		EngineHost.Reset();
		Host.Domain.Reload();
		// A fresh folder for each test, so no save from another test is read.
		Application.persistentDataPath = NewDevice();
		IngameStore.OnPurchase += OnPurchase;
	}

	public void Dispose()
	{
		IngameStore.OnPurchase -= OnPurchase;
		IngameStore.itemDataCallback = null;
		BillingService.paid = false;
		ForgetTexts();
	}

	/// The texts are read again from the registered resource at their next use.
	static void ForgetTexts()
	{
		typeof(LocaManager).GetField("texts", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	void OnPurchase(string _id, string _sku, string _currency, float _price)
	{
		bought.Add(_id + " " + _price);
	}

	static string NewDevice()
	{
		return Path.Combine(Path.GetTempPath(), "store-" + Guid.NewGuid().ToString("N"));
	}

	static IapItem Item(string _id)
	{
		IapItem item = new IapItem();
		item.id = _id;
		return item;
	}

	/// A new run: what was stored is written on quit, the engine starts afresh and the store is switched on.
	static void NextRun(params IapItem[] _items)
	{
		EngineHost.Quit();
		EngineHost.Reset();
		NewStore(_items);
	}

	static void NewStore(params IapItem[] _items)
	{
		GameObject obj = new GameObject("store");
		// Kept inactive while items and categories are set, so the store's start-up code sees them
		// once it is activated.
		obj.SetActive(false);
		IngameStore store = obj.AddComponent<IngameStore>();
		store.items = _items;
		IapCategory cat = new IapCategory();
		cat.id = "cat";
		cat.subCategories = new IapSubCategory[] { new IapSubCategory() };
		store.categories = new IapCategory[] { cat };
		obj.SetActive(true);
	}

	/// Every id is known to the game, owned _held times of at most one, and offered without end.
	static void GameHolds(Func<int> _held)
	{
		IngameStore.itemDataCallback = (string _id, out int _current, out int _max, out TimeSpan _left) =>
		{
			_current = _held();
			_max = 1;
			_left = TimeSpan.MaxValue;
			return true;
		};
	}

	[Fact]
	public void WalletAddsSpendsRefusesBelowZeroAndIsKeptAcrossRuns()
	{
		string device = Application.persistentDataPath;
		NewStore();
		Assert.True(IngameStore.AddCoins(100, true));
		Assert.True(IngameStore.AddDiamonds(5, true));
		Assert.True(IngameStore.AddCoins(-30, true));
		// -6 against 5 diamonds would go below zero, so it is refused and the diamonds stay at 5.
		Assert.False(IngameStore.AddDiamonds(-6, true));
		Assert.Equal(70, IngameStore.coins);
		Assert.Equal(5, IngameStore.diamonds);

		EngineHost.Quit();
		// A different folder acts as a new device with 0 coins; back on the first folder, the 70
		// coins and 5 diamonds return.
		Application.persistentDataPath = NewDevice();
		NextRun();
		Assert.Equal(0, IngameStore.coins);

		Application.persistentDataPath = device;
		NextRun();
		Assert.Equal(70, IngameStore.coins);
		Assert.Equal(5, IngameStore.diamonds);
	}

	[Fact]
	public void CoinPurchaseAsksFirstThenChargesTheWalletAndGrantsTheId()
	{
		ForgetTexts();
		// Only the confirm text is registered, so the message check shows %COSTS% replaced by the
		// price of 40.
		Resources.Register(LocaManager.resourceName, new TextAsset("CONFIRM_BUY_FOR_COINS=Buy this for %COSTS% coins?"));
		GameObject ui = new GameObject("store ui");
		ui.SetActive(false);
		IngameStorePopup popup = new GameObject("popup").AddComponent<IngameStorePopup>();
		popup.animator = popup.gameObject.AddComponent<Animator>();
		popup.btnYes = new GameObject("yes");
		popup.btnNo = new GameObject("no");
		popup.btnOK = new GameObject("ok");
		popup.message = popup.gameObject.AddComponent<UnityEngine.UI.Text>();
		ui.AddComponent<IngameStoreUI>().popup = popup;
		ui.SetActive(true);
		IapItem item = Item("carpet_03");
		item.priceCoins = 40;
		NewStore(item);
		// 50 coins pay for one purchase at 40; 10 remain after it, and a third attempt offers only
		// OK and charges nothing.
		IngameStore.AddCoins(50, false);

		IngameStore.OnBuy("carpet_03", CurrencyType.coins);
		Assert.Equal("Buy this for 40 coins?", popup.message.text);
		popup.OnClick("no");
		Assert.Equal(50, IngameStore.coins);

		IngameStore.OnBuy("carpet_03", CurrencyType.coins);
		popup.OnClick("yes");
		Assert.Equal(10, IngameStore.coins);
		Assert.Equal(new string[] { "carpet_03 40" }, bought);

		// 10 coins are now below the price, so the popup shows no yes button.
		IngameStore.OnBuy("carpet_03", CurrencyType.coins);
		Assert.False(popup.btnYes.activeSelf);
		popup.OnClick("ok");
		Assert.Equal(10, IngameStore.coins);
		Assert.Single(bought);
	}

	[Fact]
	public void NewItemsAreCountedUntilSeenAlsoInLaterRuns()
	{
		GameHolds(() => 0);
		IapItem a = Item("a");
		NewStore(a, Item("b"));
		IngameStore.CountNewItems();
		Assert.Equal(2, IngameStore.numItemsAvailable);

		// Marking an item as seen is stored, so the count in the next run stays at 1.
		IngameStore.MarkAsKnown(a, true);
		Assert.Equal(1, IngameStore.numItemsAvailable);

		NextRun(Item("a"), Item("b"));
		IngameStore.CountNewItems();
		Assert.Equal(1, IngameStore.numItemsAvailable);
	}

	[Fact]
	public void OwnedPaidItemIsGrantedAgainAfterALoadOnlyWhenTheGameLacksIt()
	{
		// With paid set, a money purchase completes within the OnBuy call.
		BillingService.paid = true;
		int held = 0;
		GameHolds(() => held);
		IapItem item = Item("cat");
		item.sku.google = "cat_sku";
		NewStore(item);
		IngameStore.OnBuy("cat", CurrencyType.money);
		Assert.Single(bought);

		held = 1;
		NextRun(Item("cat"));
		// The game already holds the item, so nothing is granted again; with held at 0 the next
		// call grants it at price 0.
		IngameStore.RePurchaseItems();
		Assert.Single(bought);

		held = 0;
		IngameStore.RePurchaseItems();
		Assert.Equal("cat 0", bought[1]);
	}

	[Fact]
	public void OnlyAnItemThatCanBeBoughtInThatCurrencyIsGrantedAndAHiddenOneForMoney()
	{
		BillingService.paid = true;
		int held = 1;
		GameHolds(() => held);
		IapItem soldOut = Item("soldOut");
		soldOut.priceCoins = 10;
		IapItem locked = Item("locked");
		locked.priceCoins = 10;
		locked.locked = true;
		IapItem hidden = Item("fullversion");
		hidden.hidden = true;
		hidden.requestPopup = false;
		hidden.sku.google = "full_sku";
		NewStore(soldOut, locked, hidden);
		IngameStore.AddCoins(50, false);

		// Each attempt is refused: held 1 of at most 1, locked, then at held 0 there is no diamond
		// price and no money price for soldOut.
		IngameStore.OnBuy("soldOut", CurrencyType.coins);
		IngameStore.OnBuy("locked", CurrencyType.coins);
		held = 0;
		IngameStore.OnBuy("soldOut", CurrencyType.diamonds);
		IngameStore.OnBuy("soldOut", CurrencyType.money);
		Assert.Empty(bought);
		Assert.Equal(50, IngameStore.coins);

		// The hidden full version, with no request popup, is granted for money at once.
		IngameStore.OnBuy("fullversion", CurrencyType.money);
		Assert.Equal(new string[] { "fullversion 0" }, bought);
	}
}
