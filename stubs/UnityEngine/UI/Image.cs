// Stands in for UnityEngine.UI.Image: shows a sprite (nothing is drawn), with fill amount and type.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

		public Sprite sprite;
		public Sprite overrideSprite;
		public Type type;
		public FillMethod fillMethod = FillMethod.Radial360;
		public bool preserveAspect;
		[SerializeField] float m_FillAmount = 1f;

		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
		public void SetNativeSize()
		{
			if (sprite != null)
				rectTransform.sizeDelta = sprite.rect.size;
		}
	}
}
