/// <summary>
/// Animator event names, where done is 0 and therefore the default.
/// </summary>
public enum MinigameAnimatorEventType
{
	done,
	stitch1,
	stitch2,
	stitch3,
	down,
	up,
	Remove,
	start,
}
