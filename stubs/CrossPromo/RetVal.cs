// Stands in for the cross-promotion SDK's result of a banner load (CrossPromo.RetVal).
namespace CrossPromo
{
	public enum RetVal
	{
		success,
		noBanner,
	}
}
