// The start: does Unity's part and no more. It builds the scene the game asks for (Scenes), runs the
// frames and feeds input from a small script (Host), and prints what a player would see.
//
//     dotnet run --project host -- [--scene NAME] [script.txt]
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		string scene = null, script = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--scene" && i + 1 < args.Length) scene = args[++i];
			else script = args[i];
		}
		Host.Boot(scene);
		// Without a script the game runs for a minute and a half of game time.
		Host.Run(script == null ? new[] { "wait 5400" } : File.ReadAllLines(script));
		return Host.Errors;
	}
}
