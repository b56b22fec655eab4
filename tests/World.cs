// Test helper: starts the game through the start (UnityPlayer) in a fresh data folder, with frames
// run as fast as they can, and runs typed lines as the start does.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class World
{
	public static string Folder;

	/// <summary>A new player on a new device.</summary>
	public static void Start()
	{
		Folder = Path.Combine(Path.GetTempPath(), "tps-tests", Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Folder, "persistent"));
		Environment.SetEnvironmentVariable("DYNAMODB_FOLDER", Path.Combine(Folder, "dynamodb"));
		Environment.SetEnvironmentVariable("UNITY_WWW_ROOT", null);
		Boot();
	}

	/// <summary>Quits and starts again on the same device.</summary>
	public static void Restart()
	{
		UnityPlayer.Run("quit");
		Boot();
	}

	static void Boot()
	{
		// A new run of the player starts with the game's static state unset.
		Game.cCategoria = 0;
		Game.cSubCategoria = 0;
		Data.lybAchTanksMax = null;
		Data.achievements = null;
		UnityPlayer.realTime = false;
		UnityPlayer.Boot();
	}

	/// <summary>Runs the lines; gives what they printed, then the screen.</summary>
	public static string Run(params string[] lines)
	{
		return Printed(() => { foreach (string line in lines) UnityPlayer.Run(line); });
	}

	/// <summary>A call of the game's own code that no scene button makes, in a frame of its own, then the frames that settle a line; gives what it printed, then the screen.</summary>
	public static string Call(Action call)
	{
		return Printed(() => { UnityPlayer.RunFrame(call); UnityPlayer.Run("wait 0.3"); });
	}

	static string Printed(Action run)
	{
		TextWriter console = Console.Out;
		var printed = new StringWriter();
		Console.SetOut(printed);
		try { run(); }
		finally { Console.SetOut(console); }
		Assert.Empty(EngineLoop.errors);
		return printed + UnityPlayer.Screen();
	}
}
