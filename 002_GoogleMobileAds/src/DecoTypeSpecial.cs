/// <summary>
/// Special decoration behaviour, where none is 0 and the default.
/// </summary>
public enum DecoTypeSpecial
{
	none = 0,
	music,
}
