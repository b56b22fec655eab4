/*
 * Checks a new player's start: 50 stars, a balance and library kept across a restart, and the way
 * buttons and Escape lead back through the scenes to the main menu, where Escape asks to quit.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void NewPlayerStartsWith50StarsAndKeepsBalanceAndLibraryAfterRestart()
	{
		World.Start();
		Assert.Contains("=== MainMenu ===\nHeaderOffline: buttonBack hidden | txtStars \"50\"", World.Run());
		World.Run("ButtonTraining", "ButtonTanksOff", "ButtonSubC4(1)");
		World.Run("GameOfflineManager.GetAnswer " + Game.level.numAnswerRight, "wait 2");
		World.Run("GameOfflineManager.UseHint 3");
		World.Restart();
		// 50 stars less the 8 of hint 3 leave 42, and the one right answer left a single library
		// entry.
		Assert.Contains("txtStars \"42\"", World.Run());
		Assert.Single(Data.libraryTanks.key);
	}

	[Fact]
	public void ButtonsOpenScenesAndEscapeGoesBackUntilTheMainMenuQuits()
	{
		World.Start();
		Assert.Contains("=== HeadQuarters ===", World.Run("ButtonHeadQuarters"));
		Assert.Contains("=== MainMenu ===", World.Run("key Escape"));
		Assert.Contains("=== GameOffline ===", World.Run("ButtonTraining", "ButtonShipsOff", "ButtonSubC1(3)"));
		Assert.Contains("=== Training ===\nHeaderOffline: buttonBack hidden | txtStars \"50\"", World.Run("key Escape"));
		Assert.Contains("=== MainMenu ===", World.Run("ButtonBackMainMenu"));
		World.Run("key Escape");
		Assert.True(UnityEngine.EngineLoop.quitRequested);
	}
}
