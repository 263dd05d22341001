// Stands in for UnityEngine.Canvas: the root of a UI, drawn over the screen (overlay) or seen by a camera.
namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode;
		public Camera worldCamera;
		public float scaleFactor = 1f;
		public int sortingOrder;
		public bool overrideSorting;

		public bool isRootCanvas { get { return transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null; } }
		public Canvas rootCanvas
		{
			get
			{
				Canvas c = this;
				for (Transform t = transform.parent; t != null; t = t.parent)
					if (t.GetComponent<Canvas>() != null)
						c = t.GetComponent<Canvas>();
				return c;
			}
		}

		public static void ForceUpdateCanvases() { }
	}
}
