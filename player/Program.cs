// Starts the game from its boot scene and reads the player's commands from stdin:
// tap PATH, swipe PATH, wait SECONDS, show, quit.
using System;
using System.Globalization;
using System.IO;

public static class Program {

	public static int Main(string[] args) {
		string saveDir = "save";
		for (int i = 0; i + 1 < args.Length; i++) {
			if (args[i] == "--save") saveDir = args[i + 1];
		}
		Host.Start(Path.GetFullPath(saveDir));
		string line;
		while ((line = Console.ReadLine()) != null) {
			line = line.Trim();
			int space = line.IndexOf(' ');
			string command = space < 0 ? line : line.Substring(0, space);
			string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
			switch (command) {
			case "": break;
			case "tap": Host.Tap(arg); break;
			case "swipe": Host.Swipe(arg); break;
			case "wait": Host.Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
			case "show": Console.Write(Host.Show()); Console.WriteLine("--"); break;
			case "quit": Host.Quit(); return 0;
			default: Console.Error.WriteLine("[Host] unknown command: " + line); break;
			}
		}
		Host.Quit();
		return 0;
	}
}
