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
	}

	public abstract class MaskableGraphic : Graphic { }
}
