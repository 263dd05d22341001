// Stands in for UnityEngine.Vector2: a 2D vector.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float _x, float _y) { x = _x; y = _y; }

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
		public static Vector2 one { get { return new Vector2(1f, 1f); } }
		public static Vector2 up { get { return new Vector2(0f, 1f); } }
		public static Vector2 right { get { return new Vector2(1f, 0f); } }

		/// <summary>
		/// Any index other than 0 reads or writes y in this stub; Unity's Vector2 throws an
		/// IndexOutOfRangeException for indices outside 0 and 1.
		/// </summary>
		public float this[int _i]
		{
			get { return _i == 0 ? x : y; }
			set { if (_i == 0) x = value; else y = value; }
		}
		public float sqrMagnitude { get { return x * x + y * y; } }
		public float magnitude { get { return Mathf.Sqrt(sqrMagnitude); } }
		public Vector2 normalized { get { float m = magnitude; return m > 1E-05f ? this / m : zero; } }
		public void Normalize() { this = normalized; }

		public static Vector2 Lerp(Vector2 _a, Vector2 _b, float _t) { _t = Mathf.Clamp01(_t); return _a + (_b - _a) * _t; }
		public static Vector2 Scale(Vector2 _a, Vector2 _b) { return new Vector2(_a.x * _b.x, _a.y * _b.y); }
		public static Vector2 Min(Vector2 _a, Vector2 _b) { return new Vector2(Mathf.Min(_a.x, _b.x), Mathf.Min(_a.y, _b.y)); }
		public static Vector2 Max(Vector2 _a, Vector2 _b) { return new Vector2(Mathf.Max(_a.x, _b.x), Mathf.Max(_a.y, _b.y)); }
		/// Unsigned angle in degrees.
		public static float Angle(Vector2 _from, Vector2 _to) { return Vector3.Angle(_from, _to); }

		public static Vector2 operator +(Vector2 _a, Vector2 _b) { return new Vector2(_a.x + _b.x, _a.y + _b.y); }
		public static Vector2 operator -(Vector2 _a, Vector2 _b) { return new Vector2(_a.x - _b.x, _a.y - _b.y); }
		public static Vector2 operator -(Vector2 _a) { return new Vector2(-_a.x, -_a.y); }
		public static Vector2 operator *(Vector2 _a, float _d) { return new Vector2(_a.x * _d, _a.y * _d); }
		public static Vector2 operator *(float _d, Vector2 _a) { return new Vector2(_a.x * _d, _a.y * _d); }
		public static Vector2 operator /(Vector2 _a, float _d) { return new Vector2(_a.x / _d, _a.y / _d); }
		public static bool operator ==(Vector2 _a, Vector2 _b) { return (_a - _b).sqrMagnitude < 1E-10f; }
		public static bool operator !=(Vector2 _a, Vector2 _b) { return !(_a == _b); }
		public static implicit operator Vector3(Vector2 _v) { return new Vector3(_v.x, _v.y, 0f); }
		public static implicit operator Vector2(Vector3 _v) { return new Vector2(_v.x, _v.y); }

		/// <summary>
		/// Equals goes through the approximate == in this stub, so nearly equal vectors count as
		/// equal; Unity's Vector2.Equals compares the components exactly.
		/// </summary>
		public override bool Equals(object _o) { return _o is Vector2 && this == (Vector2)_o; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1})", x, y); }
	}
}
