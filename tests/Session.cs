using System;
using System.IO;
using System.Linq;
using System.Reflection;
using FjordStar.Play;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FjordStar.Tests
{
	// One run of the game from its start, as play/ runs it, with a data folder of its own.
	public sealed class Session : IDisposable
	{
		/// <summary>
		/// Kept so Restart can open the same folder.
		/// </summary>
		public readonly string DataDir;
		readonly StringWriter output = new StringWriter();
		Game game;

		public Session(string dataDir = null, int seed = 1)
		{
			// A fresh temporary folder unless one is given. Restart passes the old one.
			DataDir = dataDir ?? Directory.CreateTempSubdirectory("fjordstar-test").FullName;
			// Must come before the new Game, or it would clear the handlers the new game has just
			// hooked up.
			NewProcess();
			game = new Game(DataDir, seed, output);
		}

		// A new process starts with no handlers on the game's static events and its static flags down.
		static void NewProcess()
		{
			// Open generic types are skipped because their static fields cannot be set. Consts are
			// also skipped, because they cannot be set. Because every session resets these shared
			// statics, the tests must not run in parallel.
			foreach (var type in typeof(PlayerState).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
				foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if ((typeof(Delegate).IsAssignableFrom(field.FieldType) || field.FieldType == typeof(bool)) && !field.IsLiteral && !field.IsInitOnly)
						field.SetValue(null, field.FieldType == typeof(bool) ? (object)false : null);
		}

		// Runs the commands, one a line, and returns what they printed.
		public string Run(params string[] commands)
		{
			// Only output printed after this point is returned.
			var start = output.GetStringBuilder().Length;
			foreach (var command in commands) game.Run(command);
			return output.ToString().Substring(start);
		}

		public string Screen() { return game.ScreenText(); }

		// Quits, and starts the game again on the same data folder.
		public Session Restart()
		{
			// The old game is ended before the new one opens the same folder.
			Run("quit");
			return new Session(DataDir);
		}

		public void Dispose() { Run("quit"); }
	}
}
