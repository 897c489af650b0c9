// The player: it plays the engine's host. It builds the Common Objects and the named scene (the title
// by default), steps frames, prints what the game logs and each scene it loads, and takes commands
// from standard input: tap, drag, type, wait SECONDS, show, quit.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Scenes.Register();
		Host.SceneLoaded += name => Console.WriteLine("[scene] " + name);
		Scenes.Start(args.Length > 0 ? args[0] : "Title");
		Host.Wait(2f);
		string line;
		while ((line = Console.ReadLine()) != null && !Host.quitRequested)
		{
			line = line.Trim();
			int space = line.IndexOf(' ');
			string command = space < 0 ? line : line.Substring(0, space);
			string argument = space < 0 ? "" : line.Substring(space + 1).Trim();
			switch (command)
			{
				case "":
					break;
				case "tap":
					Done(Scenes.Tap(argument));
					break;
				case "drag":
				case "type":
					int split = argument.IndexOf(' ');
					string first = split < 0 ? argument : argument.Substring(0, split);
					string rest = split < 0 ? "" : argument.Substring(split + 1);
					Done(command == "drag" ? Scenes.Drag(first, rest.Trim()) : Scenes.Type(first, rest));
					break;
				case "wait":
					float seconds;
					if (float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) Host.Wait(seconds);
					else Console.WriteLine("[player] wait takes a number of seconds");
					break;
				case "show":
					foreach (string text in Scenes.Labels()) Console.WriteLine(text);
					break;
				case "quit":
					Application.Quit();
					return 0;
				default:
					Console.WriteLine("[player] commands: tap PATH|X,Y, drag FROM TO, type PATH TEXT, wait SECONDS, show, quit");
					break;
			}
		}
		return 0;
	}

	// After a tap, a drag or typing, one second plays; what stopped one is said instead.
	static void Done(string missing)
	{
		if (missing != null) Console.WriteLine("[player] " + missing + ": nothing done");
		Host.Wait(1f);
	}
}
