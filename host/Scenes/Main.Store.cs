using System.Collections.Generic;
using Store;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// The in-game store: IngameStore with its catalogue on the object Game switches on, and
	/// IngameStoreUI with its background, close button, header (coins, diamonds, restore), popup and
	/// one page per category style (small, overview, standard, preview, currency). Its animator
	/// follows "mode" (-1 hidden at the start, 0..4 a page) and shows the page of the mode (the small
	/// one without the header); the hidden state tells the UI so (OnAnimatorStateReached). The
	/// preview studio has one set, id 0.
	/// </summary>
	public static partial class MainScene
	{
		public static IngameStore store;
		public static IngameStoreUI storeUI;

		/// <summary>Entries on one page of a store list: two rows of two.</summary>
		public const int storeEntriesPerPage = 4;

		static void BuildStore()
		{
			store = Make.Child<IngameStore>(null, "IngameStore", false);
			store.categories = Data.StoreCategories();
			store.items = Data.StoreItems();
			store.coinsCategory = "coins";
			store.diamondsCategory = "diamonds";
			store.fullVersionItem = "fullversion";
			// The catalogue is as given: what an item leaves empty (a picture, a prefab) stays so.
			Make.Leave(store, "categories", "items");
			game.Set("ingameStoreObject", store.gameObject);

			storeUI = Make.Child<RectTransform>(canvas, "IngameStoreUI").gameObject.AddComponent<IngameStoreUI>();
			Transform t = storeUI.transform;
			storeUI.background = Make.Child<IngameStoreBackground>(t, "Background", false);
			storeUI.panel = Make.Child<RectTransform>(t, "Panel", false);
			storeUI.header = Make.Object("Header", storeUI.panel);
			storeUI.textCoins = Make.Child<Text>(storeUI.header.transform, "coins");
			storeUI.textDiamonds = Make.Child<Text>(storeUI.header.transform, "diamonds");
			storeUI.btnClose = Make.Button(t, "close", storeUI, "OnClick", "close").gameObject;
			storeUI.btnRestore = Make.Button(storeUI.panel, "restore", storeUI, "OnClick", "restore").gameObject;
			storeUI.popup = StorePopup(t);
			Make.Leave(storeUI, "selection");

			GameObject small = StorePage(t, "Small", IapCategoryType.small, false, false);
			GameObject overview = StorePage(t, "Overview", IapCategoryType.overview, false, false);
			GameObject standard = StorePage(t, "Standard", IapCategoryType.standard, true, true);
			GameObject preview = StorePage(t, "Preview", IapCategoryType.preview, true, true);
			GameObject currency = StorePage(t, "Currency", IapCategoryType.currency, false, false);

			GameObject[] all = new GameObject[]{ storeUI.btnClose, storeUI.panel.gameObject, small, overview, standard, preview, currency };
			AnimatorController controller = new AnimatorController();
			OnAnimatorStateReached hidden = ScriptableObject.CreateInstance<OnAnimatorStateReached>();
			hidden.visible = false;
			controller.AddState("hidden", 1f, true, hidden, StoreModeShows.Objects(all));
			controller.AddTransition(null, controller.states[0], -1f, new AnimatorCondition(AnimatorConditionMode.Less, "mode", 0f));
			StoreMode(controller, "small", 0, all, storeUI.btnClose, small);
			StoreMode(controller, "overview", 1, all, storeUI.btnClose, storeUI.panel.gameObject, overview);
			StoreMode(controller, "standard", 2, all, storeUI.btnClose, storeUI.panel.gameObject, standard);
			StoreMode(controller, "preview", 3, all, storeUI.btnClose, storeUI.panel.gameObject, preview);
			StoreMode(controller, "currency", 4, all, storeUI.btnClose, storeUI.panel.gameObject, currency);
			Animator animator = storeUI.gameObject.AddComponent<Animator>();
			animator.runtimeAnimatorController = controller;
			// The controller's "mode" starts at -1: the store is hidden.
			animator.SetInteger("mode", -1);
			storeUI.animator = animator;

			StoreStudioSet set = Make.Child<StoreStudioSet>(globals.GetComponentInChildren<StoreStudio>(true).transform, "Set0");
			Camera cam = Make.Child<Camera>(set.transform, "Camera");
			cam.targetTexture = new RenderTexture(256, 256, 16);
			set.Set("__id", 0).Set("cam", cam).Set("position", Make.Object("Position", set.transform));
		}

		static void StoreMode(AnimatorController _controller, string _name, int _mode, GameObject[] _all, params GameObject[] _shown)
		{
			AnimatorState state = _controller.AddState(_name, 1f, true, StoreModeShows.Objects(_all, _shown));
			_controller.AddTransition(null, state, -1f, new AnimatorCondition(AnimatorConditionMode.Equals, "mode", _mode));
		}

		/// <summary>
		/// The confirm popup: yes, no and OK report to the popup; its animator brings it in while
		/// "show" is set and switches it off once it is out (OnPopupHidden).
		/// </summary>
		static IngameStorePopup StorePopup(Transform _parent)
		{
			IngameStorePopup popup = Make.Child<IngameStorePopup>(_parent, "StorePopup");
			popup.message = Make.Child<Text>(popup.transform, "Message");
			popup.btnYes = Make.Button(popup.transform, "yes", popup, "OnClick", "yes").gameObject;
			popup.btnNo = Make.Button(popup.transform, "no", popup, "OnClick", "no").gameObject;
			popup.btnOK = Make.Button(popup.transform, "ok", popup, "OnClick", "ok").gameObject;
			AnimatorController controller = new AnimatorController();
			AnimatorState idle = controller.AddState("idle", 1f, true);
			AnimatorState visible = controller.AddState("visible", 1f, true);
			AnimatorState disappear = controller.AddState("disappear", Animators.fadeTime, false);
			AnimatorState hidden = controller.AddState("hidden", 1f, true, ScriptableObject.CreateInstance<OnPopupHidden>());
			controller.AddTransition(idle, visible, -1f, new AnimatorCondition(AnimatorConditionMode.If, "show"));
			controller.AddTransition(visible, disappear, -1f, new AnimatorCondition(AnimatorConditionMode.IfNot, "show"));
			controller.AddTransition(disappear, hidden, 1f);
			popup.animator = popup.gameObject.AddComponent<Animator>();
			popup.animator.runtimeAnimatorController = controller;
			return popup;
		}

		/// <summary>
		/// A page of the store: its title and overview button, the list (a scrollable page of two
		/// rows of two with previous and next buttons) and, as the style asks, the selection of
		/// the item, the tabs and the special button to deco mode. The small page shows one entry.
		/// </summary>
		static GameObject StorePage(Transform _parent, string _name, IapCategoryType _style, bool _selection, bool _tabs)
		{
			IngameStorePage page = Make.Child<RectTransform>(_parent, _name, false).gameObject.AddComponent<IngameStorePage>();
			Transform t = page.transform;
			page.style = _style;
			page.title = Make.Child<Text>(t, "Title");
			List<string> empty = new List<string>();
			if(_style == IapCategoryType.small){
				page.singleEntry = StoreEntry(t, "Entry");
				Make.Leave(page, "scrollablePage", "selection", "prefabTab", "btnOverview");
				return page.gameObject;
			}
			empty.Add("singleEntry");
			if(_style == IapCategoryType.overview){
				empty.Add("btnOverview");
			}
			else{
				page.btnOverview = Make.Button(t, "overview", storeUI, "OnClick", "overview").gameObject;
			}
			page.scrollablePage = StoreList(t, _style != IapCategoryType.overview);
			if(_selection){
				page.selection = StoreSelection(t);
			}
			else{
				empty.Add("selection");
			}
			if(_tabs){
				Transform tabs = Make.Object("Tabs", t).transform;
				IngameStoreTab tab = Make.Child<IngameStoreTab>(tabs, "Tab");
				Make.Wire(tab, tab, "OnClick");
				tab.objActive = Make.Object("Active", tab.transform);
				tab.objSelected = Make.Object("Selected", tab.transform);
				tab.txtLabelActive = Make.Child<Text>(tab.objActive.transform, "Label");
				tab.txtLabelSelected = Make.Child<Text>(tab.objSelected.transform, "Label");
				tab.notifierObj = Make.Object("Notifier", tab.transform);
				tab.txtNotifier = Make.Child<Text>(tab.notifierObj.transform, "Text");
				page.prefabTab = tab.gameObject;
				IngameStoreSpecialButton special = Make.Child<IngameStoreSpecialButton>(t, "decoMode");
				special.id = "decoMode";
				Make.Wire(special, special, "OnClick");
			}
			else{
				empty.Add("prefabTab");
			}
			Make.Leave(page, empty.ToArray());
			return page.gameObject;
		}

		/// <summary>
		/// The list: viewport, content and four placeholders where the entries of a page stand
		/// (the list copies the entry for the previous, current and next page), the navigation bar.
		/// </summary>
		static ScrollablePage StoreList(Transform _parent, bool _items)
		{
			RectTransform viewport = Make.Child<RectTransform>(_parent, "Viewport");
			viewport.sizeDelta = new Vector2(440f, 400f);
			ScrollRect scroll = viewport.gameObject.AddComponent<ScrollRect>();
			RectTransform content = Make.Child<RectTransform>(viewport, "Content");
			content.sizeDelta = new Vector2(440f, 400f);
			scroll.content = content;
			scroll.viewport = viewport;
			ScrollablePage list = viewport.gameObject.AddComponent<ScrollablePage>();
			RectTransform entry = (RectTransform)StoreEntry(content, "Entry", _items).transform;
			entry.sizeDelta = new Vector2(190f, 190f);
			RectTransform[] placeholders = new RectTransform[storeEntriesPerPage];
			for(int i=0; i<placeholders.Length; ++i)
			{
				placeholders[i] = Make.Child<RectTransform>(content, "Placeholder" + i);
				placeholders[i].anchoredPosition = new Vector2((i % 2) * 220f, (i / 2) * -220f);
				placeholders[i].sizeDelta = entry.sizeDelta;
			}
			ScrollNavigationBar bar = Make.Child<ScrollNavigationBar>(_parent, "Navigation");
			bar.btnPrev = Make.Button(bar.transform, "previous", list, "OnPreviousPage").gameObject;
			bar.btnNext = Make.Button(bar.transform, "next", list, "OnNextPage").gameObject;
			bar.indicator = Make.Child<Image>(bar.transform, "Indicator").gameObject;
			bar.spriteActive = Assets.Sprite("page_active");
			bar.spriteInactive = Assets.Sprite("page_inactive");
			list.Set("transViewport", viewport).Set("transContent", content).Set("scrollRect", scroll).Set("navigationBar", bar)
				.Set("prefab", entry).Set("placeholders", placeholders).Set("numRows", 2);
			return list;
		}

		/// <summary>
		/// An entry of a list: a click selects it (an item) or opens it (a category); icon, title,
		/// count, new-items badge, indicators and, for items, their marks and the purchase button.
		/// </summary>
		static IngameStoreEntry StoreEntry(Transform _parent, string _name, bool _purchase = true)
		{
			IngameStoreEntry entry = Make.Child<RectTransform>(_parent, _name).gameObject.AddComponent<IngameStoreEntry>();
			Make.Wire(entry, entry, "OnClick");
			Transform t = entry.transform;
			entry.objNotifier = Make.Object("Notifier", t);
			entry.txtNotifier = Make.Child<Text>(entry.objNotifier.transform, "Text");
			entry.contentCoins = Make.Object("ContentCoins", t);
			entry.txtContentCoins = Make.Child<Text>(entry.contentCoins.transform, "Text");
			entry.contentDiamonds = Make.Object("ContentDiamonds", t);
			entry.txtContentDiamonds = Make.Child<Text>(entry.contentDiamonds.transform, "Text");
			entry.objCount = Make.Object("Count", t);
			entry.txtCount = Make.Child<Text>(entry.objCount.transform, "Text");
			if(_purchase){
				entry.purchaseButton = StoreButton(t, "purchase");
			}
			else{
				// A category's entry has none of an item's marks.
				Make.Leave(entry, "purchaseButton", "indicatorPurchased", "indicatorStackable", "indicatorCoins", "indicatorDiamonds", "indicatorMoney", "indicatorUnavailable");
			}
			return entry;
		}

		/// <summary>
		/// The selected item: its picture (the studio's render or the screenshot), its text with or
		/// without the countdown, the purchased mark and the two buy buttons (money; coins or
		/// diamonds).
		/// </summary>
		static IngameStoreSelection StoreSelection(Transform _parent)
		{
			IngameStoreSelection selection = Make.Child<RectTransform>(_parent, "Selection").gameObject.AddComponent<IngameStoreSelection>();
			Transform t = selection.transform;
			selection.transformMask = Make.Child<RectTransform>(t, "Mask");
			selection.transformMask.sizeDelta = new Vector2(300f, 200f);
			selection.renderImage = Make.Child<RawImage>(selection.transformMask, "Render");
			selection.screenshot = Make.Child<RectTransform>(selection.transformMask, "Screenshot").gameObject.AddComponent<Image>();
			selection.countdown = Make.Object("Countdown", t);
			selection.textCountdown = Make.Child<Text>(selection.countdown.transform, "Text");
			selection.btnBuy1 = StoreButton(t, "buy1");
			selection.btnBuy2 = StoreButton(t, "buy2");
			return selection;
		}

		/// <summary>
		/// A purchase button with one variant per currency, each showing its price (normal), locked,
		/// busy, too expensive (leads to the currency) or offline (tells so); "purchased" when the
		/// item is sold out.
		/// </summary>
		static IngameStoreButton StoreButton(Transform _parent, string _name)
		{
			IngameStoreButton button = Make.Child<IngameStoreButton>(_parent, _name);
			button.varMoney = StoreButtonVariant(button, "money");
			button.varCoins = StoreButtonVariant(button, "coins");
			button.varDiamonds = StoreButtonVariant(button, "diamonds");
			button.objPurchased = Make.Object("purchased", button.transform);
			return button;
		}

		static IngameStoreButtonVariant StoreButtonVariant(IngameStoreButton _button, string _name)
		{
			IngameStoreButtonVariant variant = Make.Child<IngameStoreButtonVariant>(_button.transform, _name);
			Transform t = variant.transform;
			variant.objNormal = Make.Button(t, "buy", _button, "OnClick").gameObject;
			variant.objLocked = Make.Object("locked", t);
			variant.objBusy = Make.Object("busy", t);
			variant.objTooExpensive = Make.Button(t, "tooExpensive", _button, "OnClickTooExpensiv").gameObject;
			variant.objOffline = Make.Button(t, "offline", _button, "OnClickOffline").gameObject;
			foreach(GameObject obj in new GameObject[]{ variant.objNormal, variant.objLocked, variant.objBusy, variant.objTooExpensive })
			{
				Make.Child<Text>(obj.transform, "Text");
			}
			return variant;
		}
	}

	public static partial class Data
	{
		/// <summary>The decorations' Christmas tab, sold only in its season (SeasonDependentIds).</summary>
		public const string xmasTab = "deco_xmas";
		/// <summary>The decoration on the Christmas tab.</summary>
		public const string xmasItem = "carpet_00";
		/// <summary>An offer for the first three days after the install.</summary>
		public const string offerItem = "item_antibiotic_std";

		/// <summary>
		/// The store's categories in the overview's order: coin packs, diamond packs, animals,
		/// items, decorations (standard and, in its season, Christmas; with the way to deco mode).
		/// A sub-category's index is the subCategory of its items.
		/// </summary>
		public static IapCategory[] StoreCategories()
		{
			return new IapCategory[]{
				StoreCategory("coins", 5, IapCategoryType.currency, StoreTab("coins", 0)),
				StoreCategory("diamonds", 4, IapCategoryType.currency, StoreTab("diamonds", 1)),
				StoreCategory("animals", 3, IapCategoryType.standard, StoreTab("animals", 2)),
				StoreCategory("items", 2, IapCategoryType.standard, StoreTab("items", 4)),
				StoreCategory("decorations", 1, IapCategoryType.preview, StoreTab("decorations", 3), StoreTab(xmasTab, 5)).Set("specialButtons", new string[]{ "decoMode" }),
			};
		}

		static IapCategory StoreCategory(string _id, int _priority, IapCategoryType _style, params IapSubCategory[] _tabs)
		{
			return Serialized.New<IapCategory>("id", _id, "locaIdTitle", "STORE_CATEGORY_" + _id.ToUpper(), "priority", _priority, "style", _style, "subCategories", _tabs);
		}

		static IapSubCategory StoreTab(string _id, int _index)
		{
			return Serialized.New<IapSubCategory>("id", _id, "index", _index, "locaID", "STORE_TAB_" + _id.ToUpper());
		}

		/// <summary>
		/// The store's items with the game's ids: coin and diamond packs for money and coins for
		/// diamonds; the animal types (AnimalTypeInfo.storeID; the labrador comes free), a bundle
		/// of the cat and treats for money, the full version (hidden, money only); the cat is shown in the studio, the bundle
		/// by a screenshot; the inventory's
		/// items (Item.storeID) with a first-days offer and a locked one; the Christmas carpet
		/// ("DecoType_NN"). The decorations' own items join them from the deco area's data.
		/// </summary>
		public static IapItem[] StoreItems()
		{
			IapItem bundle = Item("bundle_pets", 2, IapType.bundle, -1, -1, 0, 0).Set("sku", StoreSku("bundle_pets")).Set("screenshot", Assets.Sprite("screenshot_bundle_pets"));
			bundle.contents.ids = new string[]{ newsItem, "item_treat_std" };
			return new IapItem[]{
				Item("coins_small", 0, IapType.currency, -1, -1, 500, 0).Set("sku", StoreSku("coins_small")).Set("priority", 3),
				Item("coins_big", 0, IapType.currency, -1, -1, 3000, 0).Set("sku", StoreSku("coins_big")).Set("priority", 2),
				Item("coins_for_diamonds", 0, IapType.currency, -1, 10, 1000, 0).Set("priority", 1),
				Item("diamonds_small", 1, IapType.currency, -1, -1, 0, 20).Set("sku", StoreSku("diamonds_small")).Set("priority", 2),
				Item("diamonds_big", 1, IapType.currency, -1, -1, 0, 120).Set("sku", StoreSku("diamonds_big")).Set("priority", 1),
				Item(newsItem, 2, IapType.item, -1, 30, 0, 0).Set("priority", 3).Set("previewPrefab", Make.Child<Animator>(null, "preview_" + newsItem, false).gameObject),
				Item("animal_labrador", 2, IapType.item, 800, -1, 0, 0).Set("priority", 2),
				bundle.Set("priority", 1),
				Item("fullversion", 2, IapType.item, -1, -1, 0, 0).Set("hidden", true).Set("sku", StoreSku("fullversion")),
				Item("item_treat_std", 4, IapType.item, 20, -1, 0, 0).Set("priority", 6),
				Item("item_bandage_std", 4, IapType.item, 80, -1, 0, 0).Set("priority", 5),
				Item(offerItem, 4, IapType.item, -1, 2, 0, 0).Set("priority", 4).Set("specialOfferTimes", new SpecialOfferTime[]{ Serialized.New<SpecialOfferTime>("hoursStart", 0, "hoursEnd", 72) }),
				Item("item_germicide_std", 4, IapType.item, 60, -1, 0, 0).Set("priority", 3),
				Item("item_shampoo_std", 4, IapType.item, 40, -1, 0, 0).Set("priority", 2),
				Item("item_thread_std", 4, IapType.item, 70, -1, 0, 0).Set("priority", 1).Set("locked", true),
				Item(xmasItem, 5, IapType.item, 250, -1, 0, 0),
			};
		}

		static SkuData StoreSku(string _id)
		{
			SkuData sku = new SkuData();
			sku.google = "sku_" + _id;
			sku.apple = "sku_" + _id;
			return sku;
		}
	}
}
