// Stands in for UnityEngine.AnimationClip: a clip that only knows its length and whether it loops.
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
	}
}
