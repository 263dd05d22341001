/// <summary>
/// Event button kinds, with undef as the default 0.
/// </summary>
public enum EventButtonType
{
	undef = 0,
	dailyBonus,
	helper,
	newAnimal,
	newPostcard,
	lexicon,
}
