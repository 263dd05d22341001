namespace Store
{
	/// <summary>
	/// Sounds the store asks the game to play through IngameStoreUI.OnPlaySound: button1 for
	/// clicks, button2 for page turns and closing.
	/// </summary>
	public enum IngameStoreSound
	{
		button1 = 0,
		button2
	}
}
