using System;
using UnityEngine;

namespace FjordStar.Play
{
	// The start of Fjord Star: builds the scene in code, then runs the player loop on the commands read from standard input.
	public static class Program
	{
		public static int Main(string[] args)
		{
			string dataDir = null;
			int? seed = null;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--data" && i + 1 < args.Length) dataDir = args[++i];
				else if (args[i] == "--seed" && i + 1 < args.Length) seed = int.Parse(args[++i]);
				else
				{
					Console.Error.WriteLine("usage: play [--data DIR] [--seed N] < commands");
					return 2;
				}
			}

			var game = new Game(dataDir, seed, Console.Out);
			string line;
			while ((line = Console.In.ReadLine()) != null)
			{
				if (!game.Run(line))
					return 0;
			}
			game.Run("quit");
			return 0;
		}
	}
}
