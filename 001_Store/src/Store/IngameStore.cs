using System;
using System.Collections.Generic;
using UnityEngine;
using Billing;

namespace Store
{
	/// <summary>
	/// The store's logic: catalogue, wallet, buying, billing, restore and new-item tracking. The
	/// catalogue is this component's serialized data; everything else is static, so the game can
	/// set callbacks and subscribe before the store object is switched on. Wallet, install time,
	/// seen items and owned purchases are kept in PlayerPrefs.
	/// </summary>
	public class IngameStore : MonoBehaviour
	{
		public const string keyCoins		= "store_coins";
		public const string keyDiamonds		= "store_diamonds";
		public const string keyInstalled	= "store_installed";
		public const string keyKnown		= "store_known";
		public const string keyOwned		= "store_owned";

		//Public member data
		public IapCategory[]	categories = new IapCategory[0];
		public IapItem[]		items = new IapItem[0];
		public string			coinsCategory;
		public string			diamondsCategory;
		public string			fullVersionItem;	// owning this item means the full version

		//Callbacks set by the game
		static public Func<string, string>			LocaCallback;
		static public ItemDataDelegate				itemDataCallback;
		static public Func<string, Availability>	checkAvailabilityCallback;

		//Events
		static public event Action<string, string, string, float>	OnPurchase = delegate {};
		static public event Action<int, int, bool>					OnCurrenciesUpdated = delegate {};
		static public event Action									OnStoreClose = delegate {};
		static public event Action<int>								OnCoinsAdded = delegate {};
		static public event Action<int>								OnNewItemsChanged = delegate {};
		// Raised by IngameStoreSpecialButton, so a field and not an event.
		static public Action<string>								OnSpecialButton = (string _id) => {};

		//Static member data
		static protected IapCategory[]		categoryList = new IapCategory[0];
		static protected IapItem[]			itemList = new IapItem[0];
		static protected List<string>		known = new List<string>();
		static protected List<string>		owned = new List<string>();
		static protected DateTime			installed = DateTime.Now;
		static protected string				fullVersionID;

		//Properties
		static public int		coins { get; protected set; }
		static public int		diamonds { get; protected set; }
		static public bool		busy { get; protected set; }
		static public bool		initialized { get; protected set; }
		static public bool		inventoryQueried { get; protected set; }
		static public int		numItemsAvailable { get; protected set; }
		static public string	coinsCategoryID { get; protected set; }
		static public string	diamondsCategoryID { get; protected set; }

		static public bool		fullVersion { get { return !string.IsNullOrEmpty(fullVersionID) && owned.Contains(fullVersionID); } }
		static public TimeSpan	timeSinceAppInstalled { get { return DateTime.Now - installed; } }


		protected void Awake()
		{
			categoryList		= categories;
			itemList			= items;
			coinsCategoryID		= coinsCategory;
			diamondsCategoryID	= diamondsCategory;
			fullVersionID		= fullVersionItem;

			// Each sub-category gets the items whose subCategory is its index.
			List<IapItem> subItems = new List<IapItem>();
			for (int c = 0; c < categoryList.Length; ++c)
			{
				for (int s = 0; s < categoryList[c].subCategories.Length; ++s)
				{
					subItems.Clear();
					for (int i = 0; i < itemList.Length; ++i)
					{
						if (itemList[i].subCategory == categoryList[c].subCategories[s].index)
							subItems.Add(itemList[i]);
					}
					categoryList[c].subCategories[s].items = subItems.ToArray();
				}
			}

			coins		= PlayerPrefs.GetInt(keyCoins, 0);
			diamonds	= PlayerPrefs.GetInt(keyDiamonds, 0);

			if (!PlayerPrefs.HasKey(keyInstalled))
				PlayerPrefs.SetString(keyInstalled, DateTime.Now.Ticks.ToString());
			installed = new DateTime(long.Parse(PlayerPrefs.GetString(keyInstalled)));

			known = LoadList(keyKnown);
			owned = LoadList(keyOwned);
			for (int i = 0; i < itemList.Length; ++i)
				itemList[i].isNew = !known.Contains(itemList[i].id);

			initialized = true;
			OnCurrenciesUpdated(coins, diamonds, false);

			List<string> skus = new List<string>();
			for (int i = 0; i < itemList.Length; ++i)
			{
				if (itemList[i].isPurchasableForMoney)
					skus.Add(itemList[i].sku.GetID());
			}
			BillingService.QueryProducts(skus.ToArray(), OnProducts);
		}


