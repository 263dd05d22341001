/// <summary>
/// Values follow declaration order, from waitForItem 0 to waitForDelay 9, so finished (8) comes
/// before waitForDelay.
/// </summary>
public enum MinigamePhase
{
	waitForItem,
	waitForCam,
	waitForPlacement,
	waitForPlayer,
	waitForPicture,
	waitForRemoval,
	done,
	waitForCamBack,
	finished,
	waitForDelay,
}
