// Stands in for UnityEngine.Mathf: float maths helpers.
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;
		public const float Epsilon = float.Epsilon;
		public const float Infinity = float.PositiveInfinity;

		public static float Abs(float _v) { return Math.Abs(_v); }
		public static int Abs(int _v) { return Math.Abs(_v); }
		public static float Min(float _a, float _b) { return _a < _b ? _a : _b; }
		public static int Min(int _a, int _b) { return _a < _b ? _a : _b; }
		public static float Max(float _a, float _b) { return _a > _b ? _a : _b; }
		public static int Max(int _a, int _b) { return _a > _b ? _a : _b; }
		/// <summary>
		/// An empty array throws IndexOutOfRangeException at _v[0], while Unity's Mathf.Max returns
		/// 0 when given no values.
		/// </summary>
		public static int Max(params int[] _v) { int m = _v[0]; foreach (int i in _v) m = Max(m, i); return m; }
		public static float Clamp(float _v, float _min, float _max) { return _v < _min ? _min : (_v > _max ? _max : _v); }
		public static int Clamp(int _v, int _min, int _max) { return _v < _min ? _min : (_v > _max ? _max : _v); }
		public static float Clamp01(float _v) { return Clamp(_v, 0f, 1f); }
		public static float Lerp(float _a, float _b, float _t) { return _a + (_b - _a) * Clamp01(_t); }
		public static float SmoothStep(float _from, float _to, float _t)
		{
			_t = Clamp01(_t);
			_t = -2f * _t * _t * _t + 3f * _t * _t;
			return _to * _t + _from * (1f - _t);
		}
		public static float Sign(float _v) { return _v >= 0f ? 1f : -1f; }
		public static float Sqrt(float _v) { return (float)Math.Sqrt(_v); }
		public static float Pow(float _v, float _p) { return (float)Math.Pow(_v, _p); }
		public static float Sin(float _v) { return (float)Math.Sin(_v); }
		public static float Cos(float _v) { return (float)Math.Cos(_v); }
		public static float Tan(float _v) { return (float)Math.Tan(_v); }
		public static float Atan2(float _y, float _x) { return (float)Math.Atan2(_y, _x); }
		public static float Asin(float _v) { return (float)Math.Asin(_v); }
		public static float Acos(float _v) { return (float)Math.Acos(_v); }
		public static float Ceil(float _v) { return (float)Math.Ceiling(_v); }
		public static int FloorToInt(float _v) { return (int)Math.Floor(_v); }
		public static int CeilToInt(float _v) { return (int)Math.Ceiling(_v); }
		public static int RoundToInt(float _v) { return (int)Math.Round(_v, MidpointRounding.ToEven); }
		public static float Repeat(float _t, float _length) { return Clamp(_t - (float)Math.Floor(_t / _length) * _length, 0f, _length); }
	}
}
