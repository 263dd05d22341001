/*
 * Defines a typed clickable, a component whose transform describes an orbit box for CamOrbit, and
 * a click target gated by the game's currently allowed target types.
 */
using UnityEngine;

public class Clickable : IClickable 
{
	public ClickableType type;
}
//##############################################################

public class CamOrbitInfo : MonoBehaviour
{
	//------------------------------------------------------------------------------------
	public Vector3 center {get{ return transform.position;	}}
	public Vector3 size {get{ return transform.localScale;	}}
	//------------------------------------------------------------------------------------
	void Start ()
	{
		
	}
}

public class ClickTarget : IClickTarget
{
	[SerializeField] protected ClickTargetType clickTargetType;
	//------------------------------------------------------------------------------------
	public override bool OnClick(IClickable _clickable)
	{
		// A disallowed target refuses the click before the base handling runs.
		if(!Game.IsClickTargetAllowed(clickTargetType)){
			return false;
		}

		return base.OnClick(_clickable);
	}
}
//##############################################################
