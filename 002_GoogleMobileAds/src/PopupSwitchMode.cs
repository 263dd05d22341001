/// <summary>
/// Values are set explicitly as 0, +1 and -1, so each mode maps to a signed step.
/// </summary>
public enum PopupSwitchMode
{
	std = 0,
	next = 1,
	previous = -1,
}
