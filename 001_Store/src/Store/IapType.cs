namespace Store
{
	/// <summary>
	/// A bundle grants its contents' ids and a currency pack its coins and diamonds; an item grants
	/// its own id.
	/// </summary>
	public enum IapType
	{
		item = 0,
		bundle,
		currency
	}
}
