// Stand-in for the AdMob ad service: a rewarded video that is "shown" at once. No ad is fetched or shown.
using System;

public static class AdMob
{
	public static event Action OnRewardedVideoShown;

	/// <summary>Shows a rewarded video; this stand-in finishes it at once and raises OnRewardedVideoShown.</summary>
	public static void ShowRewardedVideo()
	{
		OnRewardedVideoShown?.Invoke();
	}
}
