using System;
using UnityEngine;

namespace Store
{
	[System.Serializable]
	public class IapItem
	{
		public string id;
		public int subCategory; // = subcategory.id
		public Sprite icon;
		public Sprite screenshot;
		public GameObject previewPrefab;
		public int studioSet;
		public string locaIdTitle;
		public string locaIdDescription;
		public int priority;
		public IapType type;
		public Contents contents;
		public SpecialOfferTime[] specialOfferTimes;
		public int priceCoins; // if > 0 allow purchases that accept coins
		public int priceDiamonds; // if > 0 allow purchases that accept diamonds
		public bool hidden;
		public bool consumable = false;
		public bool restoreInEditor = true;
		public bool requestPopup = true;
		public bool locked = false; // for tournament itemTypes = every tournament has a different iapItem for the ticket
		public TrackingData tracking;
		public SkuData sku; // external store data (Google Play or Apple App Store)

		// information retrieved via it's external store (Google Play or Apple App Store)
		[NonSerialized] public string price;
		[NonSerialized] public decimal priceValue;
		[NonSerialized] public string currency;
		[NonSerialized] public string title;
		[NonSerialized] public string description;
		[NonSerialized] public bool isNew = true;


		/// <summary>
		/// ONLY SUPPORT BUNDLES
		/// 
		/// if _id is null or empty, function returns <c>false</c>
		/// if _id == id, function returns <c>true</c>
		/// else: iterates over all contents and checks if one id == _id. if so, return <c>true</c>
		/// </summary>
		/// <param name="_id">String to search for</param>
		/// <returns><c>true</c>, if _id is contained within this Iap, <c>false</c> otherwise.</returns>
		public bool Contains(string _id)
		{
			if (string.IsNullOrEmpty(_id))
			{
				return false;
			}
			
			// An item always contains its own id, whatever its type.
			if (id.Equals(_id))
			{
				return true;
			}

			// Only bundles list other items, so any other type stops at its own id.
			if (type != IapType.bundle || contents.ids == null)
			{
				return false;
			}
			
			for (int i = 0; i < contents.ids.Length; i++)
			{
				if (contents.ids[i].Equals(_id))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// if _id is null or empty, function returns <c>false</c>
		/// if _id == id, function returns <c>true</c>
		/// if _id == sku.GetID() (the id of the current platform) return <c>true</c>
		/// else return <c>false</c>
		/// </summary>
		/// <param name="_id">id or sku.GetID()</param>
		/// <returns><c>true</c>, if _id is valid, <c>false</c> otherwise.</returns>
		public bool HasIdOrSku(string _id)
		{
			if (string.IsNullOrEmpty(_id))
			{
				return false;
			}
			
			if (_id.Equals(id))
			{
				return true;
			}

			return _id.Equals(sku.GetID());
		}

		/// <summary>
		/// Sorts by descending priority, so higher priorities come first; equal priorities keep no
		/// defined order.
		/// </summary>
		public static int Compare(IapItem _a, IapItem _b)
		{
			if (_a.priority == _b.priority)
			{
				return 0;
			}

			return _a.priority < _b.priority ? 1 : -1;
		}

		/// <summary>
		/// Coins win over diamonds, and diamonds over money; a price of zero or below counts as not
		/// priced in that currency.
		/// </summary>
		public CurrencyType firstCurrencyType
		{
			get
			{
				if (priceCoins > 0)
				{
					return CurrencyType.coins;
				}
				if (priceDiamonds > 0)
				{
					return CurrencyType.diamonds;
				}
				return CurrencyType.money;
			}
		}

		public decimal firstCurrencyValue
		{
			get
			{
				if (priceCoins > 0)
				{
					return priceCoins;
				}
				if (priceDiamonds > 0)
				{
					return priceDiamonds;
				}
				// Falls back to the numeric store price, which stays at its default until filled
				// from the store.
				return priceValue;
			}
		}

		public string firstCurrencyString
		{
			get
			{
				if (priceCoins > 0)
				{
					return priceCoins.ToString();
				}
				if (priceDiamonds > 0)
				{
					return priceDiamonds.ToString();
				}
				return price;
			}
		}

		public bool isPurchasableForCoins
		{
			get
			{
				return priceCoins > 0;
			}
		}
		
		public bool isPurchasableForDiamonds
		{
			get
			{
				return priceDiamonds > 0;
			}
		}

		public bool isPurchasableForMoney
		{
			get
			{
				return !string.IsNullOrEmpty(sku.GetID());
			}
		}

		/// <summary>
		/// With no offer windows, the item never expires (MaxValue). Otherwise, MinValue means the
		/// time since install is outside every window. Example: a window from 24 to 72 hours,
		/// checked 30 hours after install, leaves 42 hours.
		/// </summary>
		public TimeSpan GetTimeLeft()
		{
			if (specialOfferTimes == null || specialOfferTimes.Length < 1)
			{
				return TimeSpan.MaxValue;
			}
			for (int i = 0; i < specialOfferTimes.Length; i++)
			{
				// Windows are whole hours counted from app install; start is inclusive and end
				// exclusive.
				TimeSpan start = new TimeSpan(specialOfferTimes[i].hoursStart, 0, 0);
				TimeSpan end = new TimeSpan(specialOfferTimes[i].hoursEnd, 0, 0);
				if (IngameStore.timeSinceAppInstalled >= start && IngameStore.timeSinceAppInstalled < end)
				{
					return end - IngameStore.timeSinceAppInstalled;
				}
			}
			return TimeSpan.MinValue;
		}

		/// <summary>
		/// The order of checks decides which state is reported: hidden, then expired, then unknown
		/// without a callback, then locked, then sold out.
		/// </summary>
		public Availability GetAvailability()
		{
			if (hidden)
			{
				return Availability.hidden;
			}

			if (GetTimeLeft() == TimeSpan.MinValue)
			{
				return Availability.expired;
			}

			if (IngameStore.itemDataCallback == null)
			{
				return Availability.undef;
			}

			int currentPurchased;
			int maxPurchases;
			TimeSpan left;
			IngameStore.itemDataCallback(id, out currentPurchased, out maxPurchases, out left);

			if (left == TimeSpan.MinValue)
			{
				return Availability.expired;
			}

			if (locked)
			{
				return Availability.locked;
			}
			
			// A maximum of zero or below means unlimited purchases.
			if (currentPurchased >= maxPurchases && maxPurchases > 0)
			{
				return Availability.maxPurchased;
			}

			// A bundle is unavailable as soon as any of its contents has expired or is sold out.
			if (type == IapType.bundle)
			{
				for (int i = 0; i < contents.ids.Length; i++)
				{
					IngameStore.itemDataCallback(contents.ids[i], out currentPurchased, out maxPurchases, out left);
					
					if (left == TimeSpan.MinValue)
					{
						return Availability.expired;
					}
					
					if (currentPurchased >= maxPurchases && maxPurchases > 0)
					{
						return Availability.maxPurchased;
					}
				}
			}
			
			return Availability.available;
		}
	}
}