		#region CATALOGUE
		/// <summary>
		/// Looks an item up by its id or, with _orSku, by its id or its external store id. Null if
		/// none matches.
		/// </summary>
		static public IapItem GetItem(string _id, bool _orSku)
		{
			for (int i = 0; i < itemList.Length; ++i)
			{
				if (_orSku ? itemList[i].HasIdOrSku(_id) : itemList[i].id == _id)
					return itemList[i];
			}
			return null;
		}

		static public IapCategory GetCategory(string _id)
		{
			for (int i = 0; i < categoryList.Length; ++i)
			{
				if (categoryList[i].id == _id)
					return categoryList[i];
			}
			return null;
		}

		static public IapCategory GetCategory(int _index)
		{
			return (_index >= 0 && _index < categoryList.Length) ? categoryList[_index] : null;
		}

		static public int GetCategoryCount()
		{
			return categoryList.Length;
		}

		/// <summary>
		/// Counts the new items that can be bought in every category and reports the total.
		/// </summary>
		static public void CountNewItems()
		{
			numItemsAvailable = 0;
			for (int i = 0; i < categoryList.Length; ++i)
			{
				categoryList[i].CountNewItems();
				numItemsAvailable += categoryList[i].numNew;
			}
			OnNewItemsChanged(numItemsAvailable);
		}

		/// <summary>
		/// The item has been seen and is no longer new, also in later runs; _count recounts at once.
		/// </summary>
		static public void MarkAsKnown(IapItem _item, bool _count)
		{
			_item.isNew = false;
			if (!known.Contains(_item.id))
			{
				known.Add(_item.id);
				PlayerPrefs.SetString(keyKnown, string.Join(";", known));
			}
			if (_count)
				CountNewItems();
		}

		static protected void OnProducts(ProductDetails[] _products)
		{
			for (int i = 0; i < _products.Length; ++i)
			{
				IapItem item = GetItem(_products[i].sku, true);
				if (item == null)
					continue;
				item.price			= _products[i].price;
				item.priceValue		= _products[i].priceValue;
				item.currency		= _products[i].currency;
				item.title			= _products[i].title;
				item.description	= _products[i].description;
			}
			inventoryQueried = true;
		}
		#endregion


		#region WALLET
		/// <summary>
		/// A negative amount spends. Returns false and changes nothing if the balance would drop
		/// below zero.
		/// </summary>
		static public bool AddCoins(int _amount, bool _save)
		{
			return AddCurrencies(_amount, 0, _save);
		}

		static public bool AddDiamonds(int _amount, bool _save)
		{
			return AddCurrencies(0, _amount, _save);
		}

		static protected bool AddCurrencies(int _coins, int _diamonds, bool _save)
		{
			if (coins + _coins < 0 || diamonds + _diamonds < 0)
				return false;

			coins		+= _coins;
			diamonds	+= _diamonds;
			PlayerPrefs.SetInt(keyCoins, coins);
			PlayerPrefs.SetInt(keyDiamonds, diamonds);

			if (_coins > 0)
				OnCoinsAdded(_coins);
			OnCurrenciesUpdated(coins, diamonds, _save);
			return true;
		}
		#endregion


		#region BUYING
		/// <summary>
		/// Coins and diamonds are charged (after the popup's yes if the item asks for it) and the
		/// item granted; money goes to the billing service, and the store stays busy until it
		/// answers. An expired, locked or sold-out item, or a currency it has no price in, can't be
		/// bought; a hidden item (the full version) can.
		/// </summary>
		static public void OnBuy(string _id, CurrencyType _currency)
		{
			IapItem item = GetItem(_id, false);
			Availability availability = (item == null) ? Availability.undef : item.GetAvailability();
			if (item == null || busy || availability == Availability.expired || availability == Availability.locked || availability == Availability.maxPurchased || !IsPriced(item, _currency))
			{
				Debug.LogError("IngameStore.OnBuy - can't buy " + _id);
				return;
			}

			if (_currency == CurrencyType.money)
			{
				busy = true;
				BillingService.Purchase(item.sku.GetID(), (bool _paid) => OnBillingPurchase(item, _paid));
				return;
			}

			int costs = (_currency == CurrencyType.coins) ? item.priceCoins : item.priceDiamonds;
			if (item.requestPopup)
				IngameStoreUI.Popup.Show(_currency, costs, (bool _yes) => { if (_yes) Pay(item, _currency, costs); });
			else
				Pay(item, _currency, costs);
		}

