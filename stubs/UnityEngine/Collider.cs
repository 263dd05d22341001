// Stands in for UnityEngine.Collider and its box and sphere kinds: shapes for Physics ray casts and triggers.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// The world box around the collider.
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		/// Where the ray first meets the collider, in world units; false if it misses within _max.
		internal virtual bool Cast(Ray _ray, float _max, out float _distance, out Vector3 _normal)
		{
			return Box(_ray, _max, bounds.center - transform.position, bounds.size, false, out _distance, out _normal);
		}

		/// Ray against a box of _size around _center, in the transform's space (or world-aligned when !_local).
		internal bool Box(Ray _ray, float _max, Vector3 _center, Vector3 _size, bool _local, out float _distance, out Vector3 _normal)
		{
			_distance = 0f;
			_normal = Vector3.zero;
			Vector3 o = _local ? transform.InverseTransformPoint(_ray.origin) : _ray.origin - transform.position;
			Vector3 e = _local ? transform.InverseTransformPoint(_ray.origin + _ray.direction) : o + _ray.direction;
			Vector3 d = e - o;
			float tMin = 0f, tMax = float.MaxValue;
			int axis = -1;
			float side = 0f;
			for (int i = 0; i < 3; i++)
			{
				float lo = _center[i] - _size[i] * 0.5f, hi = _center[i] + _size[i] * 0.5f;
				if (Mathf.Abs(d[i]) < 1E-9f)
				{
					if (o[i] < lo || o[i] > hi)
						return false;
					continue;
				}
				float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
				float s = -1f;
				if (t1 > t2)
				{
					float t = t1; t1 = t2; t2 = t; s = 1f;
				}
				if (t1 > tMin)
				{
					tMin = t1;
					axis = i;
					side = s;
				}
				tMax = Mathf.Min(tMax, t2);
				if (tMin > tMax)
					return false;
			}
			// A ray that starts inside the box hits here at distance 0 with a zero normal, unlike
			// Unity, whose ray casts do not detect a collider the ray starts inside.
			Vector3 n = Vector3.zero;
			if (axis >= 0)
				n[axis] = side;
			Vector3 hit = o + d * tMin;
			Vector3 world = _local ? transform.TransformPoint(hit) : hit + transform.position;
			_distance = Vector3.Distance(_ray.origin, world);
			_normal = _local ? transform.TransformDirection(n).normalized : n;
			return _distance <= _max;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1))));
				return b;
			}
		}
		internal override bool Cast(Ray _ray, float _max, out float _distance, out Vector3 _normal)
		{
			return Box(_ray, _max, center, size, true, out _distance, out _normal);
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.one * WorldRadius * 2f); } }
		internal override bool Cast(Ray _ray, float _max, out float _distance, out Vector3 _normal)
		{
			Vector3 c = transform.TransformPoint(center), oc = _ray.origin - c;
			float r = WorldRadius, b = Vector3.Dot(oc, _ray.direction), q = oc.sqrMagnitude - r * r, disc = b * b - q;
			_distance = 0f;
			_normal = Vector3.zero;
			if (disc < 0f)
				return false;
			float t = -b - Mathf.Sqrt(disc);
			if (t < 0f)
				t = q <= 0f ? 0f : -1f;
			if (t < 0f || t > _max)
				return false;
			_distance = t;
			_normal = (_ray.GetPoint(t) - c).normalized;
			return true;
		}
	}
}
