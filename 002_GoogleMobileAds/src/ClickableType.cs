/// <summary>
/// Kinds of clickable object, with undef as the default 0.
/// </summary>
public enum ClickableType
{
    undef = 0,
    room,
    flap,
    lootBox,
    ui,
    deco
}
