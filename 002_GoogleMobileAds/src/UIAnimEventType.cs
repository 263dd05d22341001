/// <summary>
/// UI animation event kinds; visible is zero, so it is the default.
/// </summary>
public enum UIAnimEventType
{
    visible,
    leftHide,
    switched,
    initialization,
    reinitialization,
    hidden,
    selected,
    postAppear
}
