using Store;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// What deco mode and the inventory open in the store: the small page that shows one item with
	/// its buy button (price, or too expensive), the store's close button and its confirm popup.
	/// </summary>
	public static partial class MainScene
	{
		static void StoreItemPage()
		{
			IngameStorePage page = Make.Child<IngameStorePage>(storeUI.transform, "SmallPage");
			page.style = IapCategoryType.small;
			page.singleEntry = Make.Child<IngameStoreEntry>(page.transform, "Entry");
			IngameStoreButton button = Make.Child<IngameStoreButton>(page.singleEntry.transform, "Purchase");
			page.singleEntry.purchaseButton = button;
			button.varCoins = Make.Child<IngameStoreButtonVariant>(button.transform, "Coins");
			button.varCoins.objNormal = Make.Button(button.varCoins.transform, "buy", button, "OnClick").gameObject;
			Make.Child<Text>(button.varCoins.objNormal.transform, "Price");
			button.varCoins.objTooExpensive = Make.Button(button.varCoins.transform, "tooExpensive", button, "OnClickTooExpensiv").gameObject;
			storeUI.btnClose = Make.Button(storeUI.transform, "close", storeUI, "OnClick", "close").gameObject;

			IngameStorePopup popup = Make.Child<IngameStorePopup>(storeUI.transform, "StorePopup");
			popup.animator = Animators.Plain(popup.gameObject);
			popup.btnYes = Make.Button(popup.transform, "yes", popup, "OnClick", "yes").gameObject;
			popup.btnNo = Make.Button(popup.transform, "no", popup, "OnClick", "no").gameObject;
			popup.btnOK = Make.Button(popup.transform, "ok", popup, "OnClick", "ok").gameObject;
			popup.message = Make.Child<Text>(popup.transform, "Message");
			storeUI.popup = popup;
		}
	}
}
