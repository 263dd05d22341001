// Stands in for UnityEngine.UI.Shadow and Outline: effect colour and distance of a UI element's shadow.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Shadow : UIBehaviour
	{
		public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
	}

	public class Outline : Shadow { }
}
