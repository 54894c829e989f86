// Stands in for the Unity player (not part of the game): loads PlayerPrefs, builds the menu scene and
// runs the commands read from standard input.
using System;

public static class Program
{
	public static void Main(string[] args)
	{
		string prefsFile = args.Length > 0 ? args[0] : null;
		Host.Start(prefsFile);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.Write(Host.Do(line));
			if (line.Trim() == "quit")
				return;
		}
		Host.Do("quit");
	}
}
