/*
 * Forwards every click to BoxTimer.OnClick and reports it as handled by returning true.
 */
using UnityEngine;

public class TimerBox : Clickable
{
	public override bool	OnClick							()
	{
		BoxTimer.OnClick();
		return true;
	}
}
