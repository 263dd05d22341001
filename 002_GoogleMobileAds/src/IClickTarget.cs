using UnityEngine;

/// <summary>
/// A place in the scene that takes taps (rooms, deco spots, UI targets) and has a camera pose.
/// </summary>
public abstract class IClickTarget : MonoBehaviour
{
	/// <summary>
	/// Where the camera goes when the player leaves this target.
	/// </summary>
	[SerializeField] protected CameraTarget camTargetLeave;

	/// <summary>
	/// Called by SceneInput for a tap on this target, with the clickable tapped inside it (or
	/// null); true when the tap was handled.
	/// </summary>
	public virtual bool OnClick(IClickable _clickable)
	{
		return false;
	}

	public virtual CameraTarget GetCamTarget()
	{
		return null;
	}

	public virtual void OnEnter(bool _instant)
	{
	}
}
