/// <summary>
/// Seasons with none as 0; COUNT is 3, one past xmas.
/// </summary>
public enum Season
{
	none = 0,
	easter,
	xmas,

	COUNT
}
