namespace Store
{
	/// <summary>
	/// State of a purchase button variant.
	/// </summary>
	public enum ButtonState
	{
		undef = 0
	}
}
