// Stands in for UnityEngine.Vector3: a 3D vector.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float _x, float _y, float _z) { x = _x; y = _y; z = _z; }
		public Vector3(float _x, float _y) { x = _x; y = _y; z = 0f; }

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }

		/// <summary>
		/// Any index other than 0 or 1 reads or writes z in this stub; Unity's Vector3 throws an
		/// IndexOutOfRangeException for indices outside 0 to 2.
		/// </summary>
		public float this[int _i]
		{
			get { return _i == 0 ? x : (_i == 1 ? y : z); }
			set { if (_i == 0) x = value; else if (_i == 1) y = value; else z = value; }
		}
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return Mathf.Sqrt(sqrMagnitude); } }
		public Vector3 normalized { get { return Normalize(this); } }
		public void Normalize() { this = Normalize(this); }

		public static Vector3 Normalize(Vector3 _v) { float m = _v.magnitude; return m > 1E-05f ? _v / m : zero; }
		public static float Dot(Vector3 _a, Vector3 _b) { return _a.x * _b.x + _a.y * _b.y + _a.z * _b.z; }
		public static Vector3 Cross(Vector3 _a, Vector3 _b)
		{
			return new Vector3(_a.y * _b.z - _a.z * _b.y, _a.z * _b.x - _a.x * _b.z, _a.x * _b.y - _a.y * _b.x);
		}
		public static float Distance(Vector3 _a, Vector3 _b) { return (_a - _b).magnitude; }
		public static Vector3 Lerp(Vector3 _a, Vector3 _b, float _t) { _t = Mathf.Clamp01(_t); return _a + (_b - _a) * _t; }
		public static Vector3 Scale(Vector3 _a, Vector3 _b) { return new Vector3(_a.x * _b.x, _a.y * _b.y, _a.z * _b.z); }
		public static Vector3 Min(Vector3 _a, Vector3 _b) { return new Vector3(Mathf.Min(_a.x, _b.x), Mathf.Min(_a.y, _b.y), Mathf.Min(_a.z, _b.z)); }
		public static Vector3 Max(Vector3 _a, Vector3 _b) { return new Vector3(Mathf.Max(_a.x, _b.x), Mathf.Max(_a.y, _b.y), Mathf.Max(_a.z, _b.z)); }
		/// Unsigned angle in degrees.
		public static float Angle(Vector3 _from, Vector3 _to)
		{
			float d = Mathf.Sqrt(_from.sqrMagnitude * _to.sqrMagnitude);
			return d < 1E-15f ? 0f : Mathf.Acos(Mathf.Clamp(Dot(_from, _to) / d, -1f, 1f)) * Mathf.Rad2Deg;
		}

		public static Vector3 operator +(Vector3 _a, Vector3 _b) { return new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z); }
		public static Vector3 operator -(Vector3 _a, Vector3 _b) { return new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z); }
		public static Vector3 operator -(Vector3 _a) { return new Vector3(-_a.x, -_a.y, -_a.z); }
		public static Vector3 operator *(Vector3 _a, float _d) { return new Vector3(_a.x * _d, _a.y * _d, _a.z * _d); }
		public static Vector3 operator *(float _d, Vector3 _a) { return new Vector3(_a.x * _d, _a.y * _d, _a.z * _d); }
		public static Vector3 operator /(Vector3 _a, float _d) { return new Vector3(_a.x / _d, _a.y / _d, _a.z / _d); }
		public static bool operator ==(Vector3 _a, Vector3 _b) { return (_a - _b).sqrMagnitude < 1E-10f; }
		public static bool operator !=(Vector3 _a, Vector3 _b) { return !(_a == _b); }

		/// <summary>
		/// Equals goes through the approximate == in this stub, so nearly equal vectors count as
		/// equal; Unity's Vector3.Equals compares x, y and z exactly.
		/// </summary>
		public override bool Equals(object _o) { return _o is Vector3 && this == (Vector3)_o; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}
}
