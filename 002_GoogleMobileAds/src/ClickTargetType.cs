/// <summary>
/// What a click landed on, with undef as the default 0.
/// </summary>
public enum ClickTargetType
{
	undef = 0,
	room,
	animal,
	gift,
	ui,
	deco,
}
