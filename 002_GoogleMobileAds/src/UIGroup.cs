/*
 * Base for animated UI panels that tracks the requested visibility (uiShow) and whether the panel
 * is still on screen (uiActive). Show sets uiShow and the animator's "show" flag, marks the panel
 * active when showing, and sets "hide_instant" for instant hides. Animation events end the cycle:
 * hidden, leftHide and the initialization events clear uiActive, and hidden or leftHide report to
 * UISystem. Update is a fallback for lost events, raising one once the animator reaches the hidden
 * state or a visible state.
 */
using UnityEngine;

public class UIGroup : IGlobal, IAnimEventsListener
{
	public bool uiShow { get; protected set; }
	public bool uiActive { get; protected set; }
	/// <summary>
	/// Hashed once, so Update can compare integers against the current state's short name hash.
	/// </summary>
	protected static int stateHashHidden = Animator.StringToHash("hidden");
	protected static int stateHashVisible = Animator.StringToHash("visible");
	protected static int stateHashVisible2 = Animator.StringToHash("visible2");

    public Animator animator;
    protected UIStateID prevState;

    override public void Init()
	{
        // set this gameobject and all childs active to send messages
		gameObject.SetActive(true);

		if (animator != null)
		{
			animator.SetBool("show", false);
		}

		uiActive = false;
		uiShow = false;
	}

    virtual public void OnButton(string _id)
	{
        Game.PlaySound(SoundType.button);
	}

	protected void Update()
	{
        // process transitions for missing animation events:
		if (uiShow != uiActive && animator != null)
		{
            // we want to fade out, but got no message so far
			if (!uiShow && uiActive)
            {
                // Only layer 0 is checked; while a transition runs it still reports the source
                // state.
                if (animator.GetCurrentAnimatorStateInfo(0).shortNameHash == stateHashHidden)
                {
                    Debug.LogWarning("UIGroup.Update: fade out done, but missed message in " + gameObject.name);
                    OnAnimEvent(UIAnimEventType.hidden);
                }
            }
            else // we are fading in
			{
                // stop
				if (animator.GetCurrentAnimatorStateInfo(0).shortNameHash == stateHashVisible || animator.GetCurrentAnimatorStateInfo(0).shortNameHash == stateHashVisible2)
				{
					Debug.LogWarning("UIGroup.Update: fade in done, but missed message in " + gameObject.name);

					OnAnimEvent(UIAnimEventType.visible);
				}
			}
		}
	}

	virtual public void Reset()
	{
	}

	virtual public void ResetAnimator()
	{
		if (animator != null)
		{
			animator.Rebind();
            animator.SetBool("show", false);
        }
	}

	virtual public void Show(bool _show, UIStateID _newState = UIStateID.undef, UIStateID _lastState = UIStateID.undef, bool _instant = false)
	{
		uiShow = _show;

		if (_show && !uiActive)
		{
			// save last menu state if a new state has been requested
			prevState = _lastState;
			uiActive = true;
		}

		if (animator != null)
		{
            if (_instant && !_show)
            {
                animator.SetBool("hide_instant", true);
            }

			animator.SetBool("show", _show);
		}
	}

	virtual public void OnAnimEvent(UIAnimEventType _type)
    {
        OnAnimEvent(_type, false);
    }

	virtual public void OnAnimEvent(UIAnimEventType _type, bool _instant)
	{
		if (_type == UIAnimEventType.hidden || _type == UIAnimEventType.leftHide || _type == UIAnimEventType.initialization || _type == UIAnimEventType.reinitialization)
		{
			if (animator != null)
			{
				animator.SetBool("hide_instant", false);
			}

			uiActive = false;

			if ((_instant || _type == UIAnimEventType.initialization || _type == UIAnimEventType.reinitialization) && animator != null)
			{
				animator.SetBool("show", false);
			}

			if (_type == UIAnimEventType.leftHide || _type == UIAnimEventType.hidden)
            {
                UISystem.OnGroupHidden(this, _type == UIAnimEventType.initialization);
			}
		}
	}
}
