// Stands in for UnityEngine.RectTransform: a UI rectangle placed by anchors, pivot and size.
using System;

namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }

		[SerializeField] Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		[SerializeField] Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		[SerializeField] Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
		[SerializeField] Vector2 m_SizeDelta = new Vector2(100f, 100f);

		public Vector2 anchorMin { get { return m_AnchorMin; } set { Keep(() => m_AnchorMin = value); } }
		public Vector2 anchorMax { get { return m_AnchorMax; } set { Keep(() => m_AnchorMax = value); } }
		public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

		/// Changes the anchors but keeps the anchored position.
		void Keep(Action _change)
		{
			Vector2 a = anchoredPosition;
			_change();
			anchoredPosition = a;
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

		public Vector2 anchoredPosition
		{
			get { return (Vector2)localPosition - AnchorReference; }
			set { Vector2 r = AnchorReference; localPosition = new Vector3(r.x + value.x, r.y + value.y, localPosition.z); }
		}
		public Vector3 anchoredPosition3D
		{
			get { Vector2 a = anchoredPosition; return new Vector3(a.x, a.y, localPosition.z); }
			set { anchoredPosition = value; localPosition = new Vector3(localPosition.x, localPosition.y, value.z); }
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

		public void SetSizeWithCurrentAnchors(Axis _axis, float _size)
		{
			Vector2 s = m_SizeDelta;
			s[(int)_axis] = _size - ParentRect.size[(int)_axis] * (m_AnchorMax[(int)_axis] - m_AnchorMin[(int)_axis]);
			m_SizeDelta = s;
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
