/// <summary>
/// Special object kinds, with undef as the default 0.
/// </summary>
public enum SpecialObjectType
{
	undef = 0,
	curtain,
	wall,
	flap,
	xRayObjWidth,
	xRayObjHeight,
	xRayObjDepth,
	xRayProjector,
	cardioTreadmill,
	floor,
	rug,
}
