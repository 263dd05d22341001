// Stands in for UnityEngine.Screen: the display size, set by the host.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;

		static Screen() { EngineHost.onReset += () => SetResolution(1280, 720, true); }

		/// Host call: the screen size in pixels.
		public static void SetResolution(int _width, int _height, bool _fullscreen)
		{
			width = _width;
			height = _height;
		}
	}
}
