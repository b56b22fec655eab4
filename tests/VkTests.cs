/*
 * Drives the game's VK sign-in from start to finish through World, which boots the player in a
 * fresh temp folder and returns the printed output plus the screen text for the lines it runs. The
 * tests read the cloud record that the game writes as a JSON file under DYNAMODB_FOLDER and
 * compare it with the static Data state. They also check the screen after sign-in, sign-out and
 * restarts. Each test begins with World.Start, because that call sets the folders the player and
 * the cloud file use.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class VkTests
{
	static string CloudFile { get { return Path.Combine(Environment.GetEnvironmentVariable("DYNAMODB_FOLDER"), "UserDB", "VK1.json"); } }

	/// <summary>
	/// Reparses the file on every call, so each assertion sees what the game has written by then.
	/// It throws if the file does not exist yet.
	/// </summary>
	static JsonElement Cloud() { return JsonDocument.Parse(File.ReadAllText(CloudFile)).RootElement; }

	static void RightAnswers(int count)
	{
		// Each step gives the level's current right answer, then waits two game seconds so the
		// answer's effects settle before the next one.
		for (int i = 0; i < count; i++) World.Run("GameOfflineManager.GetAnswer " + Game.level.numAnswerRight, "wait 2");
	}

	[Fact]
	public void SignInOpensTheLockedScenesStaysAfterRestartAndSignOutShowsTheSignedOutPanel()
	{
		World.Start();
		Assert.Contains("txtInfo \"Для присоединения к онлайн сражениям", World.Run("ButtonBattle"));
		Assert.Contains("txtInfo \"Для просмотра библиотеки", World.Run("ButtonMenuAuthClose", "ButtonLibrary"));
		Assert.Contains("txtInfo \"Для раскрытия полного", World.Run("ButtonMenuAuthClose", "ButtonMenuAuthOpen"));
		string header = World.Run("ButtonVK");
		Assert.Contains("LoggedIn/txtNickName \"Иван\" | LoggedIn/txtRank \"Рядовой\" | LoggedIn/AvatarIn [photo_200] | LoggedIn/imgRank [imgRanks[0]] | LoggedOut hidden", header);
		Assert.DoesNotContain("pop-up", header);
		World.Run("ButtonLogOut");
		Assert.Single(Regex.Matches(World.Run("ButtonVK"), "VK AuthCompleted"));
		Assert.Contains("=== Battle ===", World.Run("ButtonBattle"));
		World.Restart();
		Assert.Contains("=== Career ===", World.Run("ButtonHeadQuarters", "ButtonCareer"));
		Assert.Contains("txtStars \"50\" | LoggedIn hidden\n", World.Run("ButtonLogOut"));
		Assert.Contains("txtInfo \"Для отслеживания получаемых вами наград", World.Run("ButtonAchievements"));
		// Calls GetMyDataFromVk directly after sign-out, in a frame of its own, and expects the VK
		// error text to be printed.
		Assert.Contains("VK error 5: User authorization failed", World.Call(() => GM.Instance.vkManager.GetMyDataFromVk(3)));
		World.Restart();
		Assert.Contains("LoggedIn hidden", World.Run());
	}

	[Fact]
	public void FirstSignInUploadsProgressRankAndMedalSaveAgainAndAnotherDeviceGetsThemBack()
	{
		World.Start();
		World.Run("ButtonTraining", "ButtonTanksOff", "ButtonSubC4(1)");
		RightAnswers(1);
		World.Run("ButtonVK");
		Assert.Equal(1, Cloud().GetProperty("allRightAnswer").GetInt32());
		Assert.Contains("\"value\":[1]", Cloud().GetProperty("libraryTanks").GetString());
		RightAnswers(9);
		// Ten right answers in all (one before sign-in, nine after) give rank 1, 60 stars and
		// achievement key 6 in the cloud record.
		Assert.Equal(1, Cloud().GetProperty("currentRank").GetInt32());
		Assert.Equal(60, Cloud().GetProperty("allStars").GetInt32());
		Assert.Equal("{\"key\":[6]}", Cloud().GetProperty("achievements").GetString());
		string library = JsonUtility.ToJson(Data.libraryTanks);

		// The second device restores in the category it plays, keeps what it answers next, and
		// still holds it after a restart.
		string cloud = Environment.GetEnvironmentVariable("DYNAMODB_FOLDER");
		World.Start();
		// World.Start made a new folder for both paths. Restoring the old cloud path keeps new
		// local data but shares the first device's cloud record.
		Environment.SetEnvironmentVariable("DYNAMODB_FOLDER", cloud);
		World.Run("ButtonTraining", "ButtonTanksOff", "ButtonSubC4(1)");
		Assert.Contains("txtStars \"60\" | LoggedIn/txtNickName \"Иван\" | LoggedIn/txtRank \"Ефрейтор\"", World.Run("ButtonVK"));
		Assert.Equal(library, JsonUtility.ToJson(Data.libraryTanks));
		Assert.Equal(new[] { 6 }, Data.achievements.key);
		RightAnswers(1);
		World.Restart();
		World.Run("wait 1");
		// The first device's ten answers plus this device's one give a sum of 11.
		Assert.Equal(11, Data.libraryTanks.value.Sum());
		Assert.Equal(JsonUtility.ToJson(Data.libraryTanks), Cloud().GetProperty("libraryTanks").GetString());
	}

	[Fact]
	public void ARecordWithAnotherPasswordIsLeftAloneAndSignedOutProgressIsNotUploaded()
	{
		World.Start();
		World.Run("ButtonTraining", "ButtonTanksOff", "ButtonSubC4(1)");
		RightAnswers(5);
		// Answers given while signed out must not create the cloud folder at all.
		Assert.False(Directory.Exists(Path.GetDirectoryName(CloudFile)));
		Directory.CreateDirectory(Path.GetDirectoryName(CloudFile));
		string record = "{\"userId\":\"VK1\",\"userPsw\":\"other\",\"allStars\":900,\"stars\":900,\"winPoints\":50,\"libraryTanks\":\"\",\"libraryPlanes\":\"\",\"libraryShips\":\"\",\"achievements\":\"\"}";
		File.WriteAllText(CloudFile, record);
		Assert.Contains("txtStars \"60\" | LoggedIn/txtNickName \"Иван\" | LoggedIn/txtRank \"Ефрейтор\"", World.Run("ButtonVK", "wait 1"));
		// The record's password differs, so sign-in keeps the local 60 stars and leaves the file
		// unchanged, whether the cloud values are larger (900) or smaller (10).
		Assert.Equal(record, File.ReadAllText(CloudFile));
		record = record.Replace("900", "10");
		File.WriteAllText(CloudFile, record);
		World.Run("ButtonVK", "wait 1");
		Assert.Equal(record, File.ReadAllText(CloudFile));
	}

	[Fact]
	public void ShareButtonsOpenTheVkSharePageWithTheirOwnText()
	{
		World.Start();
		// Uri.EscapeDataString percent-encodes each text into the expected title parameter.
		foreach (var (button, text) in new[] { ("ButtonShareRank", "Я получил новое звание"), ("ButtonShareAch", "Я заработал медаль"), ("ButtonShareOnlineWin", "Я одержал победу") })
			Assert.Contains("OpenURL: https://vk.com/share.php?title=" + Uri.EscapeDataString(text), World.Run(button));
	}
}
