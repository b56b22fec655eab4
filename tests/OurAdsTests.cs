using System;
using System.IO;
using Xunit;

public class OurAdsTests
{
	[Fact]
	public void EverySecondMainMenuShowsTheNextOtherProduct()
	{
		World.Start();
		// Points WWW's http reads at the local AdsServer folder. The restart lets the main menu
		// load its ads with this setting in place.
		Environment.SetEnvironmentVariable("UNITY_WWW_ROOT", Path.Combine(AppContext.BaseDirectory, "../../../../stubs/AdsServer"));
		World.Restart();
		string screen = World.Run();
		Assert.Contains("OurADS: ads/adsImg [flags]", screen);
		Assert.DoesNotContain("ads hidden", screen);
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=example.quiz.flags", World.Run("OurADS.ButtonGreen"));
		// The second visit to the main menu shows no ad.
		Assert.Contains("OurADS: ads hidden", World.Run("ButtonTraining", "ButtonBackMainMenu"));
		screen = World.Run("ButtonTraining", "ButtonBackMainMenu");
		// The third visit shows the next product.
		Assert.Contains("OurADS: ads/adsImg [capitals]", screen);
		Assert.Contains("OurADS: ads hidden\n", World.Run("OurADS.ButtonRed"));
	}
}
