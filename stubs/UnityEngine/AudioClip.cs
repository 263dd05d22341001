// Stands in for UnityEngine.AudioClip: a silent clip that only knows its length.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; private set; }

		/// Host call: a silent clip of that name and length in seconds.
		public AudioClip(string _name, float _length)
		{
			name = _name;
			length = _length;
		}
	}
}
