using UnityEngine;
using UnityEngine.StandIn;

/// <summary>
/// Loads the first scene, then reads commands from standard input until it ends.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Commands.Start();
		string line;
		while (!Engine.quitting && (line = System.Console.ReadLine()) != null)
		{
			Commands.Run(line);
		}
		// Unity writes PlayerPrefs when the application quits.
		PlayerPrefs.Save();
	}
}
