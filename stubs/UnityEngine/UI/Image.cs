// Stands in for UnityEngine.UI.Image: shows a sprite (nothing is drawn), with fill amount and type.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }

		public Sprite sprite;
		public Type type;
		[SerializeField] float m_FillAmount = 1f;

		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
	}
}
