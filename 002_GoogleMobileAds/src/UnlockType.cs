/// <summary>
/// Unlock result kinds; undef is the zero default, and error is 4.
/// </summary>
public enum UnlockType {
	undef,
	none,

	deco,
	item,
	error

}
