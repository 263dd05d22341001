/// <summary>
/// News targets, where off is 0 and the default.
/// </summary>
public enum NewsTarget
{
	off = 0,
	store,
	initial,
	nature,
}
