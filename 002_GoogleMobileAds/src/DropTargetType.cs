/// <summary>
/// Drop targets, with undef 0 kept apart from none 1 and all 2.
/// </summary>
public enum DropTargetType
{
    undef = 0,
    none,
    all,
    inventory,
    animal, // all animals
    food,
    water,
    clean,
    stamp,
	head,
	rear,
}
