/// <summary>
/// News modes, where off is 0 and the default.
/// </summary>
public enum NewsMode
{
	off = 0,
	on,
	season,
}
