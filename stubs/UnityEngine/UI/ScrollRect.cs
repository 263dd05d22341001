// Stands in for UnityEngine.UI.ScrollRect: a content rectangle scrolled inside the viewport (no inertia).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		public RectTransform content;
		public RectTransform viewport;
		public bool horizontal = true;
		public bool vertical = true;
		public Vector2 velocity;

		RectTransform View { get { return viewport != null ? viewport : transform as RectTransform; } }

		/// 0..1 on each axis: how far the content is scrolled (0 = left/bottom).
		public Vector2 normalizedPosition
		{
			get { return new Vector2(Get(0), Get(1)); }
			set { Set(0, value.x); Set(1, value.y); }
		}
		public float horizontalNormalizedPosition { get { return Get(0); } set { Set(0, value); } }
		public float verticalNormalizedPosition { get { return Get(1); } set { Set(1, value); } }

		/// How much of the content the view hides on the axis (content assumed a direct child of the view).
		float Hidden(int _axis) { return content == null ? 0f : content.rect.size[_axis] - View.rect.size[_axis]; }
		float Get(int _axis)
		{
			float h = Hidden(_axis);
			if (h <= 0f)
				return 0f;
			float contentMin = content.localPosition[_axis] + content.rect.min[_axis];
			return (View.rect.min[_axis] - contentMin) / h;
		}
		void Set(int _axis, float _value)
		{
			if (content == null)
				return;
			Vector3 p = content.localPosition;
			p[_axis] = View.rect.min[_axis] - _value * Mathf.Max(0f, Hidden(_axis)) - content.rect.min[_axis];
			content.localPosition = p;
		}
		public void StopMovement() { velocity = Vector2.zero; }
	}
}
