/// <summary>
/// Room kinds, with undef 0 kept apart from none 1.
/// </summary>
public enum RoomType
{
	undef = 0,
	none,
	box,
	reception,
	examination,
	surgery,
	ultrasonic,
	xray,
	cardio,
	nursestation,
	storage,
	laboratory,
}
