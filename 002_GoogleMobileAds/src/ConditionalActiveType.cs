/// <summary>
/// A choice between two cases, online or offline.
/// </summary>
public enum ConditionalActiveType
{
	online,
	offline,
}
