namespace Store
{
	/// <summary>
	/// State of a product as the external store reports it.
	/// </summary>
	public enum IapState
	{
		undef = 0
	}
}
