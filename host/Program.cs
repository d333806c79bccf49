using System;
using UnityEngine;

/// <summary>
/// The program's start: does Unity's part. Registers the scenes, loads the Startup scene, then
/// reads commands (see Commands) line by line from standard input, running frames between them,
/// until end of input, "quit" or Application.Quit. Blank lines and lines starting with '#' are
/// skipped.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Engine.SetScreen(960, 640);
		Scenes.RegisterAll();
		Engine.Start(0);
		Engine.Run(2f);
		Console.WriteLine("scene " + Application.loadedLevel);
		string line;
		while (!Engine.QuitRequested && !Commands.Stopped && (line = Console.ReadLine()) != null) {
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			string output = Commands.Execute(line);
			if (output.Length > 0) Console.WriteLine(output);
		}
	}
}
