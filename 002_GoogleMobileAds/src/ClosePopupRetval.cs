/// <summary>
/// Result an OnPopupButtonDelegate returns; std is 0 and so the default.
/// </summary>
public enum ClosePopupRetval
{
	std,
	instant,
}
