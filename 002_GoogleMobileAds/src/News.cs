/*
 * Decides whether to show a news popup and, when the player confirms, can open the in-game store.
 * Show checks the mode and season, then shows the popup once per app version unless forced.
 * OnNewsPopup handles the answer.
 */
using UnityEngine;

public class News : MonoBehaviour
{
	// editor
	[SerializeField] protected NewsMode mode;
	[SerializeField] protected Season season;
	[SerializeField] protected NewsTarget targetType;
	[SerializeField] protected string storeTargetCategory;
	[SerializeField] protected int storeTargetSubCategory;
	[SerializeField] protected string storeTargetItem;
	[SerializeField] protected bool onlyShowOnce = true;
	[SerializeField] protected bool forceInEditor = true;

    public bool Show()
    {
        // The &= keeps forcing only in editor mode. Outside it the flag turns false for good.
        forceInEditor &= Game.editorMode;
        if (!forceInEditor)
        {
			if (mode == NewsMode.off || (mode == NewsMode.season && season != SeasonManager.GetActiveSeason()))
				return (false);
		}
		string version = Application.version.ToString();
		// The stored 'news' pref holds the last app version shown, so with onlyShowOnce the popup
		// returns after each version change.
		if (forceInEditor || !onlyShowOnce || !PlayerPrefs.GetString("news", string.Empty).Equals(version))
        {
			UISystem.ShowPopup(PopupType.news, string.Empty, OnNewsPopup);
			PlayerPrefs.SetString("news", version);
			return (true);
        }
		return (false);
	}

	public ClosePopupRetval OnNewsPopup(PopupRetval _retval)
    {
		switch (targetType)
        {
			case NewsTarget.initial:
				break;

			case NewsTarget.nature:
				break;

			case NewsTarget.store:
				if (_retval == PopupRetval.yes)
				{
					// Without a category the item is opened directly.
					if (string.IsNullOrEmpty(storeTargetCategory))
						Store.IngameStoreUI.ShowItem(storeTargetItem);
					else
						Store.IngameStoreUI.ShowCategory(storeTargetCategory, storeTargetSubCategory, storeTargetItem);
				}
				break;
		}
		return (ClosePopupRetval.std);
    }
}
