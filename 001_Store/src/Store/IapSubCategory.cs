using System;

namespace Store
{
	/// <summary>
	/// A tab of a category. Its items are the store's items whose subCategory equals index; the
	/// store fills them in on Awake.
	/// </summary>
	[System.Serializable]
	public class IapSubCategory
	{
		public string id;		// checked with checkAvailabilityCallback, e.g. a season id
		public int index;
		public string locaID;

		[NonSerialized] public IapItem[] items = new IapItem[0];
		[NonSerialized] public int numNew;
	}
}
