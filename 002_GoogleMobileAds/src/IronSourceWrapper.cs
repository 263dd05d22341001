/// <summary>
/// The rewarded videos of the ad SDK. It starts the SDK on its first use.
/// </summary>
public static class IronSourceWrapper
{
	public static bool adsActive { get; private set; }

	/// <summary>
	/// Raised when a video ends: true when it was watched to the end and earns its reward.
	/// </summary>
	public static System.Action<bool> onVideoRewardCallback = a => {};
	public static System.Action onStartVideo = () => {};
	public static System.Action onStopVideo = () => {};

	static IronSourceWrapper()
	{
		IronSource.Agent.init();
		adsActive = true;
	}

	public static bool IsVideoAvailable()
	{
		return IronSource.Agent.isRewardedVideoAvailable();
	}

	public static void ShowVideo()
	{
		IronSource.Agent.showRewardedVideo(OnVideoOpened, OnVideoClosed);
	}

	private static void OnVideoOpened()
	{
		onStartVideo();
	}

	private static void OnVideoClosed(bool _rewarded)
	{
		onStopVideo();
		onVideoRewardCallback(_rewarded);
	}
}
