/// <summary>
/// Two values only: visible is 0 and the default, and hidden is 1.
/// </summary>
public enum FlyingRewardEventType
{
	visible,
	hidden,
}
