// Stands in for the Android settings of the AndroidGoodies plugin
// (DeadMosquito.AndroidGoodies.AGSettings): it records which app's settings were to be opened.
namespace DeadMosquito.AndroidGoodies
{
	public static class AGSettings
	{
		public static string openedApplicationDetails { get; private set; }

		/// A fresh start of the engine is a fresh start of the plugin.
		static AGSettings() { UnityEngine.EngineHost.onReset += () => openedApplicationDetails = null; }

		public static void OpenApplicationDetailsSettings(string _package)
		{
			openedApplicationDetails = _package;
		}
	}
}
