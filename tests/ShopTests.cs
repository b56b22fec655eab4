using UnityEngine.Purchasing;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// Builds the answer command: the right button, or the next one round modulo 4 for a wrong
	/// answer, so 3 wraps to 0.
	/// </summary>
	static string Answer(bool right) { return "GameOfflineManager.GetAnswer " + (Game.level.numAnswerRight + (right ? 0 : 1)) % 4; }

	[Fact]
	public void BillingDeclinesUntilTheTestMakesItPayThenAPackAddsStarsAndNoAdsHoldsAfterRestart()
	{
		World.Start();
		// Run before any sign-in, these commands print that no UserManager is active.
		Assert.Contains("No active UserManager", World.Run("UserManager.NoAds", "GM.AddStars 300"));
		World.Run("OpenMenuNoStars", "ButtonMenuShopOpen");
		string screen = World.Run("ButtonBuyPos0");
		Assert.Contains("Store: the purchase of spack0 is declined", screen);
		Assert.Contains("txtStars \"50\"", screen);
		Assert.DoesNotContain("pop-up pMenuShop", screen);
		// Purchases are declined until paysInTests is set; after that pack 0 adds 300, taking 50
		// to 350.
		UnityPurchasing.paysInTests = true;
		screen = World.Run("ButtonMenuShopOpen", "ButtonBuyPos0");
		Assert.Contains("♪ SoundBuyMoney", screen);
		Assert.Contains("txtStars \"350\"", screen);
		World.Run("ButtonMenuShopOpen", "ButtonBuyNoAds");
		// No-ads and the balance both hold after the restart.
		World.Restart();
		Assert.True(GM.Instance.user.noAds);
		Assert.Contains("txtStars \"350\"", World.Run());
	}

	[Fact]
	public void RewardedVideoInTheShopPays15StarsWithOrWithoutNoAds()
	{
		World.Start();
		string screen = World.Run("OpenMenuNoStars", "ButtonMenuShopOpen", "ButtonShowAds");
		// Each video pays 15 stars: 50 to 65, and then, with no-ads on, 65 to 80.
		Assert.Contains("Ad: rewarded video", screen);
		Assert.Contains("txtStars \"65\"", screen);
		Assert.DoesNotContain("pop-up pMenu", screen);
		GM.Instance.user.noAds = true;
		Assert.Contains("txtStars \"80\"", World.Run("ButtonMenuShopOpen", "ButtonShowAds"));
	}

	[Fact]
	public void InterstitialEveryFifthRightAnswerAndAtGameOverVideoAfterABattleAndBannerOnCall()
	{
		World.Start();
		World.Run("ButtonTraining", "ButtonTanksOff", "ButtonSubC4(1)");
		for (int i = 1; i <= 5; i++)
			Assert.Equal(i == 5, World.Run(Answer(true), "wait 2").Contains("Ad: interstitial"));
		Assert.Contains("Ad: interstitial", World.Run(Answer(false), "wait 2"));

		World.Run("ButtonBackMainMenu", "ButtonVK", "ButtonBattle", "ButtonTanksOnline", "wait 25");
		string screen = "";
		// Answers wrong against the bot until the lose window opens, for at most 50 rounds. The
		// window itself shows no ad, and closing it plays a skippable video.
		for (int i = 0; i < 50 && !screen.Contains("pop-up pMenuOnlineLose"); i++)
			screen = World.Run("GameBotManager.GetAnswer " + (GM.Instance.bot.level.numAnswerRight + 1) % 4, "wait 14");
		Assert.Contains("pop-up pMenuOnlineLose [MenuLose]", screen);
		Assert.DoesNotContain("Ad:", screen);
		Assert.Contains("Ad: skippable video", World.Run("ButtonMOnlineLoseClose"));
		Assert.Contains("Ad: banner", World.Call(() => GM.Instance.appodeal.ShowBanner()));
	}

	[Fact]
	public void NoAdsStopsTheInterstitialTheVideoAndTheBanner()
	{
		World.Start();
		GM.Instance.user.noAds = true;
		World.Run("ButtonTraining", "ButtonTanksOff", "ButtonSubC4(1)");
		string screen = World.Run(Answer(false), "wait 2");
		Assert.Contains("pop-up pMenuGameOver", screen);
		screen += World.Run("ButtonMOnlineLoseClose") + World.Call(() => GM.Instance.appodeal.ShowBanner());
		Assert.DoesNotContain("Ad:", screen);
	}
}
