/*
 * Drives the in-game store screen through one instance reached by static methods. Awake registers
 * that instance, collects and initializes every IngameStorePage child, and subscribes to the
 * IngameStore currency and purchase events. SetMode maps a category style to the animator's
 * integer mode and selects the page with the same style, clearing the previous page. ShowOverview,
 * ShowItem and ShowCategory then fill that page. Purchase events only set a flag, and LateUpdate
 * refreshes the current page from it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Store
{
	public class IngameStoreUI : MonoBehaviour
	{
		public enum Mode
		{
			undef = 0,
			hidden,
			overview,
			category,
			item
		};

		public enum OnlineState
		{
			undef = 0,
			offline,
			busy,
			online
		};

		//Public member data
		public Text									textCoins;
		public Text									textDiamonds;
		public Animator								animator;
		public IngameStorePopup						popup;
		public IngameStoreSelection					selection;
        public RectTransform						panel;
		public GameObject							btnClose;
		public GameObject							btnRestore;

		public GameObject							header;
		public IngameStoreBackground				background;

		public float								sizeEntries = 190;
		public float								busySpeed = 1.2f;
		public float								hideDelay = 1f;
		public string								offlineString = "---";

		public GameObject							scroll;

		//Static member data
		static public	System.Action<IngameStoreSound>	OnPlaySound = (IngameStoreSound _sound) => {};

		//Protected member data
		protected List<IngameStoreEntry>			listEntries = new List<IngameStoreEntry>();

		/// <summary>
		/// Shared by GetBusyString; Update advances it only while IngameStore.busy, so it freezes
		/// otherwise.
		/// </summary>
		static protected int						busyIndex = 0;
		static protected string[]					busyStrings = { string.Empty, ".", "..", "..." };
		protected float								busyCounter;

		static protected IngameStoreUI				instance;

		protected string							idToBuy;

		//Property	
		static public bool show { get; protected set; }

		//Protected property
		protected IapCategory						currentCategory;
		/// <summary>
		/// Kept across calls; ShowCategory with a negative subcategory reuses it.
		/// </summary>
		protected int								currentSubCategory;

		protected IngameStorePage[]					pages;
		protected IngameStorePage					currentpage;

		//Computed Property
		static	public IngameStorePopup				Popup { get { return instance.popup; } }

		/// <summary>
		/// Set by the OnPurchase event and consumed in LateUpdate.
		/// </summary>
		protected bool								purchased = false;

	
		//Public member methods
		protected void Awake()
		{
			instance = this;

			listEntries = new List<IngameStoreEntry>();

			// Includes inactive children, so pages hidden at start can still be chosen by SetMode.
			pages = GetComponentsInChildren<IngameStorePage>(true);
			for(int i = 0; i < pages.Length; ++i)
				pages[i].Init();

			//Init forward
			OnCurrenciesUpdated(IngameStore.coins, IngameStore.diamonds, false);

			// The currency texts were filled once with the current values just before these
			// subscriptions.
			IngameStore.OnCurrenciesUpdated	+= OnCurrenciesUpdated;
			IngameStore.OnPurchase			+= OnPurchase;
		}


		protected void Start()
		{
			btnRestore.SetActive(false);
		}


		protected void Update()
		{
			if(IngameStore.busy)
			{
				// Example: busySpeed 1.2 steps through the four strings in about 3.3 seconds per
				// loop.
				instance.busyCounter += instance.busySpeed * Time.deltaTime;
				if(instance.busyCounter >= busyStrings.Length)
					instance.busyCounter = 0f;

				busyIndex = (int)instance.busyCounter;
			}
		}


		protected void LateUpdate()
		{
			// Several purchase events in one frame lead to a single page refresh.
			if(purchased)
			{
				if(currentpage != null)
					currentpage.UpdateOnPurchase();
			
				purchased = false;
			}
		}


		public void OnClick(string _id)
		{
			if(String.IsNullOrEmpty(_id))
			{
				Debug.LogError("IngameStoreUI.OnClick(null)");
				return;
			}

			// Ids other than close, restore and overview are ignored.
			if(_id.Equals("close"))
				Close();
			else if(_id.Equals("restore"))
			{
				IngameStore.Restore();
				OnPlaySound(IngameStoreSound.button1);
			}
			else if(_id.Equals("overview"))
			{
				IngameStoreUI.ShowOverview();

				OnPlaySound(IngameStoreSound.button1);
			}
		}


		public void OnClose()
		{
			Close();
		}


		static public string GetBusyString()
		{
			return busyStrings[busyIndex];
		}


		static public string GetOfflineString()
		{
			return instance.offlineString;
		}


		static public bool Close()
		{
			// An open popup is closed instead, the store stays open, and true is returned.
			if(Popup.show)
			{
				Popup.OnClose();
				return true;
			}
			// Mode -1 means hidden, so the close sound plays and true is returned only if the
			// store was showing.
			bool visible = instance.animator.GetInteger("mode") >= 0;

			SetMode(IapCategoryType.hidden);

			IngameStore.OnUIClosed();

			if(visible)
				OnPlaySound(IngameStoreSound.button2);
			return visible;
		}


		static public void StateReached(bool _visible)
		{
			// Only the invisible case acts, by hiding the background; a missing instance is
			// skipped.
			if(!_visible)
			{
				if(instance != null)
					instance.background.Show(false);
			}
		}


		public void OnCurrenciesUpdated(int _coins, int _diamonds, bool _save)
		{
			if(textCoins != null)
				textCoins.text	 = _coins.ToString();

			if(textDiamonds != null)
				textDiamonds.text = _diamonds.ToString();
		}


		static public void ShowItem(string _item)
		{
			//Only used for consumables
			SetMode(IapCategoryType.small);

			// The small mode keeps the background hidden; the item goes to the page whose style is
			// small, if there is one.
			if(instance.currentpage != null)
				instance.currentpage.SetItem(IngameStore.GetItem(_item, false));
		}


		static public void ShowOverview()
		{
			SetMode(IapCategoryType.overview);

			if(instance.currentpage != null)
				instance.currentpage.SetOverview();
		}


		static public void ShowCategory(string _cat, int _sub, bool _showBtnOverview)
		{
			// The category is looked up again only when the id differs from the cached one.
			if(instance.currentCategory == null || !instance.currentCategory.id.Equals(_cat))
				instance.currentCategory = IngameStore.GetCategory(_cat);

			// A negative _sub keeps the remembered subcategory.
			if(_sub >= 0)
				instance.currentSubCategory = _sub;

			// If the lookup fails the mode stays unchanged and the current page receives a null
			// category.
			if(instance.currentCategory != null)
				SetMode(instance.currentCategory.style);

			if(instance.currentpage != null)
				instance.currentpage.SetCategory(instance.currentCategory, instance.currentSubCategory, _showBtnOverview);
		}


		static public void ShowCategory(string _cat, int _sub, string _item, bool _showBtnOverview = true)
		{
			if(instance.currentCategory == null || !instance.currentCategory.id.Equals(_cat))
				instance.currentCategory = IngameStore.GetCategory(_cat);

			if(_sub >= 0)
				instance.currentSubCategory = _sub;

			if(instance.currentCategory != null)
				SetMode(instance.currentCategory.style);

			if(instance.currentpage != null)
				instance.currentpage.SetCategory(instance.currentCategory, instance.currentSubCategory, _showBtnOverview);

			// Selection runs after SetCategory, so the item is picked within the newly filled
			// page.
			if(instance.currentpage != null && instance.currentpage.selection != null)
				instance.currentpage.SelectItem(IngameStore.GetItem(_item, false));
		}


		static public void SetMode(IapCategoryType _mode)
		{
			instance.background.Show(_mode != IapCategoryType.hidden && _mode != IapCategoryType.small);

			switch(_mode)
			{
				// Animator mode values: small 0, overview 1, standard 2, preview 3, currency 4,
				// anything else -1.
				case IapCategoryType.small:
				{
					instance.animator.SetInteger("mode", 0);
				}	break;

				case IapCategoryType.overview:
				{
					instance.animator.SetInteger("mode", 1);
				}	break;

				case IapCategoryType.standard:
				{
					instance.animator.SetInteger("mode", 2);
				}	break;

				case IapCategoryType.currency:
				{
					instance.animator.SetInteger("mode", 4);
				}	break;
			
				case IapCategoryType.preview:
				{
					instance.animator.SetInteger("mode", 3);
				}	break;

				default:
				{
					instance.animator.SetInteger("mode", -1);
				}	break;
			}

			//Set pages
			if(instance.currentpage != null)
			{
				instance.currentpage.Clear();
				instance.currentpage = null;
			}

			// The first page with the matching style wins; for hidden, a missing page logs no
			// error.
			for(int p = 0; p < instance.pages.Length; ++p)
			{
				if(instance.pages[p].style == _mode)
				{
					instance.currentpage = instance.pages[p];
					break;
				}
			}

			if(instance.currentpage == null && _mode != IapCategoryType.hidden)
				Debug.LogError("IngameStoreUI.SetMode - page not found for mode " + _mode);
		}


		static public void OnTab(int _index)
		{
			if(instance.currentCategory == null)
			{
				Debug.LogError("IngameStoreUI.OnTab - currentCategory is null");
				return;
			}

			OnPlaySound(IngameStoreSound.button1);
			// The tab index becomes the subcategory, and the current page keeps its
			// overview-button state.
			ShowCategory(instance.currentCategory.id, _index, instance.currentpage.btnOverviewActive);
		}


		static public void OnEntry(IngameStoreEntry _entry)
		{
			// An item entry is shown in the page selection; otherwise the entry's category opens
			// at subcategory 0. The click sound plays in every case, including the error case.
			if(_entry.item != null)
			{
				//Show item in detail
				if(instance.currentpage != null && instance.currentpage.selection != null)
					instance.currentpage.selection.SetItem(_entry.item);
			}
			else if(_entry.category != null)
			{
				//_entry is a category
				//Open category (alias span)
				ShowCategory(_entry.category.id, 0, true);
			}
			else
				Debug.LogError("IngameStoreUI.OnEntry - neither item nor category!");

			OnPlaySound(IngameStoreSound.button1);
		}


		public void OnPurchase(string _id, string _sku, string _currency, float _price)
		{
			purchased = true;
		}


		/// <summary>
		/// Opens the coin or diamond category without an overview button; other currency types are
		/// ignored.
		/// </summary>
		static public void OnCurrencyLow(CurrencyType _type)
		{
			switch(_type)
			{
				case CurrencyType.coins:
					ShowCategory(IngameStore.coinsCategoryID, 0, false);
					break;

				case CurrencyType.diamonds:
					ShowCategory(IngameStore.diamondsCategoryID, 0, false);
					break;

				default:	//Do nothing
					break;
			}
		}
	}
}
