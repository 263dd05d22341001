using UnityEngine;

/// <summary>
/// The marker shown on an action button while a helper of this type does that action.
/// </summary>
[System.Serializable]
public class HelperMarker
{
	public HelperType type;
	public GameObject marker;
}
