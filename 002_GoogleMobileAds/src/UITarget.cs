/*
 * Switches UISystem to targetUI on click, but only while the current gamestate is ingame;
 * otherwise it returns false to report the click as not handled.
 */
using UnityEngine;

public class UITarget : ClickTarget
{
	[SerializeField]
	protected UIStateID	targetUI;

	public override bool	OnClick						(IClickable _clickable)
	{
		if(UISystem.currentGamestate == UIStateID.ingame)
		{
			UISystem.SetState(targetUI, UIStateStyle.standard);
			return true;
		}

		return false;
	}
}
