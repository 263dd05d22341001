/*
 * Registers itself as the static instance during Init, so isVisible can report the group's uiShow
 * flag.
 */
using UnityEngine;


public class CommonBG : UIGroup
{
	public static CommonBG	instance = null;



	public static bool		isVisible						{ get { return instance.uiShow; } }



	public override void	Init							()
	{
		instance = this;
		base.Init();
	}
}
