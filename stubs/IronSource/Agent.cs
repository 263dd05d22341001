// Stands in for the ad SDK's agent (IronSource.Agent): a rewarded video is always available and
// is reported watched to the end as soon as it is shown.
using System;

namespace IronSource
{
	public static class Agent
	{
		public static event Action onRewardedVideoOpened;
		/// <summary>
		/// Raised when a video ends: true when it was watched to the end.
		/// </summary>
		public static event Action<bool> onRewardedVideoClosed;

		public static bool initialized { get; private set; }
		public static bool paused { get; private set; }
		public static int videosShown { get; private set; }

		public static void init()
		{
			initialized = true;
		}

		public static bool isRewardedVideoAvailable()
		{
			return true;
		}

		public static void showRewardedVideo()
		{
			videosShown++;
			if(onRewardedVideoOpened != null) onRewardedVideoOpened();
			if(onRewardedVideoClosed != null) onRewardedVideoClosed(true);
		}

		public static void onApplicationPause(bool _paused)
		{
			paused = _paused;
		}
	}
}
