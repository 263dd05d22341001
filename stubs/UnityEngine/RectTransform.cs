// Stands in for UnityEngine.RectTransform: a UI rectangle placed by anchors, pivot and size.
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		[SerializeField] Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		[SerializeField] Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		[SerializeField] Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
		[SerializeField] Vector2 m_SizeDelta = new Vector2(100f, 100f);
		[SerializeField] Vector2 m_AnchoredPosition = Vector2.zero;
		[SerializeField] float m_LocalZ;

		public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
		public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
		public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
		public Vector2 anchoredPosition { get { return m_AnchoredPosition; } set { m_AnchoredPosition = value; } }

		/// The local position follows the anchors in the parent's rectangle (when the parent's size changes too).
		internal override Vector3 LocalPosition
		{
			get { Vector2 r = AnchorReference; return new Vector3(r.x + m_AnchoredPosition.x, r.y + m_AnchoredPosition.y, m_LocalZ); }
			set
			{
				m_AnchoredPosition = (Vector2)value - AnchorReference;
				m_LocalZ = value.z;
			}
		}

		Rect ParentRect { get { RectTransform p = parentT as RectTransform; return p != null ? p.rect : new Rect(0f, 0f, 0f, 0f); } }
		Vector2 AnchorReference
		{
			get
			{
				Rect p = ParentRect;
				Vector2 a = m_AnchorMin + Vector2.Scale(m_AnchorMax - m_AnchorMin, m_Pivot);
				return p.min + Vector2.Scale(p.size, a);
			}
		}

		/// The rectangle in local coordinates (around the pivot).
		public Rect rect
		{
			get
			{
				Vector2 size = Vector2.Scale(ParentRect.size, m_AnchorMax - m_AnchorMin) + m_SizeDelta;
				return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
			}
		}


		/// Corners in world space: bottom left, top left, top right, bottom right.
		public void GetWorldCorners(Vector3[] _corners)
		{
			Rect r = rect;
			_corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
			_corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0f));
			_corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
			_corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0f));
		}
	}
}
