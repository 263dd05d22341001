using System;
using UnityEngine;

namespace Store
{
	/// <summary>
	/// A store category: an entry of the overview, opened on its sub-categories (tabs).
	/// </summary>
	[System.Serializable]
	public class IapCategory
	{
		public string id;
		public Sprite icon;
		public string locaIdTitle;
		public int priority;
		public IapCategoryType style;
		public bool lockIfNothingToBuy;
		public string[] specialButtons = new string[0];
		public IapSubCategory[] subCategories = new IapSubCategory[0];

		[NonSerialized] public int numNew;

		/// <summary>
		/// Counts the new items that can be bought, per sub-category and in all.
		/// </summary>
		public void CountNewItems()
		{
			numNew = 0;
			for (int i = 0; i < subCategories.Length; ++i)
			{
				subCategories[i].numNew = 0;
				for (int j = 0; j < subCategories[i].items.Length; ++j)
				{
					if (subCategories[i].items[j].isNew && subCategories[i].items[j].GetAvailability() == Availability.available)
						++subCategories[i].numNew;
				}
				numNew += subCategories[i].numNew;
			}
		}

		/// <summary>
		/// The buyable item whose offer ends first, or null if no offer of this category ends.
		/// </summary>
		public IapItem GetNextTemporaryItem()
		{
			IapItem next = null;
			TimeSpan nextLeft = TimeSpan.MaxValue;
			for (int i = 0; i < subCategories.Length; ++i)
			{
				for (int j = 0; j < subCategories[i].items.Length; ++j)
				{
					TimeSpan left = subCategories[i].items[j].GetTimeLeft();
					if (left != TimeSpan.MinValue && left < nextLeft && subCategories[i].items[j].GetAvailability() == Availability.available)
					{
						next = subCategories[i].items[j];
						nextLeft = left;
					}
				}
			}
			return next;
		}

		/// <summary>
		/// Sorts by descending priority, as IapItem.Compare does.
		/// </summary>
		public static int Compare(IapCategory _a, IapCategory _b)
		{
			if (_a.priority == _b.priority)
				return 0;
			return _a.priority < _b.priority ? 1 : -1;
		}
	}
}
