// Stands in for UnityEngine.Ray: an origin and a unit direction.
namespace UnityEngine
{
	public struct Ray
	{
		Vector3 dir;

		public Ray(Vector3 _origin, Vector3 _direction) { origin = _origin; dir = _direction.normalized; }

		public Vector3 origin { get; set; }
		public Vector3 direction { get { return dir; } set { dir = value.normalized; } }
		public Vector3 GetPoint(float _distance) { return origin + dir * _distance; }
	}
}
