/*
 * Drives a purchase button that shows one of three price variants: money, coins or diamonds. Each
 * variant is a child whose own sub-objects switch between the normal, locked, busy, too-expensive
 * and offline looks. SetData picks the variant for the item's currency, and a maxed-out item hides
 * its coins and diamonds variants. Each variant polls IngameStore.busy and OnlineTester.online
 * every frame and redraws when either changes. Clicks go to the callback if one was given,
 * otherwise straight to IngameStore.OnBuy; the too-expensive look opens a currency category
 * instead.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Store
{
	// a store button for internal use.

	public class IngameStoreButton : MonoBehaviour
	{
		/// <summary>
		/// Child variants, each of which may be null, which InitVar skips; SetData activates only
		/// the one for the current currency.
		/// </summary>
		public IngameStoreButtonVariant varMoney;
		public IngameStoreButtonVariant varCoins;
		public IngameStoreButtonVariant varDiamonds;
		/// <summary>
		/// Shown when the item's purchase limit is reached.
		/// </summary>
		public GameObject			objPurchased;
		private CurrencyType 	type;
		private string 		id;
		/// <summary>
		/// Set when a money button is filled offline before the store inventory was queried; Update
		/// then re-reads the price once IngameStore.inventoryQueried turns true.
		/// </summary>
		private bool			checkWhenOnline;
		/// <summary>
		/// Receives the id and currency on click; when it is null, OnClick buys directly through
		/// IngameStore.OnBuy.
		/// </summary>
		protected StoreButtonDelegate callback;

	    /* Instead of having a lot of little classes for the single variants, let this class manage its sub-items */
		public void SetData(string _id, CurrencyType _type, string _costs, decimal _value, bool _locked, bool _purchasedMax)
		{
			// Passes a null callback, so clicks on this button buy directly.
			SetData(_id, _type, _costs, _value, _locked, _purchasedMax, null);
		}

		public void SetData(string _id, CurrencyType _type, string _costs, decimal _value, bool _locked, bool _purchasedMax, StoreButtonDelegate _callback)
		{
			id          = _id;
			type        = _type;
			callback    = _callback;

			if (objPurchased != null)
				objPurchased.SetActive(_purchasedMax);

			// If device is offline and item can only be purchased for money, then there's a chance that we don't get the correct price string from the SDK.
			// Set up money button, but update it once device goes online again and we get the correct price.
			checkWhenOnline = (_type == CurrencyType.money) && _purchasedMax == false && OnlineTester.online == false && !IngameStore.inventoryQueried;

			// A null price string becomes empty, so variant texts are never assigned null.
			string costs = (_costs != null) ? _costs : string.Empty;

			// set active
			InitVar(varMoney, (_type == CurrencyType.money) && (_purchasedMax == false || checkWhenOnline), costs, _value, _locked);
		    // Coins and diamonds variants show only for their own currency and while the item is
		    // not maxed out; each call also hides the variant when its condition is false.
		    InitVar(varCoins, (_type == CurrencyType.coins) && _purchasedMax == false, costs, _value, _locked);
		    InitVar(varDiamonds, _type == CurrencyType.diamonds && _purchasedMax == false, costs, _value, _locked);
		}

        /// <summary>
        /// Runs the deferred refresh at most once per SetData: the money variant is re-initialized
        /// from the item's current price and availability, and the flag is cleared even if no item
        /// is found.
        /// </summary>
        void Update()
		{
			if (checkWhenOnline && IngameStore.inventoryQueried)
			{
				IapItem item = IngameStore.GetItem(id, false);
				if (item != null)
					InitVar(varMoney, item.GetAvailability() == Availability.available, item.price, item.priceValue, item.locked);
				checkWhenOnline = false;
			}
        }

		/// <summary>
		/// Activates or hides one variant and initializes it in both cases, using the currency
		/// stored by SetData, so a hidden variant still holds current texts and state.
		/// </summary>
		protected void InitVar(IngameStoreButtonVariant _var, bool _active, string _costs, decimal _value, bool _locked)
		{
			if (_var == null)
				return;

			_var.gameObject.SetActive(_active);
			_var.Init(type, _costs, _value, _locked);
		}

		/// <summary>
		/// Plays the click sound before handing the purchase on.
		/// </summary>
		public void OnClick()
		{
			IngameStoreUI.OnPlaySound(IngameStoreSound.button1);

			// no callback means buy
			if (callback != null)
				callback(id, type);
			else
				IngameStore.OnBuy(id, type);
		}

		/// <summary>
		/// Shows a message-only popup with no callback, so closing it triggers nothing further.
		/// </summary>
		public void OnClickOffline()
		{
			IngameStoreUI.OnPlaySound(IngameStoreSound.button1);

			IngameStoreUI.Popup.Show( LocaManager.GetString("STORE_OFFLINE"), null );
		}

		/// <summary>
		/// A coins price opens the coins category; any other currency opens the diamonds category.
		/// </summary>
		public void OnClickTooExpensiv()
		{
			IngameStoreUI.OnPlaySound(IngameStoreSound.button1);

			IngameStoreUI.ShowCategory( type == CurrencyType.coins ? IngameStore.coinsCategoryID : IngameStore.diamondsCategoryID, 0, true );
		}
	}

	// the variants connected to the purchase buttons, e.g. price, offline, busy, etc.

	public class IngameStoreButtonVariant : MonoBehaviour
	{
		/// <summary>
		/// Alternative looks of one variant; any may be null, and SetState keeps exactly the
		/// matching ones active.
		/// </summary>
		public GameObject 		objNormal;
		public GameObject 		objLocked;
		public GameObject 		objBusy;
		public GameObject 		objTooExpensive;
		public GameObject 		objOffline;
		/// <summary>
		/// The last busy and online values applied; Update compares them against the live flags to
		/// detect a change.
		/// </summary>
		protected bool 	busy;
		protected bool	online;
		protected bool	tooExpensive;
		protected bool	locked;
		protected Text	txtNormal;
        protected Text	txtLocked;
        protected Text	txtBusy;
        protected Text	txtTooExpensive;
        protected ButtonState state;
		protected CurrencyType currency;
		/// <summary>
		/// The numeric price that SetState compares against the player's coins or diamonds balance.
		/// </summary>
		protected decimal costsValue;

		/// <summary>
		/// Redraws only when the store busy flag or online flag differs from what was last applied;
		/// while busy, the busy text is refreshed every frame.
		/// </summary>
		void Update()
		{
			if (IngameStore.busy != busy || OnlineTester.online != online)
				SetState(IngameStore.busy, OnlineTester.online);

			if (txtBusy != null && busy)
				txtBusy.text = IngameStoreUI.GetBusyString();
		}

		/// <summary>
		/// Finds the first Text under each look, including inactive children, and writes the price
		/// into the normal, locked and too-expensive texts. It then stores the values and applies
		/// the current state right away.
		/// </summary>
		public void Init(CurrencyType _currency, string _costs, decimal _value, bool _locked)
		{
			txtNormal       = GetTextInChildren(objNormal);
			txtLocked       = GetTextInChildren(objLocked);
			txtBusy         = GetTextInChildren(objBusy);
			txtTooExpensive = GetTextInChildren(objTooExpensive);

			if (txtNormal != null)
				txtNormal.text = _costs;
			if (txtLocked != null)
				txtLocked.text = _costs;
			if (txtTooExpensive != null)
				txtTooExpensive.text = _costs;

			currency    = _currency;
			costsValue  = _value;
			locked      = _locked;

			SetState(IngameStore.busy, OnlineTester.online);
		}

		/// <summary>
		/// Locked overrides everything; otherwise busy shows; then an offline money price shows the
		/// offline look; otherwise the normal or too-expensive look follows the balance. Example: a
		/// coins price of 500 with IngameStore.coins at 300, not busy and not locked, sets
		/// tooExpensive, so only objTooExpensive is active. Money is never too expensive.
		/// </summary>
		public void SetState(bool _busy, bool _online)
		{
			switch(currency)
			{
				case CurrencyType.coins    : tooExpensive = (decimal)IngameStore.coins < costsValue; break;
				case CurrencyType.diamonds : tooExpensive = (decimal)IngameStore.diamonds < costsValue; break;
				default : tooExpensive = false; break;
			}

			if (objLocked != null)
				objLocked.SetActive(locked);
			if (objBusy != null)
				objBusy.SetActive(_busy && !locked);
			if (objOffline != null)
				objOffline.SetActive(!locked && !_busy && !_online && currency == CurrencyType.money);
			if (objNormal != null)
				objNormal.SetActive(!locked && !_busy && (_online || currency != CurrencyType.money) && !tooExpensive);
			if (objTooExpensive != null)
				objTooExpensive.SetActive(!locked && !_busy && (_online || currency != CurrencyType.money) && tooExpensive);

			// Records the global flags rather than the arguments, because those are what Update
			// compares against on the next frame.
			busy = IngameStore.busy;
			online = OnlineTester.online;
		}

		protected Text GetTextInChildren(GameObject _obj)
		{
			return (_obj != null) ? _obj.GetComponentInChildren<Text>(true) : null;
		}
	}
}
