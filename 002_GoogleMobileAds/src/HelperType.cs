/// <summary>
/// Helper kinds; COUNT is 5, one past box at 4.
/// </summary>
public enum HelperType
{
	undef = 0,
	food,
	water,
	clean,
	box,

	COUNT
}
