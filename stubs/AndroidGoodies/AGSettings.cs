// Stands in for the Android settings of the AndroidGoodies plugin
// (DeadMosquito.AndroidGoodies.AGSettings): it records which app's settings were to be opened.
namespace DeadMosquito.AndroidGoodies
{
	public static class AGSettings
	{
		public static string openedApplicationDetails { get; private set; }

		public static void OpenApplicationDetailsSettings(string _package)
		{
			openedApplicationDetails = _package;
		}
	}
}
