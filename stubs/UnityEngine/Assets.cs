// Stand-in for Unity's PlayerPrefs (a file in persistentDataPath), Resources (the files of src/Resources,
// copied beside the program) and the asset and component types the scripts use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				}
				return values;
			}
		}

		internal static void Reload()
		{
			values = null;
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue)
		{
			string v;
			return Values.TryGetValue(key, out v) && v.StartsWith("i:") ? int.Parse(v.Substring(2)) : defaultValue;
		}

		public static void SetInt(string key, int value) { Values[key] = "i:" + value; }

		public static string GetString(string key, string defaultValue)
		{
			string v;
			return Values.TryGetValue(key, out v) && v.StartsWith("s:") ? v.Substring(2) : defaultValue;
		}

		public static void SetString(string key, string value) { Values[key] = "s:" + value; }

		public static void Save()
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}
	}

	public static class Resources
	{
		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		static string FindFile(string path)
		{
			string folder = Path.GetDirectoryName(Path.Combine(Root, path));
			if (!Directory.Exists(folder))
			{
				return null;
			}
			foreach (string file in Directory.GetFiles(folder))
			{
				if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(path))
				{
					return file;
				}
			}
			return null;
		}

		// A file comes back as its kind says: a prefab (a blank one), a texture or a TextAsset; no file, null.
		public static Object Load(string path)
		{
			string file = FindFile(path);
			if (file == null)
			{
				return null;
			}
			switch (Path.GetExtension(file))
			{
				case ".prefab":
					return Engine.Asset(Path.GetFileName(path));
				case ".png":
				case ".jpg":
					return new Texture2D { name = Path.GetFileName(path), data = File.ReadAllBytes(file) };
				default:
					return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
			}
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		// Missing art of another type comes back as a blank placeholder.
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object found = Load(path);
			if (found != null && systemTypeInstance.IsInstanceOfType(found) || systemTypeInstance == typeof(TextAsset))
			{
				return found;
			}
			if (systemTypeInstance == typeof(GameObject))
			{
				return Engine.Asset(Path.GetFileName(path));
			}
			Object blank = (Object)Activator.CreateInstance(systemTypeInstance, true);
			blank.name = Path.GetFileName(path);
			return blank;
		}

		public static void UnloadAsset(Object assetToUnload) { }
	}

	public class TextAsset : Object
	{
		readonly byte[] content;

		internal TextAsset(byte[] content)
		{
			this.content = content;
		}

		public string text { get { return Encoding.UTF8.GetString(content); } }
		public byte[] bytes { get { return content; } }
	}

	public class Texture : Object { }

	// Pixels are not decoded: a texture keeps the bytes it was made from.
	public class Texture2D : Texture
	{
		internal byte[] data = new byte[0];

		public byte[] EncodeToPNG()
		{
			return data;
		}
	}

	// Nothing moves: a clip is recorded as played, and plays for its length. The clips are blank
	// placeholders, each half a second of game time long.
	public class Animation : Behaviour
	{
		const double clipLength = 0.5;

		internal readonly List<string> played = new List<string>();
		string playing;
		double playingUntil;

		public bool Play()
		{
			return Play("default");
		}

		public bool Play(string animation)
		{
			played.Add(animation);
			playing = animation;
			playingUntil = Engine.time + clipLength;
			return true;
		}

		// Plays after the clip that is playing, or at once.
		public void PlayQueued(string animation)
		{
			played.Add(animation);
			playingUntil = (isPlaying ? playingUntil : Engine.time) + clipLength;
			playing = animation;
		}

		public bool isPlaying { get { return playing != null && Engine.time < playingUntil; } }

		public bool IsPlaying(string name) { return isPlaying && playing == name; }

		public void Stop()
		{
			playing = null;
		}
	}

	// A blank clip: its name is the file it would come from.
	public class AudioClip : Object
	{
	}

	// Records and prints what it plays; a looping source plays until it is paused or stopped.
	public class AudioSource : Behaviour
	{
		bool playing;

		public AudioClip clip;
		public bool loop;

		public bool isPlaying { get { return playing && loop; } }

		public void Play()
		{
			playing = true;
			Engine.Out.WriteLine("Sound: " + (clip == null ? name : clip.name));
		}

		public void Pause()
		{
			playing = false;
		}

		public void Stop()
		{
			playing = false;
		}
	}

	public class Material : Object
	{
		public Texture mainTexture;
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public void SetFloat(string name, float value)
		{
			floats[name] = value;
		}

		public void SetTexture(string propertyName, Texture value)
		{
			if (propertyName == "_MainTex")
			{
				mainTexture = value;
			}
		}
	}

	public class Renderer : Component
	{
		Material shared;

		public Material material
		{
			get { return shared ?? (shared = new Material()); }
		}
	}

	public class MeshRenderer : Renderer { }

	public static class SystemInfo
	{
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static string deviceUniqueIdentifier { get { return "device-" + Environment.MachineName; } }
	}

	public class GUIText : Behaviour
	{
		public string text { get; set; }
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
	}

	// An axis-aligned box about the object, turned with it, which the engine tests for contacts each fixed step.
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class Rigidbody : Component { }

	public class Collision
	{
		internal Collision(GameObject other)
		{
			gameObject = other;
		}

		public GameObject gameObject { get; private set; }
	}

	public class MeshFilter : Component { }

	public static class StaticBatchingUtility
	{
		public static void Combine(GameObject[] gos, GameObject staticBatchRoot) { }
	}

	public static class RenderSettings
	{
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; }
	}

	public struct RaycastHit
	{
		Collider hitCollider;

		internal RaycastHit(Collider collider)
		{
			hitCollider = collider;
		}

		public Collider collider { get { return hitCollider; } }
		public Transform transform { get { return hitCollider == null ? null : hitCollider.transform; } }
	}
}
