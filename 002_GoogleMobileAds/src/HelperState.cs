/// <summary>
/// Helper states, with undef as the default 0.
/// </summary>
public enum HelperState
{
	undef = 0,
	active,
	available,
	lowMoney,
	disabled,
}
