namespace Store
{
	/// <summary>
	/// What IapItem.GetAvailability reports, in the order it checks; only available can be bought.
	/// </summary>
	public enum Availability
	{
		undef = 0,
		hidden,
		expired,
		locked,
		maxPurchased,
		available
	}
}
