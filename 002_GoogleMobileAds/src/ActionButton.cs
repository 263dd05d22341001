/*
 * Exposes the action type set in the inspector and the Button on the same GameObject, which is
 * looked up again on every access.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActionButton : MonoBehaviour
{
	[SerializeField]
	protected ActionButtonType	__type = ActionButtonType.therapy;



	public ActionButtonType	type							{ get { return __type; } }
	public Button			button							{ get { return GetComponent<Button>(); } }
}
