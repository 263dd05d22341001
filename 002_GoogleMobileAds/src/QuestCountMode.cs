/// <summary>
/// Quest count modes, where countStandard is 0 and the default.
/// </summary>
public enum QuestCountMode
{
	countStandard,
	countOverall,
	currentValue,
}
