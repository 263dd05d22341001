// Stands in for UnityEngine.TextAsset: a text resource, as the host registers it.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; private set; }

		/// Host call: a text resource with that content.
		public TextAsset(string _text) { text = _text; }
	}
}
