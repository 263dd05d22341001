/// <summary>
/// Kinds of action button, with undef as the default 0 and COUNT equal to 9.
/// </summary>
public enum ActionButtonType
{
	undef = 0,
	therapy,
	clipboard,
	giveFood,
	giveWater,
	giveTreat,
	clean,
	flap,
	stroke,

	COUNT
}
