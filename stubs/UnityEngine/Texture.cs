// Stands in for UnityEngine.Texture, Texture2D and RenderTexture: blank images that only know their size.
using System;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int _width, int _height) { width = _width; height = _height; }
		public Texture2D(int _width, int _height, TextureFormat _format, bool _mipChain) : this(_width, _height) { }

		public void ReadPixels(Rect _source, int _destX, int _destY) { }
		public void Apply() { }

		/// A PNG header (signature and IHDR with the size); the image itself is blank.
		public byte[] EncodeToPNG()
		{
			byte[] b = new byte[33];
			new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82 }.CopyTo(b, 0);
			for (int i = 0; i < 4; i++)
			{
				b[16 + i] = (byte)(width >> (24 - 8 * i));
				b[20 + i] = (byte)(height >> (24 - 8 * i));
			}
			return b;
		}
		/// Takes the size from a PNG's header.
		public bool LoadImage(byte[] _data)
		{
			if (_data == null || _data.Length < 24 || _data[1] != 80 || _data[2] != 78 || _data[3] != 71)
				return false;
			width = (_data[16] << 24) | (_data[17] << 16) | (_data[18] << 8) | _data[19];
			height = (_data[20] << 24) | (_data[21] << 16) | (_data[22] << 8) | _data[23];
			return true;
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		public RenderTexture(int _width, int _height, int _depth) { width = _width; height = _height; }

		public void Release() { }
	}
}
