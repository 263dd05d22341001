namespace Store
{
	/// <summary>
	/// Window in which an item is offered, in whole hours since the app was installed; start
	/// inclusive, end exclusive.
	/// </summary>
	[System.Serializable]
	public struct SpecialOfferTime
	{
		public int hoursStart;
		public int hoursEnd;
	}
}
