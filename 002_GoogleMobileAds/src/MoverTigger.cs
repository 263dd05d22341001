/// <summary>
/// Mover triggers, with undef as the default 0.
/// </summary>
public enum MoverTigger
{
	undef = 0,
	tap,
	item,
	healed,
	referred,
}
