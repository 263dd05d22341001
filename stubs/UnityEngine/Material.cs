// Stands in for UnityEngine.Material: a colour and named textures, no shading.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		[NonSerialized] Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Color color = Color.white;
		public Vector2 mainTextureOffset = Vector2.zero;
		public Vector2 mainTextureScale = Vector2.one;

		/// <summary>
		/// Unity's materials are made from a shader.
		/// </summary>
		public Material() { }
		public Material(Material _source)
		{
			name = _source.name;
			color = _source.color;
			mainTextureOffset = _source.mainTextureOffset;
			mainTextureScale = _source.mainTextureScale;
			textures = new Dictionary<string, Texture>(_source.textures);
		}

		public void SetTexture(string _name, Texture _texture) { textures[_name] = _texture; }
	}
}
