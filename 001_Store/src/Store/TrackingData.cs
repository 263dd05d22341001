namespace Store
{
	/// <summary>
	/// Analytics data of an item.
	/// </summary>
	[System.Serializable]
	public struct TrackingData
	{
	}
}
