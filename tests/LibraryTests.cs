/*
 * Checks the library against the printed screen: which rows a category and the country, type and
 * unlock filters show, what unlocking costs, what happens without enough stars, and the offers and
 * reward windows that training answers lead to. Rows pulls each info panel's name in screen order,
 * and Row picks the one line of a named item.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class LibraryTests
{
	static string[] Rows(string screen)
	{
		// A name's position in this array plus one is the k that the InfoPanel#k commands take,
		// and k - 1 indexes Game.tItems.
		return Regex.Matches(screen, "pInfoPanel \\[InfoPanel\\]: .*txtName \"([^\"]*)\"").Select(m => m.Groups[1].Value).ToArray();
	}

	static string Row(string screen, string name)
	{
		// Single throws unless exactly one line names the item, so a missing or repeated row fails
		// the test.
		return screen.Split('\n').Single(l => l.Contains("txtName \"" + name + "\""));
	}

	[Fact]
	public void RowsShowPricesUnlockAndOpenTheirInfo()
	{
		World.Start();
		World.Run("ButtonVK", "ButtonTraining", "ButtonTanksOff", "ButtonSubC1(1)");
		string answered = Game.tItems.name[Game.level.idAnswer[Game.level.numAnswerRight]];
		World.Run("GameOfflineManager.GetAnswer " + Game.level.numAnswerRight, "wait 2");

		string screen = World.Run("ButtonLibrary", "ButtonLibraryTanks", "ButtonSubC1Lyb(1)");
		Assert.Equal(new[] { "Т-34-85", "ИС-2", "КВ-1", "БТ-7", "СУ-100", "Т-54" }, Rows(screen));
		Assert.Contains("ico [icoT[2]] | txtName \"ИС-2\"", screen);
		// The item answered right once costs 17 stars and an unanswered one 20; the second check
		// uses Т-54 when БТ-7 is the answered item.
		Assert.Contains("txtPrice \"17\"", Row(screen, answered));
		Assert.Contains("txtPrice \"20\"", Row(screen, answered == "БТ-7" ? "Т-54" : "БТ-7"));

		int k = System.Array.IndexOf(Rows(screen), answered) + 1;
		screen = World.Run("InfoPanel#" + k + ".Unlock");
		Assert.Contains("buttonUnlock hidden", Row(screen, answered));
		Assert.DoesNotContain("txtPrice", Row(screen, answered));
		// Unlocking hides the button and the price, and 50 stars less 17 leave 33.
		Assert.Contains("txtStars \"33\"", screen);
		Assert.Contains("pop-up pMenuInfo [MenuInfo]: imgTank [" + Game.tItems.fileName[k - 1] + "] | txtName \"" + answered + "\" | txtInfo \"" + Game.tItems.info[k - 1] + "\"",
			World.Run("InfoPanel#" + k + ".MenuInfoOpen"));
		Assert.Contains("OpenURL: " + Game.tItems.wiki[k - 1], World.Run("MenuInfo.Wiki"));

		// With 33 - 30 = 3 stars, unlocking the next row (k % 6 + 1, so row 6 wraps to row 1) at
		// 20 opens the shop and charges nothing.
		GM.Instance.AddStars(-30);
		screen = World.Run("ButtonMenuTankInfoClose", "InfoPanel#" + (k % 6 + 1) + ".Unlock");
		Assert.Contains("pop-up pMenuShop", screen);
		Assert.Equal(3, GM.Instance.user.stars);
	}

	[Fact]
	public void FiltersKeepTheChosenCountryTypeAndUnlockState()
	{
		World.Start();
		World.Run("ButtonVK", "ButtonLibrary", "ButtonLibraryTanks", "ButtonSubC4Lyb(1)");
		Assert.Contains("pop-up pMenuFilterCountry1 [MenuFilterCountry]", World.Run("ButtonFilter1"));
		string screen = World.Run("MenuFilterCountry.PressButton 4");
		Assert.Equal(new[] { "Тигр", "Королевский тигр", "Пантера", "Pz.Kpfw. IV", "Pz.Kpfw. II", "Фердинанд" }, Rows(screen));
		Assert.Contains("buttonF1 [selectButton]", screen);
		Assert.Equal(new[] { "Тигр", "Королевский тигр" }, Rows(World.Run("ButtonFilter2", "MenuFilterType.PressButton 3")));

		World.Run("ButtonFilter1", "MenuFilterCountry.PressButton 0", "ButtonFilter2", "MenuFilterType.PressButton 0");
		// Keys and values are parallel lists, one value per key at the same index. With key 19 at
		// 3 and key 2 at 50, filter 3 lists 18 rows led by LT vz.38 and without ИС-2, and filter 4
		// lists ИС-2 alone.
		Data.libraryTanks.key.AddRange(new[] { 19, 2 });
		Data.libraryTanks.value.AddRange(new[] { 3, 50 });
		string[] rows = Rows(World.Run("ButtonFilter3"));
		Assert.Equal(18, rows.Length);
		Assert.Equal("LT vz.38", rows[0]);
		Assert.DoesNotContain("ИС-2", rows);
		Assert.Equal(new[] { "ИС-2" }, Rows(World.Run("ButtonFilter4")));

		// Unlocking the only Czechoslovak tank gives its medal at once.
		World.Run("ButtonFilter3", "InfoPanel#1.Unlock");
		Assert.Contains(33, Data.achievements.key);
	}

	[Fact]
	public void AnItemAnsweredRightFiveTimesIsOfferedForFiveStars()
	{
		World.Start();
		World.Run("ButtonTraining", "ButtonTanksOff", "ButtonSubC2(1)");
		// Library keys are the tItems index plus one. The stored 4 plus this right answer makes 5,
		// which brings up the five-star offer.
		int num = Game.level.idAnswer[Game.level.numAnswerRight] + 1;
		Data.libraryTanks.key.Add(num);
		Data.libraryTanks.value.Add(4);
		string screen = World.Run("GameOfflineManager.GetAnswer " + Game.level.numAnswerRight, "wait 2");
		Assert.Contains("pop-up pMenuPrice5 [MenuPrice5]: img [" + Game.tItems.fileName[num - 1] + "] | title \"на " + Game.tItems.name[num - 1] + "\"", screen);
		screen = World.Run("ButtonUnlock5");
		Assert.DoesNotContain("pMenuPrice5", screen);
		// Paying 5 stars leaves 45 and raises the stored count from 5 to 55.
		Assert.Equal(55, Data.libraryTanks.value[0]);
		Assert.Equal(45, GM.Instance.user.stars);
	}

	[Fact]
	public void RewardWindowsOpenOneAtATimeAfterASceneLoad()
	{
		World.Start();
		World.Run("ButtonTraining", "ButtonTanksOff", "ButtonSubC4(1)");
		for (int hint = 1; hint <= 3; hint++)
			World.Run("GameOfflineManager.UseHint " + hint, "GameOfflineManager.GetAnswer " + Game.level.numAnswerRight, "wait 2");
		string screen = World.Run();
		Assert.Contains("pop-up pMenuWindowAch [MenuAch]: title \"" + GM.Instance.achInfo.title[12] + "\" | imgAch [imgAch[13]]", screen);
		Assert.DoesNotContain("pMenuNewRank", screen);

		// Only one window shows at a time: the rank window waits until the medal window closes,
		// and its 10 stars take 17 to 27.
		GM.Instance.user.AddWinPoints(2);
		screen = World.Run("ButtonWindowAchClose");
		Assert.Contains("pop-up pMenuNewRank [MenuRank]: imgRank [imgRanks[1]] | rankTitle \"Ефрейтор\" | rewardedStars \"10\"", screen);
		Assert.DoesNotContain("pMenuWindowAch", screen);
		Assert.Contains("txtStars \"27\"", screen);
		Assert.DoesNotContain("pop-up", World.Run("ButtonMenuNewRankClose"));

		GM.Instance.user.AddWinPoints(75);
		// More points bring the rank-info window, and after that the review window, each once the
		// rank window before it closes.
		Assert.Contains("pop-up pMenuRankInfo", World.Run("ButtonTraining", "ButtonMenuNewRankClose"));
		GM.Instance.user.AddWinPoints(90);
		Assert.Contains("pop-up pMenuReview", World.Run("ButtonMenuRankInfoClose", "ButtonBackMainMenu", "ButtonMenuNewRankClose"));
	}
}
