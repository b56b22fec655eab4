// The start: a console program that plays the Unity player's part. It boots the game, shows the
// main menu, then runs frames in real time while it waits for typed lines (see README.md); a line
// runs on the next frame, and the screen is printed after it. The end of input quits through
// Application.Quit.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Console.OutputEncoding = System.Text.Encoding.UTF8;
		UnityPlayer.realTime = true;
		UnityPlayer.Boot();
		Console.Write(UnityPlayer.Screen());
		var lines = new BlockingCollection<string>();
		new Thread(() =>
		{
			string typed;
			while ((typed = Console.ReadLine()) != null) lines.Add(typed);
			lines.CompleteAdding();
		}) { IsBackground = true }.Start();
		while (!EngineLoop.quitRequested && !lines.IsCompleted)
		{
			if (!lines.TryTake(out string line)) { UnityPlayer.RunFrame(null); continue; }
			if (line.Trim() == "" || line.TrimStart().StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			UnityPlayer.Run(line);
			if (!EngineLoop.quitRequested) Console.Write(UnityPlayer.Screen());
		}
		if (!EngineLoop.quitRequested) UnityPlayer.Run("quit");
		Console.WriteLine("Quit");
	}
}
