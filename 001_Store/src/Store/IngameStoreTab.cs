using UnityEngine;
using UnityEngine.UI;

namespace Store
{
	/// <summary>
	/// Tab button. Shows the label on either the selected or the active variant and reports its
	/// index to IngameStoreUI.OnTab.
	/// </summary>
	public class IngameStoreTab : MonoBehaviour
	{
		//Public member data -------------------------------------------
		public GameObject			notifierObj;
		public Text					txtNotifier;
		public Text					txtLabelActive;
		public Text					txtLabelSelected;
		public GameObject			objActive;
		public GameObject			objSelected;

		//Private member data ------------------------------------------
		private int					id;


		//Public member methods ----------------------------------------
		public void Init(string _label, int _id, int _countNew, bool _selected)
		{
			// The badge is hidden when the count is zero or negative, but its text is still set to
			// the count.
			notifierObj.SetActive(_countNew > 0);
			txtNotifier.text = _countNew.ToString();
			this.id = _id;
			if(_selected)
				txtLabelSelected.text = _label;
			else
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
