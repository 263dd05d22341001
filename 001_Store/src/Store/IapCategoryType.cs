namespace Store
{
	/// <summary>
	/// Style of a category; IngameStoreUI.SetMode shows the page of the same style.
	/// </summary>
	public enum IapCategoryType
	{
		hidden = 0,
		small,
		overview,
		standard,
		preview,
		currency
	}
}
