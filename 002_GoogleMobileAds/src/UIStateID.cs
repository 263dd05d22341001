/// <summary>
/// UI state ids with undef as the zero default; COUNT equals 16.
/// </summary>
public enum UIStateID
{
	undef,
	empty,

	start,
	ingame,
	unused1,

	store,
	quests,
	lexicon,
	room,
	minigame,
	clipboard,
    dailyReward,
    postcards,
    lootBox,

    helper,
    decoMode,

	COUNT
}
