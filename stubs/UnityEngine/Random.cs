// Stands in for UnityEngine.Random: random numbers (seedable by the host through InitState).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rnd = new System.Random();

		public static void InitState(int _seed) { rnd = new System.Random(_seed); }

		/// Integer range: the maximum is excluded.
		public static int Range(int _min, int _max) { return _max <= _min ? _min : rnd.Next(_min, _max); }
		/// Float range: the maximum is included.
		public static float Range(float _min, float _max) { return _min + (float)rnd.NextDouble() * (_max - _min); }
		public static Vector2 insideUnitCircle
		{
			get
			{
				float a = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt((float)rnd.NextDouble());
				return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r);
			}
		}
	}
}
