// Starts the game from its first scene and plays the commands typed on standard input (or read from a file).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;

public static class Program
{
	public static int Main(string[] args)
	{
		// With the invariant culture, float.Parse in Player.Run reads "0.5" the same way on any
		// system.
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		string save = Environment.GetEnvironmentVariable("GAME_SAVE") ?? Path.Combine(Directory.GetCurrentDirectory(), "save");
		string player = Environment.GetEnvironmentVariable("GAME_PLAYER") ?? "g1234567890123456789";
		Scenes.TestMode = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_TEST"));
		// GAME_MAP is split at ';'. Entries from --map are appended after it, and Setup applies
		// them in order, so a later entry wins for the same key.
		List<string> map = new List<string>((Environment.GetEnvironmentVariable("GAME_MAP") ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries));
		TextReader input = Console.In;
		// Any word that is not a flag names a command file; when there are several, the last one
		// is read.
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--save" && i + 1 < args.Length) save = args[++i];
			else if (args[i] == "--player" && i + 1 < args.Length) player = args[++i];
			else if (args[i] == "--map" && i + 1 < args.Length) map.Add(args[++i]);
			else if (args[i] == "--test") Scenes.TestMode = true;
			else input = new StreamReader(args[i]);
		}
		Player.Setup(save, player, map);
		Player.Start();
		Player p = new Player();
		string line;
		// The loop stops at the end of input or once the game has asked to quit.
		while (!UnityEngine.Application.QuitRequested && (line = input.ReadLine()) != null)
			Console.Write(p.Run(line));
		return 0;
	}
}
