// The start: boots the game and reads commands, one a line, from the keyboard or a file.
using System;

namespace Example
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Host.Boot();
			Console.WriteLine("Commands: tap NAME[#N] | send [@OBJECT] METHOD [ARG...] | wait SECONDS | key KEYCODE | show | prefs | quit");
			string line;
			while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
			{
				try { Host.Run(line); }
				catch (Exception e) { Console.WriteLine("! " + e.Message); }
			}
		}
	}
}
