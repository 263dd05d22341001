/// <summary>
/// Effect kinds, with undef as the default 0.
/// </summary>
public enum FxType
{
	undef = 0,
	examination_right,
	examination_wrong,
	discharge,
}
