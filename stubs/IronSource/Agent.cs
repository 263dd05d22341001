// Stands in for the ad SDK's agent (IronSource.Agent): a rewarded video is always available and
// is reported watched to the end as soon as it is shown.
using System;

namespace IronSource
{
	public static class Agent
	{
		public static bool initialized { get; private set; }
		public static bool paused { get; private set; }
		public static int videosShown { get; private set; }

		/// A fresh start of the engine is a fresh start of the SDK.
		static Agent() { UnityEngine.EngineHost.onReset += () => { initialized = false; paused = false; videosShown = 0; }; }

		public static void init()
		{
			initialized = true;
		}

		public static bool isRewardedVideoAvailable()
		{
			return true;
		}

		/// <summary>
		/// Plays a video: _onOpened when it starts, _onClosed when it ends, with true when it was
		/// watched to the end.
		/// </summary>
		public static void showRewardedVideo(Action _onOpened, Action<bool> _onClosed)
		{
			videosShown++;
			_onOpened();
			_onClosed(true);
		}

		public static void onApplicationPause(bool _paused)
		{
			paused = _paused;
		}
	}
}
