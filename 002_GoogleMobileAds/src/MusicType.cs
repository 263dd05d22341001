/// <summary>
/// Music kinds, where none is 0 and the default.
/// </summary>
public enum MusicType
{
	none = 0,
	mainTheme,
	ingame,
	room,
}
