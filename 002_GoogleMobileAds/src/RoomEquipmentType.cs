/// <summary>
/// Room equipment kinds; COUNT is 4, one past clean.
/// </summary>
public enum RoomEquipmentType
{
	undef = 0,
	food,
	water,
	clean,

	COUNT
}
