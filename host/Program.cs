// The host: does the engine's part for the game's scripts on the stand-ins. It registers the scene
// builders, loads the first scene (or the one named on the command line) and reads commands from
// standard input, one a line, until the input ends or the game quits.
using System;
using UnityEngine;

public static class Program {
	public static int Main(string[] args) {
		Scenes.RegisterAll();
		Runner.Start(args.Length > 0 ? args[0] : "Splash");
		string line;
		while (!Application.isQuitting && (line = Console.ReadLine()) != null) Runner.Run(line);
		PlayerPrefs.Save();
		return 0;
	}
}
