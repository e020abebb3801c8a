// What Host does as a player: a tap on an NGUI button and a read of the labels and sprites on screen.
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
	public static partial class Engine
	{
		// The active object at PATH, or with PATH#N the Nth of those that match, counting from 1.
		static GameObject FindNth(string path)
		{
			int hash = path.LastIndexOf('#');
			int n;
			if (hash < 0 || !int.TryParse(path.Substring(hash + 1), out n))
			{
				return Find(path);
			}
			string[] parts = path.Substring(0, hash).TrimStart('/').Split('/');
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject root in Roots)
			{
				Walk(root, false, g => { if (g.name == parts[parts.Length - 1] && Matches(g, parts, path.StartsWith("/"))) found.Add(g); });
			}
			return n >= 1 && n <= found.Count ? found[n - 1] : null;
		}

		// NGUI points UICamera.lastHit at the collider, then sends OnPress(true), OnPress(false) and OnClick.
		public static string Click(string path)
		{
			GameObject go = FindNth(path);
			if (go == null)
			{
				return "click: no active object at " + path;
			}
			Collider collider = go.GetComponent<Collider>() ?? go.AddComponent<BoxCollider>();
			// A disabled collider is not hit, so it takes no tap.
			if (!collider.enabled)
			{
				return "click: " + path + " takes no taps";
			}
			UICamera.lastHit = new RaycastHit(collider);
			foreach (object[] message in new[] { new object[] { "OnPress", true }, new object[] { "OnPress", false }, new object[] { "OnClick" } })
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour && !c.destroyed)
					{
						Send((MonoBehaviour)c, (string)message[0], message.Length > 1 ? new[] { message[1] } : new object[0]);
					}
				}
			}
			return null;
		}

		// One line per active object under PATH with an enabled label (its text) or sprite (its name).
		public static List<string> Show(string path)
		{
			List<string> lines = new List<string>();
			GameObject top = FindNth(path);
			if (top == null)
			{
				lines.Add("show: no active object at " + path);
				return lines;
			}
			Walk(top, false, g =>
			{
				foreach (Component c in g.components)
				{
					if (c is UILabel && ((UILabel)c).enabled)
					{
						lines.Add(PathOf(g) + ": \"" + ((UILabel)c).text + "\"");
					}
					else if (c is UISprite && ((UISprite)c).enabled)
					{
						lines.Add(PathOf(g) + ": [" + ((UISprite)c).spriteName + "]");
					}
				}
			});
			return lines;
		}
	}
}
