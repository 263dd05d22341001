/*
 * Links UI panels into a chain with previous and next neighbours. Showing one records it as
 * activeSwitchable and resets the "switch" and "next" bools on both neighbours. OnNext and
 * OnPrevious set those bools on this panel and the target, then move UISystem to the target's
 * state. OnClose returns to the current gamestate, and the static OnBack closes the active panel
 * only while it is uiActive.
 */
using UnityEngine;

public class Switchable : UIGroup
{
	[SerializeField]
	protected UIStateID	__uiState;

	[SerializeField]
	protected Switchable previous = null;

	[SerializeField]
	protected Switchable next = null;

	protected static Switchable	activeSwitchable = null;



	public UIStateID		uiState							{ get { return __uiState; } }



	public override void	Show							(bool _show, UIStateID _newState, UIStateID _lastState, bool _instant)
	{
		if(_show)
		{
			activeSwitchable = this;
			if(previous != null)
				previous.SetAnimator(false, false);
			if(next != null)
				next.SetAnimator(false, false);
		}

		base.Show(_show, _newState, _lastState, _instant);
	}

	public void				OnClose							()
	{
		OnButton(string.Empty);
		SetAnimator(false, false);
		UISystem.SetState(UISystem.currentGamestate, UIStateStyle.standard);
	}

	public void				OnNext							()
	{
		OnButton(string.Empty);
		SetAnimator(true, true);
		// next must be assigned before this is called, and previous likewise for OnPrevious.
		next.SetAnimator(true, true);
		UISystem.SetState(next.uiState, UIStateStyle.standard);
	}

	public void				OnPrevious						()
	{
		OnButton(string.Empty);
		// "next" false marks the move toward previous; OnNext passes true.
		SetAnimator(true, false);
		previous.SetAnimator(true, false);
		UISystem.SetState(previous.uiState, UIStateStyle.standard);
	}

	public static bool		OnBack							()
	{
		if(activeSwitchable != null && activeSwitchable.uiActive)
		{
			activeSwitchable.OnClose();
			return true;
		}

		// Returns false when no panel is active, so the caller handles back itself.
		return false;
	}

	public void				SetAnimator						(bool _switch, bool _next)
	{
		animator.SetBool("switch", _switch);
		animator.SetBool("next", _next);
	}
}
