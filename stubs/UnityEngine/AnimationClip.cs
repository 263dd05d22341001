// Stands in for UnityEngine.AnimationClip: a clip that only knows its length and whether it loops.
namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public sealed class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
		public bool isLooping { get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong; } }

		public AnimationClip() { }
		/// Host call: a clip of that name and length in seconds.
		public AnimationClip(string _name, float _length, bool _loop = false)
		{
			name = _name;
			length = _length;
			wrapMode = _loop ? WrapMode.Loop : WrapMode.Default;
		}
	}
}
