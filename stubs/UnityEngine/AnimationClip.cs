// Stands in for UnityEngine.AnimationClip: a clip that knows its length, whether it loops and, if the host gives it
// one, the move of the animated object's local position from its start to its end.
namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		public float length = 1f;
		public bool isLooping;

		public AnimationClip() { }
		/// Host call: a clip of that name and length in seconds.
		public AnimationClip(string _name, float _length, bool _loop = false)
		{
			name = _name;
			length = _length;
			isLooping = _loop;
		}

		internal bool moves;
		internal Vector3 moveFrom, moveTo;

		/// Host call: the clip moves the animated object's local position from _from (time 0) to _to (its end).
		public AnimationClip Move(Vector3 _from, Vector3 _to)
		{
			moves = true;
			moveFrom = _from;
			moveTo = _to;
			return this;
		}

		/// Puts the object where the clip has it at the normalized time.
		internal void Apply(Transform _transform, float _normalizedTime)
		{
			if (moves)
				_transform.localPosition = Vector3.Lerp(moveFrom, moveTo, _normalizedTime);
		}
	}
}
