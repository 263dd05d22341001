/// <summary>
/// Popup kinds with no undef, so simpleText 0 is the default.
/// </summary>
public enum PopupType
{
	simpleText,
	simpleRequest,
	iconText,
	iconRequest,
	buyDeco,
	news,
	options,
	quest,
	rateMyApp,
}
