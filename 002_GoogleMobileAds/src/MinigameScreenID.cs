/// <summary>
/// Minigame screens with none as 0; COUNT is 13, one past weigh.
/// </summary>
public enum MinigameScreenID
{
	none = 0,
	report,
	examination,
	rub,
	bandage,
	suturation,
	disinfection,
	pick,
	ultrasonic,
	xray,
	spirometry,
	cardiogram,
	weigh,

	COUNT
}
