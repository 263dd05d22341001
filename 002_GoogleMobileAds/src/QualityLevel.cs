/// <summary>
/// Quality levels low to high, with undef 0 below low.
/// </summary>
public enum QualityLevel
{
	undef = 0,
	low,
	medium,
	high,
}
