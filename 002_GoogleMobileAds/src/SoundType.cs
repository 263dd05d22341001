/// <summary>
/// Sound kinds with no undef, so button is 0 and the default.
/// </summary>
public enum SoundType
{
	button,
	bad,
	buy,
	setDeco,
	minigameSuccess,
	flap,
	page,
	healed,
	referral,
	unlock,
}
