// Stands in for UnityEngine.Bounds: an axis-aligned box.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;

		public Bounds(Vector3 _center, Vector3 _size) { center = _center; extents = _size * 0.5f; }

		public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		public bool Contains(Vector3 _p)
		{
			Vector3 a = min, b = max;
			return _p.x >= a.x && _p.x <= b.x && _p.y >= a.y && _p.y <= b.y && _p.z >= a.z && _p.z <= b.z;
		}
		public bool Intersects(Bounds _o)
		{
			Vector3 a = min, b = max, c = _o.min, d = _o.max;
			return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z;
		}
		public void Encapsulate(Vector3 _p)
		{
			Vector3 a = Vector3.Min(min, _p), b = Vector3.Max(max, _p);
			center = (a + b) * 0.5f;
			extents = (b - a) * 0.5f;
		}
	}
}
