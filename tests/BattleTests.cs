using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;
using Xunit;
using G = Unity.GeneratedNetworkCode;

public class BattleTests
{
	// Another device's matchmaker client.
	static NetworkMatch Other() { return new GameObject("other device").AddComponent<NetworkMatch>(); }

	static void NewRoom(string name) { Other().CreateMatch(name, 2, true, "", "", "", 0, 0, (ok, info, m) => { }); }

	static List<MatchInfoSnapshot> Rooms()
	{
		List<MatchInfoSnapshot> found = null;
		Other().ListMatches(0, 5, "", true, 0, 0, (ok, info, list) => found = list);
		World.Run("wait 0.1");
		return found;
	}

	// A command of the joined player 2 reaching the host's Player, as UNet hands it over.
	static void FromClient(Player host, string cmd, params object[] args) { typeof(Player).GetMethod(cmd, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(host, args); }

	static void BotsAnswerRight(int percent) { GM.Instance.botsInfo.chance = GM.Instance.botsInfo.chance.ConvertAll(c => percent); }

	static void TimeRunsOut() { GM.Instance.startTime = GM.Instance.startTime.AddSeconds(-16); }

	static string Search(int botPercent, params string[] then)
	{
		World.Start();
		BotsAnswerRight(botPercent);
		World.Run("ButtonVK", "ButtonBattle", "ButtonTanksOnline");
		return World.Run(then);
	}

	// Player 2 joins the hosted room: its CmdStartGame and CmdSetName reach the host.
	static Player HostedMatch()
	{
		Search(0);
		World.Call(() => Object.FindObjectOfType<Player>().CmdStartGame());
		Player host = GM.Instance.player;
		FromClient(host, "CmdSetName", "Петя", 2, "", 2);
		FromClient(host, "CmdReady", 2);
		return host;
	}

	[Fact]
	public void SearchHostsOrJoinsARoomAndLeavesIt()
	{
		World.Start();
		World.Run("ButtonVK", "ButtonBattle");
		string mine = "tanks_" + GM.Instance.user.userId;
		NewRoom(mine); // its own room, left from before, is passed over
		Assert.Contains("[MenuFindEnemy]: txtTimer \"00:30\" | txtInfo \"А", World.Run("ButtonTanksOnline"));
		Assert.True(Object.FindObjectOfType<Player>().isServer);
		Assert.Equal(new[] { mine, mine }, Rooms().ConvertAll(r => r.name));
		Assert.DoesNotContain("pMenuFindEnemy", World.Run("ButtonMenuFindEnemyClose"));
		Assert.Single(Rooms());
		GM.Instance.user.stars = 14;
		Assert.Contains("pop-up pMenuNoStars", World.Run("ButtonShipsOnline"));
		World.Run("ButtonMenuNoStarsClose");
		GM.Instance.user.stars = 50;

		// Another player's room with one player in it is joined.
		NewRoom("tanks_other");
		World.Run("ButtonTanksOnline");
		Player p = Object.FindObjectOfType<Player>();
		Assert.Equal((false, 2, 2), (p.isServer, p.myNumP, Rooms()[1].currentSize));
		// The bot match drops the room once GameBot has loaded, so no new search starts.
		Assert.Contains("=== GameBot ===", World.Run("wait 25"));
		Assert.Equal(1, Rooms()[1].currentSize);
	}

	[Fact]
	public void AJoinedPlayerWhoseHostLeavesStopsBeforeItSearchesAgain()
	{
		World.Start();
		World.Run("ButtonVK", "ButtonBattle");
		NewRoom("tanks_other");
		World.Run("ButtonTanksOnline");
		// The host leaves: the client stops, then its new search hosts a room of its own.
		Player joined = Object.FindObjectOfType<Player>();
		World.Call(() => GM.Instance.unet.OnClientDisconnect(new NetworkConnection()));
		Assert.False(joined);
		Assert.True(Object.FindObjectOfType<Player>().isServer);
	}

	[Fact]
	public void EscapeLeavesTheSearchAndTheBotMatch()
	{
		Search(0, "key Escape");
		Assert.Empty(Rooms());

		Bot bot = GM.Instance.bot;
		World.Run("ButtonBattle", "ButtonTanksOnline", "wait 25");
		// The player has answered and the bot has not yet.
		while (bot.p1Answers <= bot.p2Answers) World.Run("GameBotManager.GetAnswer " + bot.level.numAnswerRight, "wait 1");
		Assert.Contains("=== Battle ===", World.Run("key Escape", "wait 14"));
	}

	[Fact]
	public void BotMatchWonPaysStarsForSpeedAndRank()
	{
		string screen = Search(0, "wait 25");
		Bot bot = GM.Instance.bot;
		Assert.InRange(0, GM.Instance.botsInfo.minL[bot.botId], GM.Instance.botsInfo.maxL[bot.botId]); // rank 0
		Assert.Contains("txtStars \"35\" | txtNickName2 \"" + bot.playerName2 + "\" | rankP2 [imgRanks[" + bot.rank2 + "]]", screen);
		for (int round = 0; round < 3; round++)
			screen = World.Run("GameBotManager.GetAnswer " + bot.level.numAnswerRight, "wait 14");
		int earned = (int)(3 * 3 * (bot.rank1 >= bot.rank2 ? 1.2f : (bot.rank2 - bot.rank1) / 10f + 1));
		Assert.Contains("getStars \"" + earned + "\"", screen);
		Assert.Contains("pop-up pMenuWindowAch", World.Run("ButtonMOnlineWinClose"));
		UserManager user = GM.Instance.user;
		Assert.Equal((35 + earned, 3, 1), (user.stars, user.winPoints, user.onlineWins));
	}

	[Fact]
	public void BotRoundsBothWrongVoidTimeOutIsWrongThreeWrongLose()
	{
		Search(0, "wait 25");
		Bot bot = GM.Instance.bot;
		// Rounds that run out before the bot answers (their frames came late): the bot answers the
		// next round once.
		World.Call(TimeRunsOut);
		World.Call(TimeRunsOut);
		World.Run("wait 14");
		Assert.Equal(bot.p1Answers + 1, bot.p2Answers);
		string screen = World.Run("GameBotManager.GetAnswer " + (bot.level.numAnswerRight + 1) % 4, "wait 14");
		Assert.DoesNotContain("bulbRed", screen);
		// The bot now answers right (an answer drawn before may void one more round).
		BotsAnswerRight(100);
		for (int round = 0; round < 5 && !screen.Contains("pMenuOnlineLose"); round++)
		{
			World.Run("wait 14");
			TimeRunsOut();
			screen = World.Run("wait 1");
		}
		Assert.Contains("BulbP1[2] [bulbRed]", screen);
		Assert.Contains("[MenuLose]: txtNickName \"" + bot.playerName2 + "\" | txtRank \"" + Data.ranks.title[bot.rank2], screen);
	}

	[Fact]
	public void OnlineRoundRulesOnTheHostsPlayer()
	{
		Player host = HostedMatch();
		Assert.Contains("txtStars \"35\" | txtNickName2 \"Петя\"", World.Run("wait 1"));

		// Both wrong: player 2 says nothing, and the host's time-out answers wrong for it.
		World.Run("GameOnlineManager.GetAnswer " + (host.level.numAnswerRight + 1) % 4, "wait 1");
		TimeRunsOut();
		World.Run("wait 0.1");
		Assert.Equal((1, 1, 0, 0), (host.p1Answers, host.p2Answers, host.p1Wrong, host.p2Wrong));

		string screen = "";
		for (int round = 0; round < 3; round++)
		{
			FromClient(host, "CmdReady", 2);
			World.Run("wait 1");
			FromClient(host, "CmdSetAnswer", true, 2);
			screen = World.Run("GameOnlineManager.GetAnswer " + host.level.numAnswerRight, "wait 1");
		}
		Assert.Contains("SoundRedLampEnemy", screen);
		FromClient(host, "CmdReady", 2);
		Assert.Contains("pop-up pMenuOnlineWin", World.Run("wait 1"));
	}

	[Fact]
	public void AConnectionLostWhileTheRoundEndsIsAWinByExitPaidOnce()
	{
		HostedMatch();
		World.Run("wait 1");
		// The host's time-out waits for player 2's answer, and the connection drops.
		TimeRunsOut();
		World.Run("wait 1");
		World.Call(() => Object.Destroy(GM.Instance.player.gameObject));
		Assert.Contains("pop-up pMenuOnlineWinExit", World.Run("wait 1"));
		Assert.Equal(35 + CONST.GAME_PRICE_ONLINE, GM.Instance.user.stars);
		Assert.Contains("=== Battle ===", World.Run("ButtonMOnlineWinExitClose"));
		Assert.Equal(35 + CONST.GAME_PRICE_ONLINE, GM.Instance.user.stars);
	}

	[Fact]
	public void LevelReadsBackAsWritten()
	{
		var level = new Level { numAnswerRight = 3, fileName = "t34", answer = new[] { "Т-34", "ИС-2", "", "Pz IV" }, idAnswer = new[] { 0, 300, -1, 18 } };
		var w = new NetworkWriter();
		G._WriteLevel_None(w, level);
		G._WriteLevel_None(w, new Level { answer = null, idAnswer = null, fileName = "kv1" });
		var r = new NetworkReader(w.ToArray());
		Level back = G._ReadLevel_None(r), empty = G._ReadLevel_None(r);
		Assert.Equal((3, "t34"), (back.numAnswerRight, back.fileName));
		Assert.Equal(level.answer, back.answer);
		Assert.Equal(level.idAnswer, back.idAnswer);
		Assert.Equal((0, 0, "kv1"), (empty.answer.Length, empty.idAnswer.Length, empty.fileName));
	}
}
