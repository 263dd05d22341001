/// <summary>
/// Popup answers, with undef 0 kept apart from yes, no and later.
/// </summary>
public enum PopupRetval
{
	undef = 0,
	yes,
	no,
	later,
}
