/*
 * Fills one row of the scrolled store list from either an item or a category, switching its
 * indicators, texts and purchase button to match. SetItem reads count, limit and time left through
 * the IngameStore callbacks and the item itself, then builds a sort value. SetCategory derives
 * purchasability from the availability of every item in all its subcategories. A static field
 * tracks the selected row across all instances, so selecting one row clears the previous
 * highlight.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

namespace Store
{
	// entry of scrollable list

    public class IngameStoreEntry : MonoBehaviour
    {
		public Image 			    icon;
		public Text 			    txtTitle;
		public Text 			    txtCount;

		public GameObject 		    objNotifier;
	    public Text 			    txtNotifier;

		public GameObject 		    bgActive;
		public GameObject 		    bgSelected;

		public GameObject 		    indicatorLocked;
	    public GameObject 		    indicatorTemporary;
		public GameObject 		    indicatorPurchased;
	    public GameObject 		    indicatorNew;
		public GameObject 		    indicatorStackable;
	    public GameObject 		    indicatorCoins;
	    public GameObject 		    indicatorDiamonds;
	    public GameObject 		    indicatorMoney;

	    public Text 			    txtContentCoins;
	    public GameObject		    contentCoins;
	    public Text 			    txtContentDiamonds;
	    public GameObject		    contentDiamonds;

		public IngameStoreButton 	purchaseButton;

		public GameObject 		    indicatorUnavailable;
		public GameObject 		    objCount;

		/// <summary>
		/// Shared by every entry; holds the row that Select last highlighted.
		/// </summary>
		private static IngameStoreEntry 	selected;

		public IapItem 				item { get; protected set; }
		public IapCategory 			category { get; protected set; }
		/// <summary>
		/// The item whose countdown applies to this row: the item itself when it is temporary, or
		/// the category's next temporary item.
		/// </summary>
		private IapItem 			nextTemporaryItem;
		private bool 				purchasable;
		/// <summary>
		/// The ordering key, built from the priority plus the penalties added in SetItem or
		/// SetCategory.
		/// </summary>
		private int 				sortValue   = 0;
		private int 				count       = 0;
		private Availability 		availability;
		private int 				max;
		private TimeSpan 			timeLeft;
		private bool 				temporary;

	    public void SetItem(IapItem _item)
		{
			// to enhance performance, empty entries are just made invisible once reached
			this.gameObject.SetActive(_item != null);

			// nothing to do
			if (_item == null)
				return;

			// The callback fills count, max and timeLeft for this id; the count text below reads a
			// max above 1 as limited and a max below 0 as consumable.
			IngameStore.itemDataCallback(_item.id, out count, out max, out timeLeft);

			item = _item;
			// The shorter of the item's own time left and the callback's is used.
			// TimeSpan.MinValue and MaxValue both mean no limit, so temporary is set only for a
			// finite value.
			TimeSpan tsLeft = _item.GetTimeLeft();

			if (tsLeft > timeLeft)
				tsLeft = timeLeft;

			temporary = (tsLeft != TimeSpan.MinValue && tsLeft != TimeSpan.MaxValue);
			nextTemporaryItem = temporary ? _item : null;
			availability = _item.GetAvailability();
			purchasable = availability == Availability.available;

			// Currency packs show their coin and diamond contents, and a zero amount hides that
			// part.
			if (item.type == IapType.currency)
			{
				SetActive(contentCoins, item.contents.coins > 0);
				SetActive(contentDiamonds, item.contents.diamonds > 0);
				SetText(txtContentCoins, item.contents.coins.ToString());
				SetText(txtContentDiamonds, item.contents.diamonds.ToString());
			}

			// init
			if (icon != null)
				icon.sprite = item.icon;

			SetText(txtTitle, !string.IsNullOrEmpty(item.locaIdTitle) ? IngameStore.LocaCallback( item.locaIdTitle ) : string.Empty);

			if (txtCount != null)
			{
				// Example: max 5 and count 2 give the limited text with 5 and 2 filled in; max -1
				// and count 0 give the consumable text; a negative count gives an empty string.
				string str;
				if (max > 1 && count >= 0)  // count is only relevant for stuff the user can have more than once!!
					str = IngameStore.LocaCallback("STORE_COUNT_LIMITED").Replace("%MAX%", max.ToString());
				else if (max < 0 && count >= 0)
					str = IngameStore.LocaCallback("STORE_COUNT_COSUMABLE");
				else
					str = string.Empty;
				// A single-purchase item gets an empty string, which clears the text.
				txtCount.text = str.Replace("%COUNT%", count.ToString());
			}

			// is the product available at all?!
			bool available = IngameStore.checkAvailabilityCallback(_item.id) == Availability.available;

			// set variables
			SetActive(indicatorStackable, (max < 0 || max > 1) && count >= 0);
			// These indicators follow the item's own availability, while the button, the count and
			// the unavailable marker follow the callback result above.
			SetActive(indicatorTemporary, temporary && purchasable);
			SetActive(indicatorPurchased, availability == Availability.maxPurchased);
			SetActive(indicatorNew, item.isNew && purchasable);
		    SetActive(indicatorLocked, item.locked);
			SetActive(indicatorCoins, purchasable && item.isPurchasableForCoins);
			SetActive(indicatorDiamonds, purchasable && item.isPurchasableForDiamonds);
			SetActive(indicatorMoney, purchasable && item.isPurchasableForMoney);

			if (purchaseButton != null)
				SetActive(purchaseButton.gameObject, available);

			SetActive(objCount, available);
			SetActive(indicatorUnavailable, !available);

			// now this is the actual lowest level of sorting and it is overwritten by the page
			sortValue = item.priority;

			// push items that should not be visible to the back
			if (item.locked)
				sortValue += 1000;
			else if (!purchasable)
				sortValue += 10000;

			// buttons
			if (purchaseButton != null)
				purchaseButton.SetData(_item.id, _item.firstCurrencyType, _item.firstCurrencyString, _item.firstCurrencyValue, item.locked, availability == Availability.maxPurchased);

			// Every refresh clears the highlight, even on the currently selected row, without
			// changing the static selected reference.
			MarkAsSelected(false);
		}

		/// <summary>
		/// The category is stored before the null check, so a null category leaves category null
		/// while item keeps its previous value.
		/// </summary>
		public void SetCategory(IapCategory _cat)
		{
			category = _cat;

			// to enhance performance, empty entries are just made invisible once reached
			this.gameObject.SetActive(category != null);

			// nothing to do
			if (category == null)
				return;

			// Counts available items across every subcategory; a single available item makes the
			// row purchasable.
			int numAvailable = 0;
			for (int i = 0; i < category.subCategories.Length; ++i)
                for (int j = 0; j < category.subCategories[i].items.Length; ++j)
                    if (category.subCategories[i].items[j].GetAvailability() == Availability.available)
                        ++numAvailable;

		    purchasable = (numAvailable > 0);

		    // init
			if (icon != null)
				icon.sprite = category.icon;

		    SetText(txtTitle, IngameStore.LocaCallback(category.locaIdTitle));
			// count and max are assigned only in SetItem, so this shows values left by an earlier
			// SetItem on this object, or 0/0 on a fresh one.
			SetText(txtCount, count.ToString() + "/" + max.ToString());
			SetNotifier(category.numNew);

			nextTemporaryItem = category.GetNextTemporaryItem();
			temporary = nextTemporaryItem != null;

			// set variables
			SetActive(indicatorTemporary, temporary && purchasable);
			SetActive(indicatorNew, _cat.numNew > 0 && purchasable);
		    // Locked only when nothing can be bought and the category asks for it.
		    SetActive(indicatorLocked, !purchasable && _cat.lockIfNothingToBuy);

			// push sort value to back of list
			sortValue = category.priority;
			// Categories get only the unpurchasable penalty; they get no locked penalty as items
			// do.
			if (!purchasable)
				sortValue += 10000;

			MarkAsSelected(false);
		}

		/// <summary>
		/// Selects first, so the highlight is already set when IngameStoreUI handles the entry.
		/// </summary>
		public void OnClick()
		{
			Select();
			IngameStoreUI.OnEntry(this);
		}

		public void Select()
		{
			if (selected != null)
				selected.MarkAsSelected(false);
			selected = this;
			MarkAsSelected(true);
		}

		/// <summary>
		/// Selecting also hides the new indicator, and deselecting does not bring it back.
		/// </summary>
		public void MarkAsSelected(bool _selected)
		{
			if (bgActive != null)
				bgActive.SetActive(!_selected);
			if (bgSelected != null)
				bgSelected.SetActive(_selected);
			if (_selected)
				SetActive(indicatorNew, false);
		}

		/// <summary>
		/// Returns -1 when the first entry has the larger sort value, so a sort using it puts
		/// larger values first; equal values give 0.
		/// </summary>
		public static int Compare(IngameStoreEntry _a, IngameStoreEntry _b)
		{
			if (_a.sortValue == _b.sortValue)
				return 0;
			return _a.sortValue < _b.sortValue ? 1 : -1;
		}

		protected void SetActive(GameObject _obj, bool _active)
		{
			if (_obj != null)
				_obj.SetActive(_active);
		}

		/// <summary>
		/// A null or empty string leaves the previous text in place rather than clearing it.
		/// </summary>
		protected void SetText(Text _obj, string _str)
		{
			if (_obj != null && !string.IsNullOrEmpty(_str))
				_obj.text = _str;
		}

		public void SetNotifier(int _num)
		{
			SetActive(objNotifier, _num > 0);
			// The text is set for zero too, but that object is hidden then.
			SetText(txtNotifier, _num.ToString());
		}
	}
}
