/*
 * Displays one lexicon row. The row is hidden entirely when there is no icon; otherwise it shows
 * either the active or the hidden variant and a new marker, and shows the icon and localized title
 * only when active.
 */
using UnityEngine;
using UnityEngine.UI;

//-----------------------------------------------------------------------------
public class LexiconEntry : MonoBehaviour
{
    //-----------------------------------------------------------------------------
    [SerializeField]
    protected GameObject objActive;
    [SerializeField]
    protected GameObject objHidden;
    [SerializeField]
    protected GameObject objNew;
    [SerializeField]
    protected Image image;
    [SerializeField]
    protected Text title;

    //-----------------------------------------------------------------------------
    public void SetData(Sprite _icon, string _locaID, bool _active, bool _new)
    {
		gameObject.SetActive(_icon != null);

		objActive.SetActive(_active);
        objHidden.SetActive(!_active);

        objNew.SetActive(_new);

        // Image and title are written only for active entries; locked entries leave them
        // unchanged.
        if (_active)
        {
            image.sprite = _icon;
            title.text = LocaManager.GetString(_locaID);
        }
	}
}
