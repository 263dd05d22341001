/// <summary>
/// States of the rewarded video button, with undef as the default 0.
/// </summary>
public enum RewardedVideoButtonState
{
	undef = 0,
	free,
	full,
	waiting,
	featureActive,
	disabled,
}
