/// <summary>
/// Decoration classes; COUNT is 4, after material at 3.
/// </summary>
public enum DecoClass
{
	undef = 0,
	decoObject,
	furniture,
	material,

	COUNT
}
