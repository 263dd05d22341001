/// <summary>
/// Material styles for decoration, with undef as the default 0.
/// </summary>
public enum DecoMaterialStyle
{
	undef = 0,
	box,
	entrance,
	medical,
	corridor,
}
