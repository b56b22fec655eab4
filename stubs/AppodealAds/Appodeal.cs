// Stand-in for the Appodeal ad service (AppodealAds.Unity.Api, AppodealAds.Unity.Common), which
// can't be had here. show(type) prints the ad it shows and reports it to that type's listener as
// shown and closed, a rewarded video also as finished; nothing is fetched or shown for real.
using System;

namespace AppodealAds.Unity.Common
{
	public interface IBannerAdListener
	{
		void onBannerLoaded();
		void onBannerFailedToLoad();
		void onBannerShown();
		void onBannerClicked();
	}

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
		void onSkippableVideoClosed();
		void onSkippableVideoFinished();
	}

	public interface INonSkippableVideoAdListener
	{
		void onNonSkippableVideoLoaded();
		void onNonSkippableVideoFailedToLoad();
		void onNonSkippableVideoShown();
		void onNonSkippableVideoClosed();
		void onNonSkippableVideoFinished();
	}

	public interface IRewardedVideoAdListener
	{
		void onRewardedVideoLoaded();
		void onRewardedVideoFailedToLoad();
		void onRewardedVideoShown();
		void onRewardedVideoClosed();
		void onRewardedVideoFinished(int amount, string name);
	}
}

namespace AppodealAds.Unity.Api
{
	using AppodealAds.Unity.Common;

	public class Appodeal
	{
		public const int INTERSTITIAL = 1;
		public const int SKIPPABLE_VIDEO = 2;
		public const int BANNER = 4;
		public const int BANNER_BOTTOM = 8;
		public const int REWARDED_VIDEO = 16;

		static int initialized;
		static IBannerAdListener banner;
		static IInterstitialAdListener interstitial;
		static ISkippableVideoAdListener skippable;
		static IRewardedVideoAdListener rewarded;

		public static void setLogging(bool logging) { }

		public static void setTesting(bool test) { }

		public static void confirm(int adTypes) { }

		public static void setBannerCallbacks(IBannerAdListener listener) { banner = listener; }

		public static void setInterstitialCallbacks(IInterstitialAdListener listener) { interstitial = listener; }

		public static void setSkippableVideoCallbacks(ISkippableVideoAdListener listener) { skippable = listener; }

		public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) { rewarded = listener; }

		/// <summary>
		/// This stub only records the types; the real SDK starts loading ads and reports Loaded or
		/// FailedToLoad, which this stub never calls.
		/// </summary>
		public static void initialize(string appKey, int adTypes) { initialized = adTypes; }

		/// <summary>Shows an ad of a type that initialize asked for; a bottom banner is a banner.</summary>
		public static bool show(int adTypes)
		{
			int type = adTypes == BANNER_BOTTOM ? BANNER : adTypes;
			if ((initialized & type) == 0) return false;
			// This stub calls the listeners at once, inside show, unlike the real SDK, which calls
			// them later as the ad appears and is closed. A mask of several types matches no case
			// here and gives false.
			switch (type)
			{
				case INTERSTITIAL:
					Console.WriteLine("Ad: interstitial");
					interstitial?.onInterstitialShown();
					interstitial?.onInterstitialClosed();
					return true;
				case SKIPPABLE_VIDEO:
					Console.WriteLine("Ad: skippable video");
					skippable?.onSkippableVideoShown();
					skippable?.onSkippableVideoClosed();
					return true;
				case BANNER:
					Console.WriteLine("Ad: banner at the bottom");
					banner?.onBannerShown();
					return true;
				case REWARDED_VIDEO:
					Console.WriteLine("Ad: rewarded video");
					rewarded?.onRewardedVideoShown();
					rewarded?.onRewardedVideoFinished(1, "stars");
					rewarded?.onRewardedVideoClosed();
					return true;
			}
			return false;
		}
	}
}
