/// <summary>
/// Minigame button IDs, with undef as the default 0.
/// </summary>
public enum MinigameButtonID
{
	undef = 0,
	close,
	toggle_examination_areas,
}
