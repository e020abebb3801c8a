// Stand-in for Unity's camera, animator, physics queries and the types the scripts only name. Nothing
// is drawn: a camera maps world x and y to the screen around its centre.
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public float farClipPlane = 1000;
		public Rect rect = new Rect(0, 0, 1, 1);

		// The first camera on an active object.
		public static Camera main
		{
			get
			{
				Camera found = null;
				foreach (GameObject root in Engine.Roots)
				{
					Engine.Walk(root, false, g => { if (found == null) found = g.transform.GetComponents<Camera>().Length > 0 ? g.transform.GetComponents<Camera>()[0] : null; });
				}
				return found;
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = position - transform.position;
			return new Vector3(p.x + Screen.width / 2f, p.y + Screen.height / 2f, p.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray();
		}
	}

	public struct Ray { }

	// A curve through its keys' values, straight between them.
	public class AnimationCurve
	{
		float startTime, startValue, endTime = 1, endValue = 1;

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve { startTime = timeStart, startValue = valueStart, endTime = timeEnd, endValue = valueEnd };
		}

		public float Evaluate(float time)
		{
			return Mathf.Lerp(startValue, endValue, (time - startTime) / (endTime - startTime));
		}
	}

	public static class Physics
	{
		// Nothing is hit: the stand-in has no meshes to cast against.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			return false;
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public float xMin { get { return x; } }
		public float xMax { get { return x + width; } }
		public float yMin { get { return y; } }
		public float yMax { get { return y + height; } }

		public static bool operator ==(Rect a, Rect b) { return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height; }
		public static bool operator !=(Rect a, Rect b) { return !(a == b); }
		public override bool Equals(object o) { return o is Rect && this == (Rect)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ width.GetHashCode() ^ height.GetHashCode(); }
	}

	public struct Bounds { }


	// Nothing moves: states and triggers are recorded.
	public class Animator : Behaviour
	{
		internal readonly List<string> played = new List<string>();

		public float speed = 1;

		public void Play(string stateName)
		{
			played.Add(stateName);
		}

		public void SetTrigger(string name)
		{
			played.Add(name);
		}

		public void StartPlayback() { }
	}
}
