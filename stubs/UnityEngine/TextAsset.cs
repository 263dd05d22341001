// Stands in for UnityEngine.TextAsset: a text resource, as the host registers it with Resources.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset() : this(string.Empty) { }
		public TextAsset(string _text) { text = _text; }

		public string text { get; private set; }
	}
}
