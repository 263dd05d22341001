/// <summary>
/// Index into FontManager's font array; GetFont casts the value to int.
/// </summary>
public enum FontType
{
	undef,
}
