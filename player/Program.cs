// The player: it plays the engine's host. It builds the Common Objects and the named scene (the title
// by default), steps frames, prints what the game logs and each scene it loads, and takes commands
// from standard input: tap PATH, wait SECONDS, show, quit.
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
					if (!Scenes.Tap(argument)) Console.WriteLine("[player] no active object at " + argument);
					Host.Wait(1f);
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
					Console.WriteLine("[player] commands: tap PATH, wait SECONDS, show, quit");
					break;
			}
		}
		return 0;
	}
}
