using UnityEngine;
using UnityEngine.UI;

namespace Store
{
	/// <summary>
	/// Tab button. Shows the label on the optional title and on either the selected or the active
	/// variant, and reports its index to IngameStoreUI.OnTab.
	/// </summary>
	public class IngameStoreTab : MonoBehaviour
	{
		//Public member data -------------------------------------------
		public Text					title;
		public GameObject			notifierObj;
		public Text					txtNotifier;
		public Text					txtLabelActive;
		public Text					txtLabelSelected;
		public GameObject			objActive;
		public GameObject			objSelected;

		//Private member data ------------------------------------------
		private int					id;


		//Public member methods ----------------------------------------
		void Start()
		{
			// Forces a layout pass so that a freshly created tab has its size computed before it
			// first draws.
			Canvas.ForceUpdateCanvases();
		}


		public void Init(string _label, int _id, int _countNew, bool _selected)
		{
			// The badge is hidden when the count is zero or negative, but its text is still set to
			// the count.
			if(notifierObj != null)
				notifierObj.SetActive(_countNew > 0);
			if(txtNotifier != null)
				txtNotifier.text = _countNew.ToString();
			this.id = _id;
			if(title != null)
				title.text = _label;
			if(_selected && txtLabelSelected != null)
				txtLabelSelected.text = _label;
			else if(!_selected && txtLabelActive != null)
				txtLabelActive.text = _label;

			objSelected.SetActive(_selected);
			objActive.SetActive(!_selected);
		}


		public void OnClick()
		{
			IngameStoreUI.OnTab(id);
		}
	}
}
