using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class IngameStoreTab : MonoBehaviour
{
    public Text 			title;
    public GameObject 		objNotifier;
    public Text 			txtNotifier;
    public GameObject 		objSelected;
    public GameObject 		objNotSelected;

    protected int 	value;
    protected int 	notifier;

    void Start()
    {
        // Forces a layout pass so that a freshly created tab has its size computed before it first
        // draws.
        Canvas.ForceUpdateCanvases();
    }

	// setup
	public void Init(string _name, int _index, int _notifier, bool _selected)
	{
		if (title != null)
			title.text = _name;
		notifier = _notifier;

		objSelected.SetActive(_selected);
		objNotSelected.SetActive(!_selected);

		SetNotifier((notifier > 0) ? notifier.ToString() : string.Empty);
	}

	// click from gui button
	public void OnClick()
	{
		// value is never set in this class, so every tab opens sub-category 0.
		IngameStoreUI.ShowCategory(IngameStore.selectedCatId, value);
		IngameStoreUI.OnPlaySound(IngameStoreSound.button2);
	}

	/// <summary>
	/// The notifier is always hidden, whatever the string passed in.
	/// </summary>
	public void SetNotifier(string _str)
	{
		if (objNotifier != null)
			objNotifier.SetActive(false);
	}
}
