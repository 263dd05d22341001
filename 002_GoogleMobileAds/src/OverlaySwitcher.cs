/*
 * Plays a full-screen overlay transition that shows only the pictures matching a requested type,
 * animates them in and back out, and reports progress to one caller-supplied callback. Switch
 * works through a static instance set in Awake, so an awakened object must exist before it is
 * called. When the visible event arrives, the callback gets false and the "show" flag is cleared
 * so the overlay hides again. Once it is hidden, the callback gets true and is then cleared, so it
 * fires only once per switch.
 */
using UnityEngine;

public class OverlaySwitcher : UIGroup
{
    public OverlayPicture[] variations;

    private static OverlaySwitcher instance;

    void Awake()
    {
        instance = this;
    }

    override public void Init()
    {
        base.Init();

        // reset all picture objects
        Reset();
    }

    override public void Reset()
    {
        // disable all overlay pictures
        for (int i = 0; i < variations.Length; ++i)
        {
            variations[i].obj.SetActive(false);
        }
        base.Reset();
    }

    override public void OnAnimEvent(UIAnimEventType _type)
    {
        base.OnAnimEvent(_type);

        switch (_type)
        {
            case UIAnimEventType.visible:
            if (callback != null)
            {
                callback(false);
            }

            // go back to hidden
            animator.SetBool("show", false);
            break;

            case UIAnimEventType.leftHide:
            case UIAnimEventType.hidden:
            if (callback != null)
            {
                callback(true);
                callback = null;
            }

            // disable all overlay pictures
            for (int i = 0; i < variations.Length; ++i)
            {
                variations[i].obj.SetActive(false);
            }
            break;
        }
    }

    public static void Switch(OverlayType _type, System.Action<bool> _callbackOnOverlaySwitched)
    {
        // save callback to be called when overlay switching has finished
        instance.callback = _callbackOnOverlaySwitched;

        // enable right overlay pictures
        for (int i = 0; i < instance.variations.Length; ++i)
        {
            // Pictures of any other type are turned off, so only the matching ones show; several
            // pictures may share a type.
            instance.variations[i].obj.SetActive(instance.variations[i].type == _type);
        }

        // show the object
        instance.Show(true);
    }

    public System.Action<bool> callback = delegate { };

    public static bool transitionActive
    {
        get
        {
            return instance.uiActive;
        }
    }
}
