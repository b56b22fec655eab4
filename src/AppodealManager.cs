/*
 * Wraps the Appodeal ad SDK. Initialize registers this component as the listener for banner,
 * interstitial, skippable and rewarded ads, then starts the SDK with those four types. The show
 * methods put an ad on screen but skip it when GM.Instance.user.noAds is set; the rewarded video
 * is the exception. The only callback with an effect is rewarded-video completion, which credits
 * stars through GM.Instance.AddStars; the others just print to the console.
 */
using UnityEngine;
using UnityEngine.UI;

using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class AppodealManager : MonoBehaviour, IBannerAdListener, IInterstitialAdListener, INonSkippableVideoAdListener, IRewardedVideoAdListener, ISkippableVideoAdListener
{
	string appKey = "YOUR_APPODEAL_APP_KEY";

	public void Initialize()
	{
	    Appodeal.setLogging(false);
	    Appodeal.setTesting(false);
	    Appodeal.confirm(Appodeal.SKIPPABLE_VIDEO);
	    Appodeal.setBannerCallbacks(this);
	    Appodeal.setInterstitialCallbacks(this);
	    Appodeal.setSkippableVideoCallbacks (this);
		Appodeal.setRewardedVideoCallbacks(this);
	    // The type constants are bit flags, so OR-ing them requests all four kinds in one
	    // initialize call. Non-skippable video is not in this mask, and no callbacks are set for
	    // it.
	    int adTypes = Appodeal.INTERSTITIAL|Appodeal.BANNER|Appodeal.SKIPPABLE_VIDEO|Appodeal.REWARDED_VIDEO;
	    Appodeal.initialize (appKey, adTypes);
	}

	public void Interstitial()
	{
		if(GM.Instance.user.noAds==false)
		{
			Appodeal.show (Appodeal.INTERSTITIAL);	
		}
	}

	public void ShowVideo()
	{
		if (GM.Instance.user.noAds == false) 
		{
			Appodeal.show (Appodeal.SKIPPABLE_VIDEO);
		}
	}

	public void ShowRewardedVideo()
	{
		// Unlike the other show methods, this one ignores noAds, so users without ads can still
		// earn stars.
		Appodeal.show (Appodeal.REWARDED_VIDEO);
    }

	public void ShowBanner()
	{
		if(GM.Instance.user.noAds==false)
		{
			Appodeal.show(Appodeal.BANNER_BOTTOM);
		}
	}

	public void RewardedVideoFinished()
	{
		GM.Instance.AddStars (CONST.REWARDED_VIDEO);
	}

	public void onBannerLoaded() {
		print("Banner loaded");
	}
	public void onBannerFailedToLoad() {
		print("Banner failed");
	}
	public void onBannerShown() {
		print("Banner opened");
	}
	public void onBannerClicked() {
		print("banner clicked");
	}



	public void onInterstitialLoaded() {
		print("Interstitial loaded");
	}
	public void onInterstitialFailedToLoad() {
		print("Interstitial failed");
	}
	public void onInterstitialShown() {
		print("Interstitial opened");
    }
	public void onInterstitialClosed() {
		print("Interstitial closed");
	}
	public void onInterstitialClicked() {
		print("Interstitial clicked");
	}

	public void onSkippableVideoLoaded() {
		print("Video loaded");
	}
	public void onSkippableVideoFailedToLoad() {
		print("Skippable Video failed");
	}
	public void onSkippableVideoShown() {
		print("Skippable Video opened");
	}
	public void onSkippableVideoClosed() {
		print("Skippable Video closed");
	}
	public void onSkippableVideoFinished() {
		print("Skippable Video finished");
	}

	/// <summary>
	/// These handlers satisfy INonSkippableVideoAdListener. Initialize neither registers them nor
	/// requests that type, so at most they log.
	/// </summary>
	public void onNonSkippableVideoLoaded() {
		print("NonSkippable Video loaded");
	}
	public void onNonSkippableVideoFailedToLoad() {
		print("NonSkippable Video failed");
	}
	public void onNonSkippableVideoShown() {
		print("NonSkippable Video opened");
	}
	public void onNonSkippableVideoClosed() {
		print("NonSkippable Video closed");
	}
	public void onNonSkippableVideoFinished() {
		print("NonSkippable Video finished");
	}

	public void onRewardedVideoLoaded() {
		print("Rewarded Video loaded");
	}
	public void onRewardedVideoFailedToLoad() {
		print("Rewarded Video failed");
	}
	public void onRewardedVideoShown() {
		print("Rewarded Video opened");
	}
	public void onRewardedVideoClosed() {
		print("Rewarded Video closed");
	}
	/// <summary>
	/// The SDK's amount and name are ignored. Each completed rewarded video credits
	/// CONST.REWARDED_VIDEO stars, which is 15 unless changed.
	/// </summary>
	public void onRewardedVideoFinished(int amount, string name) {
		RewardedVideoFinished ();
	}
}
