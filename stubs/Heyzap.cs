// Stand-in for the Heyzap ads SDK, which can't be had here. With no network, a fetch makes an ad ready, and showing
// a ready ad plays it at once to the end, telling its listener each state in the SDK's order, and uses it up.
namespace Heyzap
{
	public static class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;
		internal static bool started;

		// The SDK fetches its first interstitial as it starts.
		public static void Start(string publisherId, int options)
		{
			started = true;
			HZInterstitialAd.ready = true;
		}
	}

	public class HZAd<T>
	{
		public delegate void AdDisplayListener(string adState, string adTag);

		// Kept as handed, so that a test can play the SDK's side of another outcome.
		public static AdDisplayListener listener;
		public static bool ready;

		public static void SetDisplayListener(AdDisplayListener displayListener)
		{
			listener = displayListener;
		}

		public static bool IsAvailable()
		{
			return ready;
		}

		protected static void Tell(string adState)
		{
			if (listener != null)
				listener(adState, "");
		}

		protected static void Play(params string[] adStates)
		{
			if (!ready)
			{
				Tell("failed");
				return;
			}
			foreach (string adState in adStates)
				Tell(adState);
		}
	}

	public class HZIncentivizedAd : HZAd<HZIncentivizedAd>
	{
		public static void Fetch()
		{
			ready = HeyzapAds.started;
			Tell(ready ? "available" : "fetch_failed");
		}

		public static void Show()
		{
			Play("show", "audio_starting", "audio_finished", "incentivized_result_complete", "hide");
			ready = false;
		}
	}

	public class HZInterstitialAd : HZAd<HZInterstitialAd>
	{
		// The SDK fetches the next interstitial by itself after each one, so one stays ready.
		public static void Show()
		{
			Play("show", "audio_starting", "audio_finished", "hide");
		}
	}
}
