/*
 * Runs one store page through a ScrollablePage, listing either the items of one subcategory or all
 * visible categories. SetCategory and SetOverview both begin with Clear, fill exactly one of the
 * two lists, and pass the row count to the scroller. The scroller then calls GetData to fill each
 * row object and UpdateTabs when a refresh is done. Init wires these scroller events once, behind
 * a flag, and Clear calls it, so either setup path registers them. Tabs are cloned from a hidden
 * template for each available subcategory and removed again when fewer than two remain.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using System;

namespace Store
{
	// store page for gui navigation

	public class IngameStorePage : MonoBehaviour
	{
		public ScrollablePage 	   scrollablePage;
		public IngameStoreSelection selection;
		public IapCategoryType		style;
		public GameObject			prefabTab;
		public GameObject			btnOverview;	// navigates to overview page blueprint
		public IngameStoreEntry		singleEntry;
		public bool					closeOnPurchase;
	    public UnityEngine.UI.Text title;

		// packs
		protected List<IapItem> 		items;

		// tabs
		protected List<IapCategory> 	categories;
		/// <summary>
		/// The live tab clones made from prefabTab; they are destroyed and rebuilt on every
		/// SetTabs.
		/// </summary>
		protected List<IngameStoreTab> 	tabs;
	    /// <summary>
	    /// Remembered so UpdateTabs can rebuild the tabs after a scroller refresh.
	    /// </summary>
	    protected IapCategory 			lastCategory;
	    /// <summary>
	    /// Holds the chosen subcategory's own index field, or 0 when the given position is out of
	    /// range.
	    /// </summary>
	    protected int 					lastSubCategory;


		// singles
		public bool					btnOverviewActive { get; protected set; }
		/// <summary>
		/// Prevents the scroller handlers from being added twice across repeated Init calls.
		/// </summary>
		protected bool 				initialized;

		public void Init()
		{
			if (!initialized)
			{
				// The tab template itself stays hidden; only its clones are shown.
				SetActive(prefabTab, false);
				initialized = true;

				if (scrollablePage != null)
				{
					scrollablePage.RequireData          += GetData;
					scrollablePage.OnDataUpdateDone     += UpdateTabs;
					scrollablePage.OnScroll             += OnScroll;
				}

				if (selection != null)
					selection.SetItem(null);
			}
		}

		/// <summary>
		/// Nulls both lists so GetData can tell which mode is active, and calls Init so the
		/// scroller events exist before a list is set.
		/// </summary>
		public void Clear()
		{
			items		= null;
			categories	= null;
			Init();

			if (title != null)
				title.text = string.Empty;
			lastCategory    = null;
			lastSubCategory = 0;

			if (selection != null)
				selection.SetItem(null);
		}

		public void SetCategory(IapCategory _cat, int _sub, bool _showBtnOverview)
		{
			Clear();

			if (_cat == null)
				return;

			lastCategory    = _cat;
			// An out-of-range _sub stores 0 here.
			lastSubCategory = (_sub < _cat.subCategories.Length) ? _cat.subCategories[_sub].index : 0;

			// category name
			if (title != null && !string.IsNullOrEmpty(_cat.locaIdTitle))
				title.text = IngameStore.LocaCallback(_cat.locaIdTitle);

			// packs
			items = new List<IapItem>();
			// Hidden items are skipped; bundles are listed only while available, and other types
			// are listed whatever their availability. Example: an unavailable bundle is dropped,
			// while an unavailable single item stays.
			for (int i = 0; i < _cat.subCategories[_sub].items.Length; ++i)
			{
				if (_cat.subCategories[_sub].items[i].hidden)
					continue;

				if (_cat.subCategories[_sub].items[i].type != IapType.bundle || _cat.subCategories[_sub].items[i].GetAvailability() == Availability.available)
					items.Add(_cat.subCategories[_sub].items[i]);
			}

			// Items are sorted before the count goes to the scroller, so the row indexes in
			// GetData follow this order.
			items.Sort(IapItem.Compare);
			scrollablePage.SetNumEntries(items.Count);

			// setup tabs
			SetTabs(_cat, _sub);

			// setup specialButtons
			List<string> buttonsToShow = new List<string>();
			// The category's special-button ids decide which IngameStoreSpecialButton children
			// stay active.
			buttonsToShow.AddRange( _cat.specialButtons );
			UpdateSpecialButtons(buttonsToShow);

			// overview button
			btnOverviewActive = _showBtnOverview;
			if (btnOverview != null)
				btnOverview.SetActive(_showBtnOverview);
		}

		protected void SetTabs(IapCategory _cat, int _sub)
		{
			// clear
			if (tabs != null && tabs.Count > 0)
			{
				// The old tabs are destroyed before the new set is built.
				for (int i = 0; i < tabs.Count; ++i)
					GameObject.Destroy( tabs[i].gameObject );
			}

			// no setup
			if (prefabTab == null)
				return;

			tabs = new List<IngameStoreTab>();
			for (int i = 0; i < _cat.subCategories.Length; ++i)
			{
				// Subcategories are checked by id through the availability callback; a skipped one
				// gets no tab, and later tabs keep their array position i.
				if (IngameStore.checkAvailabilityCallback(_cat.subCategories[i].id) != Availability.available)
					continue;

				GameObject obj 	= GameObject.Instantiate(prefabTab);
				obj.transform.SetParent(prefabTab.transform.parent, false);
				obj.transform.localScale = Vector3.one; // (?) weird that i need to do this, actually...
				obj.SetActive(true);

			    IngameStoreTab tab = obj.GetComponent<IngameStoreTab>();
				// The last argument is true only for the tab at position _sub.
				tab.Init( IngameStore.LocaCallback( _cat.subCategories[i].locaID ), i, _cat.subCategories[i].numNew, i == _sub);

				tabs.Add( tab );
			}

			// tabs mean nothing with less than two options
			if (tabs != null && tabs.Count < 2)
			{
				// Example: one available subcategory yields one tab, which is destroyed here,
				// leaving an empty list.
				for (int j = 0; j < tabs.Count; ++j)
					GameObject.Destroy( tabs[j].gameObject );
				tabs = new List<IngameStoreTab>();
			}
		}

		public void SetItem(IapItem _item)
		{
			if (singleEntry != null)
				singleEntry.SetItem(_item);
		}

		/// <summary>
		/// Categories with the hidden style are left out; the rest get their new-item counts
		/// refreshed before sorting.
		/// </summary>
		public void SetOverview()
		{
			Clear();

			// cats
			int length = IngameStore.GetCategoryCount();
			categories = new List<IapCategory>();
			for (int i = 0; i < length; ++i)
			{
				IapCategory cat = IngameStore.GetCategory(i);
				if (cat.style == IapCategoryType.hidden)
					continue;

				cat.CountNewItems();
				categories.Add(cat);
			}
			categories.Sort(IapCategory.Compare);
			scrollablePage.SetNumEntries(categories.Count);

			// setup specialButtons (empty)
			UpdateSpecialButtons(new List<string>());
		}

		protected void SetActive(GameObject _obj, bool _active)
		{
			if (_obj != null)
				_obj.SetActive(_active);
		}

		/// <summary>
		/// Called by the scroller for each row object. When items is non-null it wins and
		/// categories is ignored. An index past the list hides the row through a null SetItem or
		/// SetCategory, and a new item shown to the user is marked as known.
		/// </summary>
		public void GetData(GameObject _obj, int _index, bool _visibleToUser, DateTime _time)
		{
			IngameStoreEntry entry = _obj.GetComponent<IngameStoreEntry>();
			if (entry == null)
			{
				Debug.LogError("IngameStorePage.GetData(): " + _obj.name + " missing IngameStoreEntry component!");
				return;
			}

			if (items != null)
			{
				if (_index >= 0 && _index < items.Count)
				{
					entry.SetItem( items[_index] );

					if (_visibleToUser && items[_index].isNew)
						IngameStore.MarkAsKnown(items[_index], true);
				}
				else
				{
					entry.SetItem( null );
				}
			}
			else if (categories != null)
			{
				entry.SetCategory( (_index >= 0 && _index < categories.Count) ? categories[_index] : null );
			}
			else
			{
				Debug.LogError("IngameStorePage.GetData(): neither items nor categories set!");
				return;
			}
		}

		/// <summary>
		/// Re-fills every view that shows purchase state: the scroller rows, the selection panel
		/// and the single entry, each with the item it already holds.
		/// </summary>
		public void UpdateOnPurchase()
		{
			if (scrollablePage != null)
				scrollablePage.ResetPage();
			if (selection != null)
				selection.SetItem( selection.item );

			if (singleEntry != null)
				singleEntry.SetItem( singleEntry.item );
		}

		/// <summary>
		/// Runs after the scroller finishes a refresh: it rebuilds the tabs and recounts new items.
		/// When a selection panel exists, it also clicks the first row so that row is selected and
		/// shown.
		/// </summary>
		public void UpdateTabs()
		{
			if (lastCategory != null && lastSubCategory >= 0)
				SetTabs(lastCategory, lastSubCategory);
			IngameStore.CountNewItems();

			if (selection != null)
			{
				GameObject obj  = scrollablePage.GetEntry(0);
				if (obj != null)
				{
					IngameStoreEntry entry = obj.GetComponent<IngameStoreEntry>();
					if (entry != null)
						entry.OnClick();
				}
			}
		}

		/// <summary>
		/// Compares the scroller's rows by reference and clicks the first match, then stops; if
		/// nothing matches, nothing happens.
		/// </summary>
		public void SelectItem(IapItem _item)
		{
			int count = scrollablePage.GetNumEntries();
			for (int i = 0; i < count; ++i)
			{
				GameObject obj  = scrollablePage.GetEntry(i);
				if (obj != null)
				{
					IngameStoreEntry entry = obj.GetComponent<IngameStoreEntry>();
					if (entry != null)
					{
						if (entry.item == _item)
						{
							entry.OnClick();
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// Every special button under this page, inactive ones included, is shown only when its id
		/// is in the list, so an empty list hides them all.
		/// </summary>
		public void UpdateSpecialButtons(List<string> _buttonsToShow)
		{
			IngameStoreSpecialButton[] buttons = this.GetComponentsInChildren<IngameStoreSpecialButton>(true);
			for (int i = 0; i < buttons.Length; ++i)
				buttons[i].gameObject.SetActive( _buttonsToShow.Contains( buttons[i].id ) );
		}

		public void OnScroll()
		{
			IngameStoreUI.OnPlaySound(IngameStoreSound.button2);
		}
	}
}
