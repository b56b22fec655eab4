// The start: a console program that plays the Unity player's part. It boots the game, shows the
// main menu, then reads typed lines (see README.md), running each and printing the screen after it.
// The end of input quits through Application.Quit.
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Console.OutputEncoding = System.Text.Encoding.UTF8;
		UnityPlayer.realTime = true;
		UnityPlayer.Boot();
		Console.Write(UnityPlayer.Screen());
		string line;
		while (!EngineLoop.quitRequested && (line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "" || line.TrimStart().StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			UnityPlayer.Run(line);
			if (!EngineLoop.quitRequested) Console.Write(UnityPlayer.Screen());
		}
		if (!EngineLoop.quitRequested) UnityPlayer.Run("quit");
		Console.WriteLine("Quit");
	}
}
