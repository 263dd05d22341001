// Stands in for UnityEngine.Quaternion: rotations (the engine's left-handed axes, Euler order Z, X, Y).
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float _x, float _y, float _z, float _w) { x = _x; y = _y; z = _z; w = _w; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public static Quaternion AngleAxis(float _angle, Vector3 _axis)
		{
			Vector3 a = _axis.normalized;
			float h = _angle * Mathf.Deg2Rad * 0.5f, s = Mathf.Sin(h);
			return new Quaternion(a.x * s, a.y * s, a.z * s, Mathf.Cos(h));
		}
		public static Quaternion Euler(float _x, float _y, float _z)
		{
			return AngleAxis(_y, Vector3.up) * AngleAxis(_x, Vector3.right) * AngleAxis(_z, Vector3.forward);
		}
		public static Quaternion Euler(Vector3 _e) { return Euler(_e.x, _e.y, _e.z); }

		public Vector3 eulerAngles
		{
			get
			{
				float m12 = 2f * (y * z - w * x);
				float ex, ey, ez;
				if (Mathf.Abs(m12) > 0.99999f)
				{
					ex = -Mathf.Sign(m12) * 90f;
					ey = Mathf.Atan2(-2f * (x * z - w * y), 1f - 2f * (y * y + z * z)) * Mathf.Rad2Deg;
					ez = 0f;
				}
				else
				{
					ex = Mathf.Asin(-m12) * Mathf.Rad2Deg;
					ey = Mathf.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y)) * Mathf.Rad2Deg;
					ez = Mathf.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z)) * Mathf.Rad2Deg;
				}
				return new Vector3(Mathf.Repeat(ex, 360f), Mathf.Repeat(ey, 360f), Mathf.Repeat(ez, 360f));
			}
			set { this = Euler(value); }
		}

		public static Quaternion LookRotation(Vector3 _forward) { return LookRotation(_forward, Vector3.up); }
		public static Quaternion LookRotation(Vector3 _forward, Vector3 _up)
		{
			Vector3 f = _forward.normalized;
			// A zero forward vector silently gives identity here, whereas Unity also logs a
			// message that the look rotation viewing vector is zero.
			if (f.sqrMagnitude < 1E-10f)
				return identity;
			Vector3 r = Vector3.Cross(_up, f).normalized;
			if (r.sqrMagnitude < 1E-10f)
				r = Vector3.Cross(Mathf.Abs(f.y) < 0.9f ? Vector3.up : Vector3.right, f).normalized;
			Vector3 u = Vector3.Cross(f, r);
			return FromBasis(r, u, f);
		}
		/// The rotation whose matrix has the columns _r, _u and _f.
		static Quaternion FromBasis(Vector3 _r, Vector3 _u, Vector3 _f)
		{
			float trace = _r.x + _u.y + _f.z;
			Quaternion q;
			if (trace > 0f)
			{
				float s = Mathf.Sqrt(trace + 1f) * 2f;
				q = new Quaternion((_u.z - _f.y) / s, (_f.x - _r.z) / s, (_r.y - _u.x) / s, 0.25f * s);
			}
			else if (_r.x > _u.y && _r.x > _f.z)
			{
				float s = Mathf.Sqrt(1f + _r.x - _u.y - _f.z) * 2f;
				q = new Quaternion(0.25f * s, (_u.x + _r.y) / s, (_f.x + _r.z) / s, (_u.z - _f.y) / s);
			}
			else if (_u.y > _f.z)
			{
				float s = Mathf.Sqrt(1f + _u.y - _r.x - _f.z) * 2f;
				q = new Quaternion((_u.x + _r.y) / s, 0.25f * s, (_f.y + _u.z) / s, (_f.x - _r.z) / s);
			}
			else
			{
				float s = Mathf.Sqrt(1f + _f.z - _r.x - _u.y) * 2f;
				q = new Quaternion((_f.x + _r.z) / s, (_f.y + _u.z) / s, 0.25f * s, (_r.y - _u.x) / s);
			}
			return Normalize(q);
		}

		public static Quaternion Inverse(Quaternion _q) { return new Quaternion(-_q.x, -_q.y, -_q.z, _q.w); }
		public static float Dot(Quaternion _a, Quaternion _b) { return _a.x * _b.x + _a.y * _b.y + _a.z * _b.z + _a.w * _b.w; }
		public static Quaternion Normalize(Quaternion _q)
		{
			float m = Mathf.Sqrt(Dot(_q, _q));
			return m < Mathf.Epsilon ? identity : new Quaternion(_q.x / m, _q.y / m, _q.z / m, _q.w / m);
		}
		public static Quaternion LerpUnclamped(Quaternion _a, Quaternion _b, float _t)
		{
			float s = Dot(_a, _b) < 0f ? -1f : 1f;
			return Normalize(new Quaternion(_a.x + (s * _b.x - _a.x) * _t, _a.y + (s * _b.y - _a.y) * _t,
				_a.z + (s * _b.z - _a.z) * _t, _a.w + (s * _b.w - _a.w) * _t));
		}
		public static Quaternion Slerp(Quaternion _a, Quaternion _b, float _t) { return SlerpUnclamped(_a, _b, Mathf.Clamp01(_t)); }
		public static Quaternion SlerpUnclamped(Quaternion _a, Quaternion _b, float _t)
		{
			float d = Dot(_a, _b);
			if (d < 0f)
			{
				d = -d;
				_b = new Quaternion(-_b.x, -_b.y, -_b.z, -_b.w);
			}
			if (d > 0.9995f)
				return LerpUnclamped(_a, _b, _t);
			float th = Mathf.Acos(d), sn = Mathf.Sin(th);
			float wa = Mathf.Sin((1f - _t) * th) / sn, wb = Mathf.Sin(_t * th) / sn;
			return new Quaternion(_a.x * wa + _b.x * wb, _a.y * wa + _b.y * wb, _a.z * wa + _b.z * wb, _a.w * wa + _b.w * wb);
		}

		public static Quaternion operator *(Quaternion _a, Quaternion _b)
		{
			return new Quaternion(
				_a.w * _b.x + _a.x * _b.w + _a.y * _b.z - _a.z * _b.y,
				_a.w * _b.y + _a.y * _b.w + _a.z * _b.x - _a.x * _b.z,
				_a.w * _b.z + _a.z * _b.w + _a.x * _b.y - _a.y * _b.x,
				_a.w * _b.w - _a.x * _b.x - _a.y * _b.y - _a.z * _b.z);
		}
		public static Vector3 operator *(Quaternion _q, Vector3 _v)
		{
			Vector3 u = new Vector3(_q.x, _q.y, _q.z);
			Vector3 t = Vector3.Cross(u, _v) * 2f;
			return _v + t * _q.w + Vector3.Cross(u, t);
		}
		public static bool operator ==(Quaternion _a, Quaternion _b) { return Dot(_a, _b) > 0.999999f; }
		public static bool operator !=(Quaternion _a, Quaternion _b) { return !(_a == _b); }

		/// <summary>
		/// Equals uses the same near-equal dot-product test as ==, whereas Unity's Equals compares
		/// the four components exactly.
		/// </summary>
		public override bool Equals(object _o) { return _o is Quaternion && this == (Quaternion)_o; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}
}
