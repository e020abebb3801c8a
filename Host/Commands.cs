/*
 * Start brings up the server, sets the address it returns as the WWW_SERVER environment variable,
 * registers the Loading and Game scenes, loads Loading and steps one frame. Run splits a typed
 * line into a command word and the rest, passes the rest to the matching Engine call and prints
 * any reply through Say.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.StandIn;

/// <summary>
/// Starts the game as Unity does and carries out the player's typed commands, one per line.
/// </summary>
public static class Commands
{
	public static void Start()
	{
		Environment.SetEnvironmentVariable("WWW_SERVER", Servers.Server.Start());
		Engine.Reset();
		Engine.RegisterScene("Loading", LoadingScene.Load);
		Engine.RegisterScene("Game", GameScene.Load);
		Engine.LoadScene("Loading", false);
		Engine.Step();
	}

	public static void Run(string line)
	{
		// Splitting into at most two parts keeps the spaces inside the argument: "show A B" gives
		// the command "show" and the argument "A B".
		string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		string argument = words.Length > 1 ? words[1].Trim() : "";
		switch (words.Length == 0 ? "" : words[0])
		{
			case "":
				break;
			case "wait":
				// Seconds are read with the invariant culture, so "0.5" means half a second on any
				// locale.
				Engine.Run(float.Parse(argument, CultureInfo.InvariantCulture));
				break;
			case "click":
				Say(Engine.Click(argument));
				// The frame that follows the tap shows what it did.
				Engine.Step();
				break;
			case "key":
				KeyCode key;
				if (Enum.TryParse(argument, out key))
				{
					Engine.PressKey(key);
				}
				else
				{
					Say("key: no key " + argument);
				}
				break;
			case "swipe":
				Swipe(argument);
				break;
			case "show":
				Engine.Show(argument).ForEach(Say);
				break;
			default:
				Say("unknown command: " + line.Trim() + " (wait S, click PATH, key NAME, swipe left|right|up|down, show PATH; PATH#N is the Nth object that matches PATH)");
				break;
		}
	}

	static void Swipe(string direction)
	{
		switch (direction)
		{
			case "left": Engine.Drag(-400, 0); break;
			case "right": Engine.Drag(400, 0); break;
			case "up": Engine.Drag(0, 300); break;
			case "down": Engine.Drag(0, -300); break;
			default: Say("swipe: left, right, up or down"); break;
		}
	}

	static void Say(string text)
	{
		// A null reply prints nothing.
		if (text != null)
		{
			Engine.Out.WriteLine(text);
		}
	}
}
