// Stands in for UnityEngine.UI.Text: holds the text it would show.
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		[SerializeField] string m_Text = "";
		public Font font;

		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}
}

namespace UnityEngine
{
	/// Stands in for UnityEngine.Font: a named placeholder.
	public sealed class Font : Object
	{
		public Font() { }
		public Font(string _name) { name = _name; }
	}
}
