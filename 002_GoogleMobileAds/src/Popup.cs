/*
 * Base behaviour for popups: when shown, its close, yes and no buttons become clickable. When
 * closing, those buttons are made non-interactable so they cannot be pressed again mid-close, and
 * any AudioSource on the popup is stopped.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup : MonoBehaviour
{
    public PopupType type;
    public Image[] icons;
    public Text[] texts;
    public Button btnClose;
    public Button btnYes;
    public Button btnNo;

    public virtual void OnShow()
    {
        EnableButton(btnClose, true);
        EnableButton(btnYes, true);
        EnableButton(btnNo, true);
    }

    public virtual void OnClose()
    {
        var audio = GetComponent<AudioSource>();

        // disable closing while closing
        EnableButton(btnClose, false);
        EnableButton(btnYes, false);
        EnableButton(btnNo, false);

        if (audio != null)
        {
            audio.Stop();
        }
    }

    protected virtual void EnableButton(Button _btn, bool _enabled)
    {
        if (_btn != null) _btn.interactable = _enabled;
    }
}
