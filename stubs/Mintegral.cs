// Stand-in for the Mintegral ads SDK, which can't be had here. With no network, a request for a loaded ad unit makes
// it ready, and showing a ready unit plays it at once to the end (shown, then dismissed or closed as converted) and
// uses it up; a show with nothing ready reports a failed show.
using System;
using System.Collections.Generic;

public class MTGInterstitialVideoInfo
{
	public string adUnitId;
}

public static class MintegralManager
{
	public class MTGRewardData
	{
		public bool converted;
	}

	// Plain delegates rather than events, so that a test can raise the SDK's side of another outcome.
	public static Action<string> onInterstitialVideoLoadSuccessEvent, onInterstitialVideoLoadedEvent, onInterstitialVideoFailedEvent,
		onInterstitialVideoShownEvent, onInterstitialVideoShownFailedEvent, onInterstitialVideoClickedEvent, onInterstitialVideoDismissedEvent,
		onRewardedVideoLoadSuccessEvent, onRewardedVideoLoadedEvent, onRewardedVideoFailedEvent, onRewardedVideoShownFailedEvent,
		onRewardedVideoClickedEvent;
	public static Action onRewardedVideoShownEvent;
	public static Action<MTGRewardData> onRewardedVideoClosedEvent;
}

public static class Mintegral
{
	static readonly HashSet<string> loadedUnits = new HashSet<string>();
	public static readonly HashSet<string> readyUnits = new HashSet<string>();

	public static void initMTGSDK(string appId, string appKey)
	{
	}

	public static void loadRewardedVideoPluginsForAdUnits(string[] adUnitIds)
	{
		loadedUnits.UnionWith(adUnitIds);
	}

	public static void loadInterstitialVideoPluginsForAdUnits(MTGInterstitialVideoInfo[] infos)
	{
		foreach (MTGInterstitialVideoInfo info in infos)
			loadedUnits.Add(info.adUnitId);
	}

	public static void requestRewardedVideo(string adUnitId)
	{
		Request(adUnitId, MintegralManager.onRewardedVideoLoadedEvent, MintegralManager.onRewardedVideoFailedEvent);
	}

	public static void requestInterstitialVideoAd(string adUnitId)
	{
		Request(adUnitId, MintegralManager.onInterstitialVideoLoadedEvent, MintegralManager.onInterstitialVideoFailedEvent);
	}

	static void Request(string adUnitId, Action<string> loaded, Action<string> failed)
	{
		if (!loadedUnits.Contains(adUnitId))
		{
			failed?.Invoke("ad unit not loaded: " + adUnitId);
			return;
		}
		readyUnits.Add(adUnitId);
		loaded?.Invoke(adUnitId);
	}

	public static bool isVideoReadyToPlay(string adUnitId)
	{
		return readyUnits.Contains(adUnitId);
	}

	public static void showInterstitialVideoAd(string adUnitId)
	{
		if (!readyUnits.Remove(adUnitId))
		{
			MintegralManager.onInterstitialVideoShownFailedEvent?.Invoke(adUnitId);
			return;
		}
		MintegralManager.onInterstitialVideoShownEvent?.Invoke(adUnitId);
		MintegralManager.onInterstitialVideoDismissedEvent?.Invoke(adUnitId);
	}

	public static void showRewardedVideo(string adUnitId, string rewardId, string userId)
	{
		if (!readyUnits.Remove(adUnitId))
		{
			MintegralManager.onRewardedVideoShownFailedEvent?.Invoke(adUnitId);
			return;
		}
		MintegralManager.onRewardedVideoShownEvent?.Invoke();
		MintegralManager.onRewardedVideoClosedEvent?.Invoke(new MintegralManager.MTGRewardData { converted = true });
	}
}
