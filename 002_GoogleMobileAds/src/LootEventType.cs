/// <summary>
/// Loot events with no undef, so lootBoxOpened is 0 and the default.
/// </summary>
public enum LootEventType
{
	lootBoxOpened,
	lootBoxRemoved,
	timerBoxOpened,
	timerBoxReload,
}
