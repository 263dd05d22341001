/// <summary>
/// Hidable object kinds; COUNT is 6, one past Weigh at 5.
/// </summary>
public enum HidableObjectType
{
	undef = 0,
	ultrasonic,
	xRAy,
	LungTest,
	Cardio,
	Weigh,

	COUNT
}
