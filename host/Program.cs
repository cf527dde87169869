// The start: a console host that does the engine's part. It builds the first scene, then reads
// commands from standard input, one a line, until the input ends or the game quits.
using System;
using UnityEngine;

public static class Program
{
	public static void Main (string[] args)
	{
		Scenes.Start (args.Length > 0 ? args[0] : Scenes.Game);
		string line;
		while (!Engine.quit && (line = Console.ReadLine ()) != null)
			Commands.Run (line);
	}
}
