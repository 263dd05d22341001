/// <summary>
/// States of a 3D button, with undef as the default 0.
/// </summary>
public enum Button3DState
{
	undef = 0,
	normal,
	pressed,
	deactivated,
}