		static protected bool IsPriced(IapItem _item, CurrencyType _currency)
		{
			if (_currency == CurrencyType.coins)
				return _item.isPurchasableForCoins;
			if (_currency == CurrencyType.diamonds)
				return _item.isPurchasableForDiamonds;
			return _item.isPurchasableForMoney;
		}

		static protected void Pay(IapItem _item, CurrencyType _currency, int _costs)
		{
			if (AddCurrencies(_currency == CurrencyType.coins ? -_costs : 0, _currency == CurrencyType.diamonds ? -_costs : 0, false))
				Grant(_item, string.Empty, _currency.ToString(), _costs);
		}

		static protected void OnBillingPurchase(IapItem _item, bool _paid)
		{
			busy = false;
			if (!_paid)
				return;

			if (!_item.consumable)
				AddOwned(_item.id);
			Grant(_item, _item.sku.GetID(), _item.currency, (float)_item.priceValue);
		}

		/// <summary>
		/// Raises OnPurchase for what the item grants. The price goes with it: the game takes a
		/// price of zero or less as a restored or free grant. A bundle's price is shared among its
		/// ids. Saves at the end.
		/// </summary>
		static protected void Grant(IapItem _item, string _sku, string _currency, float _price)
		{
			if (_item.type == IapType.bundle)
			{
				for (int i = 0; i < _item.contents.ids.Length; ++i)
					OnPurchase(_item.contents.ids[i], _sku, _currency, _price / _item.contents.ids.Length);
			}
			else
			{
				if (_item.type == IapType.currency)
					AddCurrencies(_item.contents.coins, _item.contents.diamonds, false);
				OnPurchase(_item.id, _sku, _currency, _price);
			}
			OnCurrenciesUpdated(coins, diamonds, true);
		}

		/// <summary>
		/// Grants the owned purchases that the billing service reports and this device does not know
		/// yet.
		/// </summary>
		static public void Restore()
		{
			busy = true;
			BillingService.Restore((string[] _skus) =>
			{
				busy = false;
				for (int i = 0; i < _skus.Length; ++i)
				{
					IapItem item = GetItem(_skus[i], true);
					if (item == null || item.consumable || owned.Contains(item.id))
						continue;
					AddOwned(item.id);
					Grant(item, _skus[i], item.currency, 0f);
				}
			});
		}

		/// <summary>
		/// After a load, grants again the owned paid ids that the game's state does not hold
		/// (nothing owned of them), so a reset or lost save keeps them and a normal load adds
		/// nothing twice.
		/// </summary>
		static public void RePurchaseItems()
		{
			for (int i = 0; i < owned.Count; ++i)
			{
				IapItem item = GetItem(owned[i], false);
				if (item == null)
					continue;

				string[] ids = (item.type == IapType.bundle) ? item.contents.ids : new string[] { item.id };
				for (int n = 0; n < ids.Length; ++n)
				{
					int current = 0, max;
					TimeSpan left;
					if (itemDataCallback != null)
						itemDataCallback(ids[n], out current, out max, out left);
					if (current <= 0)
						OnPurchase(ids[n], item.sku.GetID(), item.currency, 0f);
				}
			}
		}

		static protected void AddOwned(string _id)
		{
			owned.Add(_id);
			PlayerPrefs.SetString(keyOwned, string.Join(";", owned));
		}

		static protected List<string> LoadList(string _key)
		{
			string list = PlayerPrefs.GetString(_key, string.Empty);
			return new List<string>(list.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
		}
		#endregion


		static public void OnUIClosed()
		{
			OnStoreClose();
		}
	}
}
