// Stands in for UnityEngine.Handheld: the device's activity indicator (recorded).
namespace UnityEngine
{
	public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }

	public static class Handheld
	{
		/// Whether the activity indicator is showing.
		public static bool activityIndicator;

		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle _style) { }
		public static void StartActivityIndicator() { activityIndicator = true; }
		public static void StopActivityIndicator() { activityIndicator = false; }
	}
}
