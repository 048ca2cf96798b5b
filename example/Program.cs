// Starts the game at its title and runs the commands typed, or those of the file named.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main(string[] inArgs)
	{
		Host host = new Host();
		host.Start();
		TextReader input = inArgs.Length > 0 ? new StreamReader(inArgs[0]) : Console.In;
		for (string line = input.ReadLine(); line != null && host.Run(line); line = input.ReadLine())
		{
		}
		PlayerPrefs.Save();
	}
}
