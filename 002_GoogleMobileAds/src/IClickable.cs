using UnityEngine;

/// <summary>
/// A scene object that takes taps: SceneInput calls OnClick for a tap on it and hands it to the
/// input events of the gesture that started on it.
/// </summary>
public abstract class IClickable : MonoBehaviour
{
	/// <summary>
	/// True when the tap was handled; an unhandled tap goes on to the click target around it.
	/// </summary>
	public virtual bool OnClick()
	{
		return false;
	}
}
