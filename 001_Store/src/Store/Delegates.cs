using System;

namespace Store
{
	/// <summary>
	/// Answer of the store popup: true only for "yes".
	/// </summary>
	public delegate void OnStorePopup(bool _yes);

	/// <summary>
	/// Called by a purchase button with its item id and currency.
	/// </summary>
	public delegate void StoreButtonDelegate(string _id, CurrencyType _type);

	/// <summary>
	/// Asks the game how often an id is owned, how often it can be (0 or less: unlimited) and how
	/// long it is still offered (MinValue: not now). Returns whether the id is known.
	/// </summary>
	public delegate bool ItemDataDelegate(string _id, out int _current, out int _max, out TimeSpan _timeLeft);
}
