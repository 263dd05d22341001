/// <summary>
/// How a UI state is shown; standard is the zero default.
/// </summary>
public enum UIStateStyle
{
    standard,
    instant,
    additive,
    crossfade
}
