/*
 * Queues popup requests and shows them one at a time through child Popup objects and an animator.
 * The head of popupsToShow is the displayed popup, which Apply fills in and activates. OnButton
 * hands the button to the head's callback, drops the head and then switches to the next entry or
 * hides. Animation events apply whatever is queued next. Init must run before Show, because
 * FindPopup reads the popups array that Init fills.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PopupManager : UIGroup
{
	public GameObject windowsParent;

	private static PopupManager instance;

	/// <summary>
	/// True from the first successful Apply until a hide or reinitialization event finds the queue
	/// empty; Show starts the show animation only while it is false.
	/// </summary>
	bool popupActive = false;
	Popup[] popups;
	List<PopupCall> popupsToShow = new List<PopupCall>();

	//INIT -------------------------------

	void Awake()
	{
		instance = this;
	}

	public override void Init ()
	{

		popups = GetComponentsInChildren<Popup>(true);

		windowsParent.SetActive(true);

		Reset();

		base.Init();
	}


	public override void Reset ()
	{
		for(int i=0; i<popups.Length; i++)
		{
			popups[i].gameObject.SetActive(false);
		}
		base.Reset ();

	}

	public void Show(PopupType _type, string[] _texts, Sprite[] _sprites, OnPopupButtonDelegate _callback)
	{
		Show(_type, _texts, _sprites, PopupSwitchMode.std, _callback);
	}

	public void Show(PopupType _type, string[] _texts, Sprite[] _sprites, PopupSwitchMode _switchMode, OnPopupButtonDelegate _callback)
	{

		// Every request is queued, even while another popup is open, and waits until the ones
		// before it are closed.
		popupsToShow.Add(new PopupCall(_type, _texts , _sprites, _callback));
		
		if(!popupActive)
		{
			// Only a request made while no popup is active is applied here; queued ones are
			// applied by OnAnimEvent after the switch or hide animation.
			Apply();
			animator.SetBool("show", true);
		}
		// Set on every call, so it also shapes the pending switch to an earlier queued popup;
		// OnAnimEvent resets it to std after each switch.
		animator.SetInteger("switch_mode", (int)_switchMode);

		Show (true, UIStateID.undef, UIStateID.undef, false);
	}

	public override void OnButton (string _id)
	{
		base.OnButton (_id);
		// Stays std when there is no callback or the id is none of the four known ones, so the
		// popup then hides with the normal animation.
		ClosePopupRetval closeRetVal = ClosePopupRetval.std;
		if(popupsToShow.Count > 0 && popupsToShow[0].callback != null)
		{

			if(_id.Equals("close"))
			{
				closeRetVal = popupsToShow[0].callback(PopupRetval.undef);
			}
			else if(_id.Equals("yes"))
			{
				closeRetVal = popupsToShow[0].callback(PopupRetval.yes);
			}
			else if(_id.Equals("no"))
			{
				closeRetVal = popupsToShow[0].callback(PopupRetval.no);
			}
			else if(_id.Equals("later"))
			{
				closeRetVal = popupsToShow[0].callback(PopupRetval.later);
			}
		}

		// The head is closed and dequeued for any button id, not only the four that reach the
		// callback.
		if(popupsToShow.Count > 0)
		{
			popupsToShow[0].instance.OnClose();
			popupsToShow.RemoveAt(0);
		}
		else
		{
			Debug.LogError("Close Popup, but no popup in list!");
		}

	

		// With another popup queued, OnAnimEvent applies it when the switched event arrives;
		// otherwise the hide ends with popupActive cleared there.
		if (popupsToShow.Count > 0)
		{
			animator.SetTrigger("switch");
		}
		else if(closeRetVal == ClosePopupRetval.instant)
		{
			animator.SetTrigger("hide_instant");			
		}
		else
		{
			animator.SetBool("show", false);
		}

	}
	
//Apply Next popup data
	
	void Apply()
	{
		if (popupsToShow == null || popupsToShow.Count < 1)return;
		
		Popup toShow = FindPopup(popupsToShow[0].type);
		if(toShow == null)
		{
			Debug.LogError("popup type " + popupsToShow[0].type.ToString() + " not found!");
			return;
		}

		// Left false when no popup of the type exists, so the next Show tries Apply again.
		popupActive = true;


        // Empty or missing entries are skipped: a popup with three text fields and texts {"A", ""}
        // sets only field 0, and fields 1 and 2 keep their previous text.
        if (toShow.texts != null && popupsToShow[0].texts != null)
        {
			for (int i = 0; i < toShow.texts.Length; i++)
			{
				if (popupsToShow[0].texts.Length > i && !string.IsNullOrEmpty(popupsToShow[0].texts[i]))
				{
					toShow.texts[i].text = popupsToShow[0].texts[i];
				}
			}


        }

		if (toShow.icons != null && popupsToShow[0].sprites != null)
		{
			for (int i = 0; i < toShow.icons.Length; i++)
			{
				if (popupsToShow[0].sprites.Length > i && popupsToShow[0].sprites[i] != null)
				{
					toShow.icons[i].sprite = popupsToShow[0].sprites[i];
				}
			}
		}

		switch(popupsToShow[0].type)
		{
		case PopupType.buyDeco:
			SetButtonActive(toShow.btnClose, true);
			SetButtonActive(toShow.btnYes, true);
			SetButtonActive(toShow.btnNo, false);
			break;

		case PopupType.simpleText:
		case PopupType.iconText:
			SetButtonActive(toShow.btnClose, true);
			SetButtonActive(toShow.btnYes, false);
			SetButtonActive(toShow.btnNo, false);
			break;

		default:
			SetButtonActive(toShow.btnClose, true);
			SetButtonActive(toShow.btnYes, true);
			SetButtonActive(toShow.btnNo, true);
			break;
		}

		toShow.OnShow();
		// Stored so OnButton can call OnClose on it and OnBack can tell whether the head has been
		// applied yet.
		popupsToShow[0].instance = toShow;
		
		// Every popup whose type equals the head's is made active, but only the first one found by
		// FindPopup received the data.
		for(int i=0; i<popups.Length; i++)
		{
			popups[i].gameObject.SetActive(
				popups[i].type == popupsToShow[0].type
				);
		}
	}
	
	Popup FindPopup(PopupType _type)
	{
		for(int i=0; i<popups.Length; i++)
		{
			if(popups[i].type == _type)return popups[i];
		}
		Debug.Log("Popup (FindPopup) - popup not found: " + _type.ToString());
		return null;
	}
	
	

	public override void OnAnimEvent (UIAnimEventType _type)
	{
		if(_type == UIAnimEventType.switched)
		{
			Apply();
			animator.SetInteger("switch_mode", (int)PopupSwitchMode.std);
		}
		else
			if(_type == UIAnimEventType.leftHide || _type == UIAnimEventType.hidden)
		{
			// A request queued while the popup was hiding is applied and shown again instead of
			// finishing the hide.
			if(popupsToShow.Count > 0)
			{
				Apply();
				animator.SetBool("show", true);
			}
			else
			{
				popupActive = false;
				base.OnAnimEvent (_type);
			}
		}
		else if(_type == UIAnimEventType.reinitialization)
		{
			animator.SetBool("show", false);
			popupActive = false;
			base.OnAnimEvent (_type);
		}

	}
	
	void SetButtonActive(Button _btn, bool _active)
	{
		if(_btn != null)
			_btn.gameObject.SetActive(_active);
	}
	
	
	public bool IsPopupOpen()
	{
		
		return popupsToShow.Count > 0; 
		
	}
	
	/// <summary>
	/// Back closes only the head popup, with the same result as pressing close; while a switch or
	/// hide animation has not yet applied the head, it closes nothing.
	/// </summary>
	public bool OnBack()
	{
		if(IsPopupOpen())
		{
			if(popupsToShow[0].instance != null)
				OnButton("close");
			return true;
		}
		
		return false;
	}
	
	
}
