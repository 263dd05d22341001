namespace Store
{
	/// <summary>
	/// Product ids of an item in the external stores (Google Play, Apple App Store). An empty id
	/// means the item is not sold for money.
	/// </summary>
	[System.Serializable]
	public struct SkuData
	{
		public string google;
		public string apple;

		public string GetID()
		{
#if UNITY_IOS
			return apple;
#else
			return google;
#endif
		}
	}
}
