// Stands in for UnityEngine.TextAsset: a text file among the assets.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset() : this("") { }
		public TextAsset(string _text) { text = _text; }

		public string text { get; private set; }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
	}
}
