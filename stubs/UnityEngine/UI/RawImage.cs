// Stands in for UnityEngine.UI.RawImage: shows a texture (nothing is drawn).
namespace UnityEngine.UI
{
	public class RawImage : MaskableGraphic
	{
		public Texture texture;
	}
}
