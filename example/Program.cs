// The host's part: plays the game from scene 0 with the input script named on the command line
// ("-" or none: standard input). See Host.RunScript for the commands.
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		Host.Setup("game.prefs");
		TextReader script = args.Length == 0 || args[0] == "-" ? Console.In : new StreamReader(args[0]);
		Host.RunScript(script, Console.Out);
		return 0;
	}
}
