namespace Store
{
	/// <summary>
	/// What a price is paid in: real money through the external store, or the wallet's coins or
	/// diamonds.
	/// </summary>
	public enum CurrencyType
	{
		money = 0,
		coins,
		diamonds
	}
}
