// Stands in for UnityEngine.UI.RawImage: shows a texture (nothing is drawn).
namespace UnityEngine.UI
{
	public class RawImage : MaskableGraphic
	{
		public Texture texture;
		public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
	}
}
