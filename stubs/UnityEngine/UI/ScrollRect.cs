// Stands in for UnityEngine.UI.ScrollRect: a content rectangle that a drag moves inside the view (no inertia, no elasticity).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public RectTransform content;
		public RectTransform viewport;
		public bool horizontal = true;
		public bool vertical = true;

		RectTransform View { get { return viewport != null ? viewport : transform as RectTransform; } }

		/// 0..1 on each axis: how far the content is scrolled (0 = left/bottom).
		public Vector2 normalizedPosition
		{
			get { return new Vector2(Get(0), Get(1)); }
			set { Set(0, value.x); Set(1, value.y); }
		}

		/// How much of the content the view hides on the axis (content taken as a direct child of the view).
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

		public virtual void OnBeginDrag(PointerEventData _eventData) { }
		public virtual void OnEndDrag(PointerEventData _eventData) { }
		/// Moves the content with the pointer, kept inside the view.
		public virtual void OnDrag(PointerEventData _eventData)
		{
			if (!isActiveAndEnabled || content == null)
				return;
			Canvas c = GetComponentInParent<Canvas>();
			Vector2 d = _eventData.delta / (c != null && c.scaleFactor > 0f ? c.scaleFactor : 1f);
			Vector3 p = content.localPosition;
			for (int axis = 0; axis < 2; axis++)
				if (axis == 0 ? horizontal : vertical)
				{
					float h = Mathf.Max(0f, Hidden(axis)), min = View.rect.min[axis] - content.rect.min[axis];
					p[axis] = Mathf.Clamp(p[axis] + d[axis], min - h, min);
				}
			content.localPosition = p;
		}
	}
}
