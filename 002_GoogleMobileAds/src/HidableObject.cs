/*
 * Hide(true) deactivates the object and sets hidden; Hide(false) only reactivates an object this
 * component deactivated earlier.
 */
using UnityEngine;

public class HidableObject : MonoBehaviour {
	[SerializeField]
	protected HidableObjectType	__type;
	public HidableObjectType type{
		get	{ return __type; }
	}

	public bool hidden			{ get; protected set; }

	public void Hide(bool _hide){
		if (_hide) {
			gameObject.SetActive (false);
			hidden = true;
		} else if (hidden) {
			gameObject.SetActive (true);
		}
	}
}
