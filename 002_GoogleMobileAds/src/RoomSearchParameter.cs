/// <summary>
/// Room search filters, with undef as the default 0.
/// </summary>
public enum RoomSearchParameter
{
	undef = 0,
	onlyEmpty,
	onlyFull,
	unfurnished,
}
