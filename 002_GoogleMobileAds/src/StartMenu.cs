/*
 * Main menu group: Init ties the cross-promo badge to the banner-count event and Show sets the
 * button label, camera and music. Its buttons start the game, open the options popup or show the
 * cross-promo. Initialization and reinitialization events are handled here instead of in the base
 * class.
 */
using UnityEngine;
using UnityEngine.UI;
using CrossPromo;

public class StartMenu : UIGroup
{
	public Button btnCrosspromo;
	public Text txtCrosspromoButton;
	public Notifier notifierCrosspromo;

	public override void Init ()
	{
		notifierCrosspromo.SetValue(CrossPromo.CrossPromo.newBannersCount);
		// Removed on destroy, so a destroyed menu's notifier is not called.
		CrossPromo.CrossPromo.onNewBannerCountChanged += notifierCrosspromo.SetValue;
		btnCrosspromo.gameObject.SetActive(true);
		base.Init();
	}

	void OnDestroy ()
	{
		CrossPromo.CrossPromo.onNewBannerCountChanged -= notifierCrosspromo.SetValue;
	}


	public override void Reset ()
	{
		base.Reset();
	}

	
	public override void Show (
		bool _show, UIStateID _newState, UIStateID _lastState, bool _instant)
	{


		if(_show)
		{
			txtCrosspromoButton.text = LocaManager.GetString(CrossPromoWrapper.parentalMode ? "PARENTAL_BUTTON" : "BUTTON_NEWS");

			//nur wenn zum ersten mal eingeblendet
			if(!uiActive)
				CamControl.SetMode(CamMode.menu, CameraTargetType.none, 0f);
			MusicPlayer.Play(MusicType.mainTheme);
		}

		base.Show (_show, _newState, _lastState, _instant);

	}
	
	
	public override void OnButton (string _id)
	{
		base.OnButton (_id);
		// base.OnButton runs before the empty check, so even an empty id reaches the base class.
		if(string.IsNullOrEmpty (_id))
		{
			Debug.LogError("StartMenu - OnButton(): value is empty");
			return;
		}
		
		if(_id.Equals("start"))
		{
			Game.StartPlaying(false);
			MusicPlayer.Play(MusicType.ingame);

		}
		else if(_id.Equals("options"))
		{
			UISystem.ShowPopup(PopupType.options, string.Empty, null);
		}
		else if(_id.Equals("crosspromo"))
		{
			CrossPromo.CrossPromo.Show(true);
		}
	}

	public override void OnAnimEvent (UIAnimEventType _type, bool _instant)
	{
		if(_type == UIAnimEventType.initialization || _type == UIAnimEventType.reinitialization)
		{
			// Both events mark the menu inactive and clear hide_instant; only initialization sets
			// show, so after reinitialization the show flag stays false.
			uiActive = false;
			animator.SetBool("hide_instant", false);
			animator.SetBool("show", _type == UIAnimEventType.initialization);
		}
		else
		{
			base.OnAnimEvent (_type, _instant);
		}
	}
}
