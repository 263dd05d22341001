// Stands in for UnityEngine.Sprite: a blank picture cut from a texture.
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }

		/// Host call: a blank sprite of that name and size.
		public Sprite(string _name, int _width, int _height)
		{
			name = _name;
			texture = new Texture2D(_width, _height);
			rect = new Rect(0f, 0f, _width, _height);
			pixelsPerUnit = 100f;
		}

		public static Sprite Create(Texture2D _texture, Rect _rect, Vector2 _pivot, float _pixelsPerUnit)
		{
			Sprite s = new Sprite(_texture.name, (int)_rect.width, (int)_rect.height);
			s.texture = _texture;
			s.rect = _rect;
			s.pivot = _pivot;
			s.pixelsPerUnit = _pixelsPerUnit;
			return s;
		}
		public static Sprite Create(Texture2D _texture, Rect _rect, Vector2 _pivot) { return Create(_texture, _rect, _pivot, 100f); }
	}
}
