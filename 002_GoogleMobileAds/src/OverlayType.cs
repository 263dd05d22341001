/// <summary>
/// A single overlay type, standard, which is 0.
/// </summary>
public enum OverlayType
{
	standard,
}
