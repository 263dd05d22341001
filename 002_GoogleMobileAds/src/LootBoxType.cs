/// <summary>
/// Loot box kinds; COUNT is 7, one past basic at 6.
/// </summary>
public enum LootBoxType
{
	undef = 0,
	coin,
	bag,
	bigBox,
	easterEgg,
	xmasPresent,
	basic,

	COUNT
}
