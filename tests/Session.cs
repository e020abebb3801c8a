using System;
using System.IO;
using System.Reflection;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game started as Host starts it, on a fresh PERSISTENT_DATA_PATH, and driven with Host's commands.
/// </summary>
public sealed class Session
{
	readonly StringWriter output = new StringWriter();
	int obstaclePatternIndex = -1;

	public Session()
	{
		string dataPath = Directory.CreateTempSubdirectory().FullName;
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
		// NotificationController keeps its file and list in statics, set once per program: a new
		// program starts without them.
		typeof(NotificationController).GetField("FilePath", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, dataPath + "//Notifications.bin");
		typeof(NotificationController).GetField("notificaionList", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		NotificationController.setIsNotificationPopupAllowed(true);
		Engine.Out = output;
		UnityEngine.Random.InitState(1);
		OguryController.setLastAdShowTimeStamp(0);
		Commands.Start();
	}

	// A returning player's start, which skips the comic: up to the main menu once the game has loaded.
	// A pattern index makes every tile lay out that pattern (0 Easy, 1 Medium, 2 Hard).
	public static Session AtMainMenu(int obstaclePatternIndex = -1)
	{
		Session game = new Session();
		PlayerPrefs2.setBool("DisplayComic", false);
		PlayerPrefs2.save();
		game.obstaclePatternIndex = obstaclePatternIndex;
		game.Restart();
		game.Run("wait 10.5");
		return game;
	}

	// The program quits, saving PlayerPrefs as Host does, and starts again on the same data.
	public void Restart()
	{
		UnityEngine.PlayerPrefs.Save();
		Commands.Start();
		Engine.RegisterScene("Game", () =>
		{
			GameScene.Load();
			Find<ElementsGenerator>("Controllers").obstaclePatternIndex = obstaclePatternIndex;
		});
	}

	public static T Find<T>(string path) where T : UnityEngine.Component
	{
		return UnityEngine.GameObject.Find(path).GetComponent<T>();
	}

	public static MenuScript Menu()
	{
		return Find<MenuScript>("GUIGroup/MenuGroup");
	}

	// What was printed since the last Run, the commands' output last.
	public string Run(params string[] lines)
	{
		foreach (string line in lines)
		{
			Commands.Run(line);
		}
		Assert.Empty(Engine.Errors);
		string printed = output.ToString();
		output.GetStringBuilder().Clear();
		return printed;
	}
}
