/// <summary>
/// Reward kinds, with undef as the default 0.
/// </summary>
public enum RewardType
{
	undef = 0,
	xp,
	coins,
	diamonds,
	unlock,
	storeItem,
}
