// Test helper: starts the game as example/ does, with its own save file, and plays commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public static class Play
	{
		public static readonly List<string> Lines = new List<string>();

		/// <summary>A new player with an empty save (or the save of the last Boot when keepSave).</summary>
		public static void Boot(bool keepSave = false)
		{
			if (!keepSave) PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid() + ".txt");
			Lines.Clear();
			Engine.Output = Lines.Add;
			Tables.AppManagerValues = null;
			Host.Boot();
		}

		/// <summary>Runs command lines as a player types them; answers what show/prefs printed.</summary>
		public static string Run(params string[] commands)
		{
			return string.Join("\n", commands.Select(Host.Run));
		}

		/// <summary>Runs a moves file from tests/moves as a player plays it: the host refuses a tap or send while the game blocks input.</summary>
		public static void Moves(string file)
		{
			foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "moves", file)))
				Assert.DoesNotContain("(input blocked", Host.Run(line));
		}

		public static string Pref(string key) { return PlayerPrefs.GetString(key, null); }

		public static void NoErrors() { Assert.Empty(Engine.Errors); }
	}
}
