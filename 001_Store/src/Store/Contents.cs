namespace Store
{
	/// <summary>
	/// What a bundle (ids) or a currency pack (coins, diamonds) grants. A struct, so an IapItem
	/// built in code has empty contents rather than none.
	/// </summary>
	[System.Serializable]
	public struct Contents
	{
		public string[]	ids;
		public int		coins;
		public int		diamonds;
	}
}
