/// <summary>
/// Indicator kinds; COUNT is 7, one past privateHelper at 6.
/// </summary>
public enum IndicatorType
{
	undef = 0,
	none,
	hunger,
	thirst,
	dirty,
	therapy,
	privateHelper,

	COUNT
}
