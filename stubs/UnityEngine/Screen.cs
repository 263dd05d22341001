// Stands in for UnityEngine.Screen: the display size, set by the host.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static float dpi { get { return 320f; } }
		public static int sleepTimeout;

		/// Host call: the screen size in pixels.
		public static void SetResolution(int _width, int _height, bool _fullscreen)
		{
			width = _width;
			height = _height;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
