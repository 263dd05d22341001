/// <summary>
/// none: the mode has no target of its own, the camera goes back to where it stood at the start.
/// </summary>
public enum CameraTargetType
{
	none = 0,
}
