// Stand-in for Unity's static services: Time, Random, Input, Screen, Application, Debug and the yield
// instructions of coroutines.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)Engine.time; } }
		public static float deltaTime { get { return Engine.FrameTime; } }
	}

	public static class Random
	{
		static System.Random generator = new System.Random();

		public static void InitState(int seed)
		{
			generator = new System.Random(seed);
		}

		// The maximum is excluded.
		public static int Range(int min, int max)
		{
			return min >= max ? min : generator.Next(min, max);
		}

		// The maximum is included.
		public static float Range(float min, float max)
		{
			return min + (float)generator.NextDouble() * (max - min);
		}
	}

	public enum KeyCode
	{
		Escape,
		K,
		LeftArrow,
		RightArrow
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
		static bool mouseDown, mouseUp;

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		/// <summary>
		/// Only button 0 ever reads as pressed in this stub, unlike Unity, which also reports the
		/// right and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static Vector3 mousePosition { get; private set; }

		internal static void Clear()
		{
			EndFrame();
			mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
		}

		internal static void EndFrame()
		{
			down.Clear();
			up.Clear();
			mouseDown = mouseUp = false;
		}

		// The button goes down at the centre, the pointer moves by (dx, dy) over a few frames, and the button goes up.
		internal static void Drag(float dx, float dy)
		{
			const int moves = 5;
			Vector3 start = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
			System.Collections.Generic.List<System.Action> frames = new System.Collections.Generic.List<System.Action>();
			frames.Add(() => { mousePosition = start; mouseDown = true; });
			for (int i = 1; i <= moves; i++)
			{
				Vector3 p = start + new Vector3(dx, dy, 0) * ((float)i / moves);
				frames.Add(() => mousePosition = p);
			}
			frames.Add(() => mouseUp = true);
			Engine.QueueInput(frames.ToArray());
		}

		// The key goes down for one frame and up the next.
		internal static void Press(KeyCode key)
		{
			Engine.QueueInput(() => down.Add(key), () => up.Add(key));
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is always 1280 by 720 in this stub, whatever the display, unlike Unity, which
		/// reports the real screen or window size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Application
	{
		internal static readonly List<string> openedURLs = new List<string>();

		/// <summary>
		/// Always false in this stub, unlike Unity, which gives true when running inside the Unity
		/// Editor.
		/// </summary>
		public static bool isEditor { get { return false; } }

		public static int targetFrameRate { get; set; }

		// The folder named by PERSISTENT_DATA_PATH, else one under the user's home.
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
				{
					path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data");
				}
				System.IO.Directory.CreateDirectory(path);
				return path;
			}
		}

		// Records the address, as a browser would be asked to open it.
		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
			Engine.Out.WriteLine("Application: open " + url);
		}

		public static void Quit()
		{
			Engine.Out.WriteLine("Application: quit");
			Engine.quitting = true;
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			return Engine.LoadSceneAsync(name, false);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string name)
		{
			return Engine.LoadSceneAsync(name, true);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.Out.WriteLine(message);
		}
	}

	public class YieldInstruction
	{
		internal virtual bool keepWaiting { get { return false; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	// A scene load that makes progress over Engine.LoadSeconds of game time; held at 0.9 until activation is allowed.
	public class AsyncOperation : YieldInstruction
	{
		internal readonly string sceneName;
		internal readonly bool additive;
		float loaded;

		internal AsyncOperation(string sceneName, bool additive)
		{
			this.sceneName = sceneName;
			this.additive = additive;
			allowSceneActivation = true;
		}

		public bool isDone { get; private set; }
		public float progress { get { return isDone ? 1 : loaded; } }
		public bool allowSceneActivation { get; set; }

		internal override bool keepWaiting { get { return !isDone; } }

		internal void Advance()
		{
			loaded = Math.Min(0.9f, loaded + 0.9f * Engine.FrameTime / Engine.LoadSeconds);
			if (loaded >= 0.9f && allowSceneActivation)
			{
				isDone = true;
				Engine.FinishLoad(this);
			}
		}
	}
}
