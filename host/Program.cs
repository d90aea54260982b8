// The console start: boots the game, then reads the player's commands from standard input, one a
// line, until quit or the end of the input.
using System;
using UnityEngine;

namespace Connect4Host
{
	static class Program
	{
		static void Main()
		{
			Game.Boot();
			string line;
			while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
			{
				if (Console.IsInputRedirected)
					Console.Out.WriteLine("> " + line);
				Game.Command(line);
			}
			if (!Engine.quitRequested)
				Application.Quit();
		}
	}
}
