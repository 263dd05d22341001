/// <summary>
/// Identifiers of global systems; COUNT is 15, one past lexicon.
/// </summary>
public enum GlobalID
{
	undef = 0,
	playerData,
	animalFactory,
	diseases,
	inventory,
	quests,
	loot,
	dailyReward,
	rewards,
	helper,
	minigames,
	facility,
	postcards,
	decoSystem,
	timerBox,
	lexicon,

	COUNT
}
