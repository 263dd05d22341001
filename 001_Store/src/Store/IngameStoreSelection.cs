/*
 * Detail panel for the selected item: description, preview or screenshot, countdown and up to two
 * buy buttons. SetItem redraws everything for the given item and hides it all for null. Update
 * then refreshes the countdown about once per second from the item's time left. The buy buttons
 * get OnBuy as their callback, which stores the chosen currency before forwarding to
 * IngameStore.OnBuy.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Store
{
	public class IngameStoreSelection : MonoBehaviour
	{
		public RectTransform 	transformMask;
		public RawImage			renderImage;
		public Image			screenshot;

		public GameObject 		indicatorPurchased;
		public GameObject 		countdown;

		public Text	textCountdown;
		public Text	textStandard;
		public Text textWithCountdown;

		public IngameStoreButton btnBuy1;
		public IngameStoreButton btnBuy2;

		public IapItem item { get; protected set; }

		private float 		border = -1.0f;
		/// <summary>
		/// Seconds gathered since the last countdown refresh; SetItem resets it.
		/// </summary>
		private float 		counter = 0.0f;
		private CurrencyType 	selectedCurrency;

	    /// <summary>
	    /// The placeholders %DIAMONDS% and %COINS% in the description are replaced with the item's
	    /// contents.
	    /// </summary>
	    public void SetItem(IapItem _item)
		{
			string desc = string.Empty;
			TimeSpan tsLeft = TimeSpan.MinValue;

			// reference
			item = _item;

			// null
			if (item == null)
			{
				btnBuy1.gameObject.SetActive(false);
				btnBuy2.gameObject.SetActive(false);
				indicatorPurchased.SetActive(false);

				renderImage.gameObject.SetActive(false);
				screenshot.gameObject.SetActive(false);

				countdown.SetActive(false);

				textStandard.gameObject.SetActive(false);
				textWithCountdown.gameObject.SetActive(false);

				return;
			}

			// define
			if (!string.IsNullOrEmpty(item.locaIdDescription))
			{
				desc = IngameStore.LocaCallback(item.locaIdDescription);
				desc = desc.Replace("%DIAMONDS%", item.contents.diamonds.ToString());
				desc = desc.Replace("%COINS%", item.contents.coins.ToString());
			}

			// decide how to display item
			if (item.previewPrefab != null)
			{
				renderImage.gameObject.SetActive(true);
				screenshot.gameObject.SetActive(false);

				// A preview prefab takes priority over a screenshot, and its texture comes from
				// StoreStudio.
				renderImage.texture = StoreStudio.SetPreview(item.studioSet, item.previewPrefab);
			}
			else if (item.screenshot != null)
			{
				renderImage.gameObject.SetActive(false);
				screenshot.gameObject.SetActive(true);

				// The screenshot is sized to a square on the mask's larger side. Example: a 400 by
				// 300 mask gives 400 by 400, so the image fills the mask.
				Vector2 size = new Vector2(Mathf.Abs(transformMask.rect.width), Mathf.Abs(transformMask.rect.height));
				screenshot.sprite = item.screenshot;

				if ( size.x > size.y)
					screenshot.rectTransform.sizeDelta = new Vector2(size.x, size.x);
				else
					screenshot.rectTransform.sizeDelta = new Vector2(size.y, size.y);
			}
			else
			{
				renderImage.gameObject.SetActive(false);
				screenshot.gameObject.SetActive(false);
			}

			// time left
			counter = 0.0f;
			tsLeft = item.GetTimeLeft();
			// Both extreme values mean no limit. Otherwise the countdown shows total hours, so 1
			// day, 2 hours, 3 minutes and 4 seconds shows 26:03:04.
			if (tsLeft != TimeSpan.MinValue && tsLeft != TimeSpan.MaxValue)
			{
				textStandard.gameObject.SetActive(false);
				textWithCountdown.gameObject.SetActive(true);

				textStandard.text = desc;
				textWithCountdown.text = desc;
				textCountdown.text = Mathf.FloorToInt((float)tsLeft.TotalHours).ToString("D2") + ":" + tsLeft.Minutes.ToString("D2") + ":" + tsLeft.Seconds.ToString("D2");
				countdown.SetActive(true);
			}
			else
			{
				textStandard.gameObject.SetActive(true);

				textStandard.text = desc;
				textWithCountdown.text = desc;
				textWithCountdown.gameObject.SetActive(false);

				countdown.SetActive(false);
			}

			Availability availability = item.GetAvailability();
			bool purchasedMax = availability == Availability.maxPurchased;
			bool canBuy = availability == Availability.available;

			// Money goes on the first button; the second shows coins, or diamonds when coins are
			// not offered.
			btnBuy1.gameObject.SetActive(item.isPurchasableForMoney);
			btnBuy2.gameObject.SetActive(item.isPurchasableForCoins || item.isPurchasableForDiamonds);

			if (item.isPurchasableForMoney)
				btnBuy1.SetData(item.id, CurrencyType.money, item.price, item.priceValue, item.locked, purchasedMax, OnBuy);
			if (item.isPurchasableForCoins)
				btnBuy2.SetData(item.id, CurrencyType.coins, item.priceCoins.ToString(), item.priceCoins, item.locked, purchasedMax, OnBuy);
			else if (item.isPurchasableForDiamonds)
				btnBuy2.SetData(item.id, CurrencyType.diamonds, item.priceDiamonds.ToString(), item.priceDiamonds, item.locked, purchasedMax, OnBuy);

			indicatorPurchased.SetActive(purchasedMax);
	    }

		void Update()
		{
			if (item == null)
				return;

			// update countdown every second
			counter += Time.deltaTime;
			if (counter < 1.0f)
				return;
			// Subtracting one second keeps the leftover time, so uneven frames still average one
			// refresh per second.
			--counter;

			// check time left
			TimeSpan timeLeft = item.GetTimeLeft();
			if (timeLeft != TimeSpan.MinValue && timeLeft != TimeSpan.MaxValue)
				textCountdown.text = Mathf.FloorToInt((float)timeLeft.TotalHours).ToString("D2") + ":" + timeLeft.Minutes.ToString("D2") + ":" + timeLeft.Seconds.ToString("D2");
		}

		/// <summary>
		/// Stores the chosen currency, then forwards the purchase.
		/// </summary>
		public void OnBuy(string _id, CurrencyType _currency)
		{
			selectedCurrency = _currency;
			IngameStore.OnBuy(_id, _currency);
		}
	}
}
