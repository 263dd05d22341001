/// <summary>
/// Conditions for destroying an effect, with undef 0 kept apart from never 1.
/// </summary>
public enum FxDestructionType
{
	undef = 0,
	never,
	animationDone,
	particlesDone,
	elapsedTime,
	soundDone,
}
