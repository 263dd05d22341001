/*
 * A button that appears only while its configured season is the active one, shows that season's
 * remaining time, and on press opens the in-game store at a single item or a category. It
 * subscribes to season updates in Start and unsubscribes in OnDestroy. Until the first update
 * arrives, it keeps whatever visibility it last had.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SpecialOfferButtonControl : MonoBehaviour {

    [SerializeField] protected GameObject objectToDisplay;

    [SerializeField] protected Text timerText;

    [SerializeField] protected Season season;

    [SerializeField] protected NewsTarget targetType;
    [SerializeField] protected string storeTargetCategory;
    [SerializeField] protected int storeTargetSubCategory;
    [SerializeField] protected string storeTargetItem;

    bool initialized;

    void Start ()
    {
        initialized = true;
        SeasonManager.OnSeasonUpdate += OnSeasonUpdate;
    }

    void OnDestroy()
    {
        SeasonManager.OnSeasonUpdate -= OnSeasonUpdate;
    }

    public void OnButton()
    {
        // With no category set, only the item id is used; otherwise the category, subcategory and
        // item go to the store together.
        if (string.IsNullOrEmpty(storeTargetCategory))
        {
            Store.IngameStoreUI.ShowItem(storeTargetItem); 
        }
        else // all other targets are handled by ingame store
        {
            Store.IngameStoreUI.ShowCategory(storeTargetCategory, storeTargetSubCategory, storeTargetItem, true);
        }
    }
	
    public void OnSeasonUpdate(Season _season, TimeSpan _timeElapsed, TimeSpan _timeLeft, string _timeLeftString)
    {
        if (season == SeasonManager.GetActiveSeason())
        {
            objectToDisplay.SetActive(true);
            timerText.text = _timeLeftString;
        }
        else
        {
            objectToDisplay.SetActive(false);
        }
    }
}
