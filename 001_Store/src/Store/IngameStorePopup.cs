/*
 * Modal popup driven by an Animator "show" flag. It shows either a coin or diamond purchase
 * confirmation or a plain message, and reports the user's answer to one stored callback.
 */
using System.Text;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Store
{
	public class IngameStorePopup : MonoBehaviour
	{
		public Animator	animator;

		public GameObject 	btnYes;
		public GameObject 	btnNo;
		public GameObject 	btnOK;
		public UnityEngine.UI.Text	message;

		private OnStorePopup callback;

	    void Start()
	    {
		    this.gameObject.SetActive(false);
	    }

		/// <summary>
		/// Any id other than "yes" is reported as false; an empty id is ignored and leaves the
		/// popup showing.
		/// </summary>
		public void OnClick(string _id)
		{
			if (string.IsNullOrEmpty(_id))
			{
				Debug.Log("IngameStorePopup - OnClick: id empty");
				return;
			}

			animator.SetBool("show", false);

			if (callback != null)
				callback(_id.Equals("yes") );

			IngameStoreUI.OnPlaySound(IngameStoreSound.button1);
		}

		public void OnClose()
		{
			animator.SetBool("show", false);

			if (callback != null)
				callback(false);

			IngameStoreUI.OnPlaySound(IngameStoreSound.button1);
		}

		/// <summary>
		/// With enough balance, Yes and No are shown; otherwise only OK. Example: a cost of 200
		/// with 150 diamonds shows OK only. Any type other than coins is checked against the
		/// diamond balance.
		/// </summary>
		public void Show(CurrencyType _type, int _costs, OnStorePopup _callback)
		{
			this.gameObject.SetActive(true);
			this.callback	= _callback;

			int resources   = _type == CurrencyType.coins ? IngameStore.coins : IngameStore.diamonds;

			btnYes.SetActive(_costs <= resources);
			btnNo.SetActive(_costs <= resources);
			btnOK.SetActive(_costs > resources);

			string msg      = LocaManager.GetString(_type == CurrencyType.coins ? "CONFIRM_BUY_FOR_COINS" : "CONFIRM_BUY_FOR_DIAMONDS");
			msg      = msg.Replace("%COSTS%", _costs.ToString());

			message.text    = msg;

			animator.SetBool("show", true);
		}

		public void Show(string _msg, OnStorePopup _callback)
		{
			this.gameObject.SetActive(true);
			this.callback	= _callback;

			btnYes.SetActive(false);
			btnNo.SetActive(false);
			btnOK.SetActive(true);

			message.text    = _msg;

			animator.SetBool("show", true);
		}

		/// <summary>
		/// Reads the animator flag, so it is true from a Show until a click or close clears it.
		/// </summary>
		public bool show                                { get { return animator.GetBool("show"); } }
	}
}
