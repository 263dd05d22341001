/// <summary>
/// Condition kinds, with undef 0 and none 1 kept apart.
/// </summary>
public enum ConditionType
{
	undef = 0,
	none,
	animalAvailable,
	questCompleted,
	levelMin,
	levelMax,
	season,
	questValue,
}
