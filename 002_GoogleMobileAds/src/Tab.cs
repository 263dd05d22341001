/*
 * A single tab that shows its label on both its selected and unselected looks, shows a notifier
 * with the count of new entries when that count is above zero, and keeps its id for click
 * handling.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tab : MonoBehaviour
{
	public int id { get; protected set; }

	public GameObject notifierObj;
	public Text txtNotifier;

	public Text txtLabelActive;
	public Text txtLabelSelected;

	public GameObject objActive;
	public GameObject objSelected;
	
	public void Init(string _label, int _id, int _countNew, bool _selected)
	{
		notifierObj.SetActive(_countNew > 0);
		txtNotifier.text = _countNew.ToString();
		id = _id;

		if (txtLabelSelected != null)
		{
			txtLabelSelected.text = _label;
		}
		
		if (txtLabelActive != null)
		{
			txtLabelActive.text = _label;
		}

		Select(_selected);
	}

	public void Select(bool _selected)
	{
		objSelected.SetActive(_selected);
		objActive.SetActive(!_selected);
	}
}
