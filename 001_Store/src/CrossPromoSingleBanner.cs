/*
 * Displays one cross-promotion banner sprite from CrossPromo.LoadSingleBanner and opens its link
 * when clicked. If the load fails, Update tries again every frame until it succeeds, and the
 * component disables itself whenever CrossPromo reports deactivated.
 */
using UnityEngine;
using UnityEngine.UI;
using CrossPromo;


public class CrossPromoSingleBanner : MonoBehaviour
{
	public GameObject	visibleObject;

	public Image		imgBanner;
	

	string				link;
	string				bannerID;
	bool				bannerActive;
	bool				loaded;


	void Start()
	{
		bannerActive = true;
		visibleObject.SetActive(bannerActive);
	}


	void OnEnable()
	{
		if(CrossPromo.CrossPromo.deactivated)
			enabled = false;
		else
		{
			loaded = false;
			UpdateBanner();
		}
	}


	void Update()
	{
		if(CrossPromo.CrossPromo.deactivated)
			enabled = false;
		else if(!loaded)
			UpdateBanner();
	}


	public void UpdateBanner()
	{
		if(!bannerActive)
			return;

		Sprite sprite = null;
		// link and bannerID are filled by reference. On failure the banner object is hidden and
		// loaded stays false, so Update retries.
		RetVal retVal = CrossPromo.CrossPromo.LoadSingleBanner(ref sprite, ref link, ref bannerID);
		
		visibleObject.SetActive(retVal == RetVal.success);
		if(retVal == RetVal.success)
		{
			imgBanner.sprite = sprite;
		}
		else
			Debug.LogError("CrossPromoSingleBanner - UpdateBanner(): " + retVal);

		loaded = (retVal == RetVal.success);
	}


	public void OnClick()
	{
		Application.OpenURL(link);
		Debug.Log("ad banner clicked");
	}
}
