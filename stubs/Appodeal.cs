// Stand-in for the Appodeal ads plug-in (not its code, and no ad service): the types asked for
// are loaded at once; a shown ad ends 3 s of real time later.
using AppodealAds.Unity.Common;
using UnityEngine;

namespace AppodealAds.Unity.Common
{
	public interface IInterstitialAdListener
	{
		void onInterstitialLoaded();
		void onInterstitialFailedToLoad();
		void onInterstitialShown();
		void onInterstitialClosed();
		void onInterstitialClicked();
	}

	public interface ISkippableVideoAdListener
	{
		void onSkippableVideoLoaded();
		void onSkippableVideoFailedToLoad();
		void onSkippableVideoShown();
		void onSkippableVideoFinished();
		void onSkippableVideoClosed();
	}
}

namespace AppodealAds.Unity.Api
{
	public static class Appodeal
	{
		public const int INTERSTITIAL = 1;
		public const int SKIPPABLE_VIDEO = 2;
		static int loaded, showing;
		static float ends;
		static IInterstitialAdListener interstitialListener;
		static ISkippableVideoAdListener videoListener;

		internal static void Reset()
		{
			loaded = showing = 0;
			interstitialListener = null;
			videoListener = null;
		}

		public static void initialize(string appKey, int adTypes)
		{
			loaded |= adTypes;
			if ((adTypes & INTERSTITIAL) != 0) interstitialListener?.onInterstitialLoaded();
			if ((adTypes & SKIPPABLE_VIDEO) != 0) videoListener?.onSkippableVideoLoaded();
		}

		public static void setInterstitialCallbacks(IInterstitialAdListener listener)
		{
			interstitialListener = listener;
			if (isLoaded(INTERSTITIAL)) listener.onInterstitialLoaded();
		}

		public static void setSkippableVideoCallbacks(ISkippableVideoAdListener listener)
		{
			videoListener = listener;
			if (isLoaded(SKIPPABLE_VIDEO)) listener.onSkippableVideoLoaded();
		}

		public static bool isLoaded(int adTypes) => (loaded & adTypes) == adTypes;

		public static bool show(int adTypes)
		{
			if (!isLoaded(adTypes)) return false;
			showing = adTypes;
			ends = Time.realtimeSinceStartup + 3;
			Debug.Log("Ad shown");
			if (adTypes == SKIPPABLE_VIDEO) videoListener?.onSkippableVideoShown();
			else interstitialListener?.onInterstitialShown();
			return true;
		}

		/// <summary>Called by the engine each frame: ends the ad that is due.</summary>
		internal static void Tick()
		{
			if (showing == 0 || Time.realtimeSinceStartup < ends) return;
			int type = showing;
			showing = 0;
			Debug.Log("Ad ended");
			if (type == SKIPPABLE_VIDEO)
			{
				videoListener?.onSkippableVideoFinished();
				videoListener?.onSkippableVideoClosed();
			}
			else interstitialListener?.onInterstitialClosed();
		}

		public static void confirm(int adTypes) { }
		public static void disableNetwork(string network) { }
		public static void disableNetwork(string network, int adTypes) { }
		public static void disableLocationPermissionCheck() { }
	}
}
