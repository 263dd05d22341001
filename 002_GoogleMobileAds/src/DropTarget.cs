/*
 * Lets drag-and-drop targets switch their collider by target type. Awake adds this component to
 * dropTargets when it has a collider, and both methods loop over that list comparing each entry's
 * type.
 */
using UnityEngine;
using System.Collections.Generic;

public class DropTarget : MonoBehaviour 
{
	[SerializeField] protected DropTargetType __type;
	protected Collider dropCollider;
	protected List<DropTarget> dropTargets = new List<DropTarget>();

	//------------------------------------------------------------------------------------
	public DropTargetType type{get{return __type;}}
	//------------------------------------------------------------------------------------
	void Awake()
	{
		dropCollider = GetComponent<Collider>();
		if(dropCollider != null)
		{
			dropTargets.Add(this);
		}
	}
	//------------------------------------------------------------------------------------
	public void EnableColliders(DropTargetType _type, bool _exclusive)
	{
		for(int i=0; i<dropTargets.Count; i++)
		{
			// none disables, all or a matching type enables, and with _exclusive any other type
			// disables; otherwise the collider is left as it is.
			if(_type == DropTargetType.none)
			{
				dropCollider.enabled = false;
			}
			else if(_type == DropTargetType.all || _type == dropTargets[i].type)
			{
				dropCollider.enabled = true;
			}
			else if(_exclusive)
			{
				dropCollider.enabled = false;
			}
		}
	}
	//------------------------------------------------------------------------------------
	public void DisableColliders(DropTargetType _type)
	{
		for(int i=0; i<dropTargets.Count; i++)
		{
			// Only an exact type match disables; all and none get no special handling here.
			if(_type == dropTargets[i].type)
			{
				dropCollider.enabled = false;
			}
		}
	}
}
