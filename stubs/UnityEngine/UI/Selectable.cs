// Stands in for UnityEngine.UI.Selectable: a UI control that can be made non-interactable.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[Serializable]
	public struct SpriteState
	{
		public Sprite highlightedSprite;
		public Sprite pressedSprite;
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;
		public SpriteState spriteState;

		public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }

		/// Whether a pointer may use it: interactable, and every CanvasGroup above lets it.
		public bool IsInteractable() { return interactable && CanvasGroup.Allows(transform, g => g.interactable); }
	}
}
