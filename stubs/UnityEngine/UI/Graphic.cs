// Stands in for UnityEngine.UI.Graphic: a UI element that would draw (colour, raycast target) in a RectTransform.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
		public Material material;

		public RectTransform rectTransform { get { return transform as RectTransform; } }
		/// The nearest Canvas above (or on) the element.
		public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }

		public void SetAllDirty() { }
		public void SetVerticesDirty() { }
		public void CrossFadeAlpha(float _alpha, float _duration, bool _ignoreTimeScale) { color = new Color(color.r, color.g, color.b, _alpha); }
		public void CrossFadeColor(Color _color, float _duration, bool _ignoreTimeScale, bool _useAlpha) { color = _color; }
	}

	public abstract class MaskableGraphic : Graphic { }
}
