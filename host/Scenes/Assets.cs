using System;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Blank placeholders for the art: silent clips, blank sprites and textures, empty materials.
	/// </summary>
	public static class Assets
	{
		public static AudioClip Clip(string _name, float _seconds)
		{
			return new AudioClip(_name, _seconds);
		}

		public static Sprite Sprite(string _name)
		{
			return new Sprite(_name, 64, 64);
		}

		public static AnimationClip Animation(string _name, float _seconds)
		{
			return new AnimationClip(_name, _seconds);
		}

		/// <summary>
		/// The placeholder for an asset slot of that type, or null where the scene leaves it empty.
		/// </summary>
		public static UnityEngine.Object Blank(Type _type, string _name)
		{
			if(_type == typeof(AudioClip)){
				return Clip(_name, 1f);
			}
			if(_type == typeof(Sprite)){
				return Sprite(_name);
			}
			if(_type == typeof(AnimationClip)){
				return Animation(_name, 1f);
			}
			if(_type == typeof(Texture2D) || _type == typeof(Texture)){
				Texture2D texture = new Texture2D(64, 64);
				texture.name = _name;
				return texture;
			}
			return null;
		}
	}
}
