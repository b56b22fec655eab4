/*
 * Drives the headquarters screens through World and checks what they print: the medal strip and
 * its centred slot, the career page's next rank and progress bar, and a volume slider whose value
 * outlives a restart.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HeadQuartersTests
{
	[Fact]
	public void MedalsShowEarnedSpritesAndTheCentredSlotSnapsToTheNext()
	{
		World.Start();
		World.Run("ButtonVK");
		Data.AddAch(7);
		Data.AddAch(6);
		GM.Instance.listAch.Clear();
		string screen = World.Run("ButtonAchievements");
		// The strip holds 24 medal slots among the direct children of panelAchievements, and the
		// earned medal 7 shows its own sprite.
		Assert.Equal(24, GameObject.Find("panelAchievements").transform.Cast<Transform>().Count(t => t.name == "pAchievement(Clone)"));
		Assert.Contains("panelAchievements/pAchievement(Clone) [imgAch[7]]", screen);
		Assert.Contains("txtAchInfo \"" + GM.Instance.achInfo.title[0] + "\" | txtAchInfo2 \"" + GM.Instance.achInfo.description[0] + "\"", screen);
		// A drag of 120 to the left moves the centred slot on to title 6, and a drag far past the
		// end settles on title 35.
		Assert.Contains("txtAchInfo \"" + GM.Instance.achInfo.title[6] + "\"", World.Run("drag panelAchievements -120 0", "PanelAchievementsMask"));
		Assert.Contains("txtAchInfo \"" + GM.Instance.achInfo.title[35] + "\"", World.Run("drag panelAchievements -9000 0", "PanelAchievementsMask"));
	}

	[Fact]
	public void CareerShowsTheNextRankAndTheProgressTowardsIt()
	{
		World.Start();
		World.Run("ButtonVK");
		GM.Instance.user.AddWinPoints(21);
		// 21 win points show rank 3 as the next rank, with the bar at 0.4.
		Assert.Contains("CareerManager: imgRank2 [imgRanks[3]] | txtRank2 \"Сержант\" | progressBar scale 0.4 x 1", World.Run("ButtonCareer"));
		GM.Instance.user.AddWinPoints(579);
		// At 600 points the next rank is 11, and the line ends right after its title, so no
		// progress bar is printed.
		Assert.Contains("CareerManager: imgRank2 [imgRanks[11]] | txtRank2 \"Майор\"\n", World.Run("ButtonBackHeadQuarters", "ButtonCareer"));
	}

	[Fact]
	public void TheVolumeSliderStartsFullAndSetsTheSoundsAndTheSavedVolume()
	{
		World.Start();
		Assert.Contains("pop-up pMenuTools [MenuTools]: slider 1", World.Run("ButtonMenuToolsOpen"));
		World.Run("slide slider 0.25");
		Assert.All(GM.Instance.audioManager.GetComponents<AudioSource>(), a => Assert.Equal(0.25f, a.volume));
		Assert.Contains("♪ SoundButton at volume 0.25", World.Run("ButtonMenuToolsClose"));
		// After the restart the slider and the button sound still read 0.25.
		World.Restart();
		Assert.Contains("slider 0.25", World.Run("ButtonMenuToolsOpen"));
		Assert.Contains("♪ SoundButton at volume 0.25", World.Run("ButtonMenuToolsClose"));
	}
}
