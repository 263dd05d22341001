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

		/// A root overlay canvas covers the screen: its rectangle is the screen in pixels, divided by the scale factor.
		void Drive()
		{
			RectTransform rt = transform as RectTransform;
			if (rt == null || renderMode != RenderMode.ScreenSpaceOverlay || !isRootCanvas)
				return;
			rt.anchorMin = rt.anchorMax = rt.pivot = new Vector2(0.5f, 0.5f);
			rt.sizeDelta = new Vector2(Screen.width, Screen.height) / scaleFactor;
			rt.localScale = Vector3.one * scaleFactor;
			rt.rotation = Quaternion.identity;
			rt.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
		}
		internal override void Enable()
		{
			base.Enable();
			Drive();
		}
		internal override void Tick()
		{
			if (live)
				Drive();
		}
	}
}
