// The engine's loop for the stand-in: scenes, the frame and fixed step, message methods, coroutines,
// Invoke, deferred Destroy and Instantiate. Host and the tests drive it; the game's scripts never see it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine.StandIn
{
	public static partial class Engine
	{
		/// <summary>
		/// Game time moves by exactly this much each frame, and a fixed step is just as long, so
		/// each Step runs one FixedUpdate; in Unity, by contrast, a frame's deltaTime follows real
		/// time.
		/// </summary>
		public const float FrameTime = 0.02f;
		// Game time a scene takes to load asynchronously.
		public const float LoadSeconds = 6f;

		public static TextWriter Out = Console.Out;
		public static readonly List<Exception> Errors = new List<Exception>();

		internal static double time;
		public static bool quitting;
		internal static int frame;
		static int fixedSteps;

		static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		static readonly Queue<Action> inputFrames = new Queue<Action>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static List<MonoBehaviour> pending;
		static readonly List<AnimationEvent> animationEvents = new List<AnimationEvent>();

		// A function that a looping animation calls on its object's scripts every interval while it plays.
		class AnimationEvent
		{
			public Behaviour animation;
			public string functionName;
			public float interval;
			public double elapsed;
		}

		class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public Coroutine handle = new Coroutine();
			public object wait;
			public int readyFrame;
			public int readyFixedStep;
			public double resumeAt;
		}

		class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public double next;
			public float rate;
		}

		public static void RegisterScene(string name, Action load)
		{
			scenes[name] = load;
		}

		// Clears every object, routine and setting, as a fresh start of the program.
		public static void Reset()
		{
			// The program before quits: its objects go, with their OnDisable.
			foreach (GameObject root in roots.ToArray())
			{
				DestroyNow(root);
			}
			roots.Clear();
			behaviours.Clear();
			routines.Clear();
			invokes.Clear();
			doomed.Clear();
			loads.Clear();
			inputFrames.Clear();
			Errors.Clear();
			time = 0;
			frame = 0;
			fixedSteps = 0;
			Input.Clear();
			PlayerPrefs.Reload();
			Application.openedURLs.Clear();
			animationEvents.Clear();
			contacts.Clear();
			// A new start has no fog until a scene sets it.
			RenderSettings.fogStartDistance = RenderSettings.fogEndDistance = 0;
			ResetServices();
			quitting = false;
		}

		// A blank scene object at PATH, made with the missing parts of the path.
		public static GameObject Create(string path)
		{
			string[] parts = path.Split('/');
			GameObject root = null;
			foreach (GameObject g in roots)
			{
				if (g.name == parts[0] && !g.destroyed)
				{
					root = g;
					break;
				}
			}
			if (root == null)
			{
				root = new GameObject(parts[0]);
				root.placeholder = true;
			}
			return parts.Length == 1 ? root : root.transform.Find(path.Substring(parts[0].Length + 1)).gameObject;
		}

		// A prefab: a blank object outside the scene, which only Instantiate brings in.
		public static GameObject Asset(string name)
		{
			GameObject g = new GameObject(name, false);
			g.placeholder = true;
			g.asset = true;
			return g;
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames; i++)
			{
				Step();
			}
		}

		public static void Step()
		{
			frame++;
			time += FrameTime;
			if (inputFrames.Count > 0)
			{
				inputFrames.Dequeue()();
			}
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (b.live && !b.started)
				{
					b.started = true;
					object result = Send(b, "Start");
					if (result is IEnumerator)
					{
						StartCoroutine(b, (IEnumerator)result, null);
					}
				}
			}
			while ((fixedSteps + 1) * (double)FrameTime <= time + 1e-9)
			{
				fixedSteps++;
				SendAll("FixedUpdate");
				RunPhysics();
				ResumeRoutines(typeof(WaitForFixedUpdate));
			}
			SendAll("Update");
			ResumeRoutines(null);
			RunInvokes();
			RunAnimationEvents();
			SendAll("LateUpdate");
			ResumeRoutines(typeof(WaitForEndOfFrame));
			Input.EndFrame();
			foreach (KeyValuePair<Object, double> d in doomed.ToArray())
			{
				if (d.Value <= time + 1e-9)
				{
					doomed.Remove(d);
					DestroyNow(d.Key);
				}
			}
			foreach (AsyncOperation op in loads.ToArray())
			{
				op.Advance();
			}
		}

		internal static void QueueInput(params Action[] frames)
		{
			foreach (Action a in frames)
			{
				inputFrames.Enqueue(a);
			}
		}

		// A key goes down for one frame and up the next.
		public static void PressKey(KeyCode key)
		{
			Input.Press(key);
			RunInput();
		}

		// A mouse drag by (dx, dy) pixels from the centre of the screen, over a few frames.
		public static void Drag(float dx, float dy)
		{
			Input.Drag(dx, dy);
			RunInput();
		}

		// The queued frames, and one more for the scripts that act on the frame after.
		static void RunInput()
		{
			while (inputFrames.Count > 0)
			{
				Step();
			}
			Step();
		}

		// A script enabled during the pass is first called in the next one.
		static void SendAll(string message)
		{
			foreach (MonoBehaviour b in behaviours.FindAll(o => o.live && o.started))
			{
				if (b.live)
				{
					Send(b, message);
				}
			}
		}

		// -- Scenes --

		public static void LoadScene(string name, bool additive)
		{
			Action load;
			if (!scenes.TryGetValue(name, out load))
			{
				throw new ArgumentException("Scene '" + name + "' couldn't be loaded: it is not registered");
			}
			if (!additive)
			{
				foreach (GameObject g in roots.ToArray())
				{
					DestroyNow(g);
				}
			}
			List<MonoBehaviour> outer = pending;
			pending = new List<MonoBehaviour>();
			List<MonoBehaviour> loaded = pending;
			try
			{
				// The scene's objects are built here, and its scripts get Awake and OnEnable in
				// the loop below, all before this call returns, whereas Unity's
				// SceneManager.LoadScene completes only in the next frame.
				load();
			}
			finally
			{
				pending = outer;
			}
			foreach (MonoBehaviour b in loaded)
			{
				Refresh(b);
			}
		}

		internal static AsyncOperation LoadSceneAsync(string name, bool additive)
		{
			if (!scenes.ContainsKey(name))
			{
				throw new ArgumentException("Scene '" + name + "' couldn't be loaded: it is not registered");
			}
			AsyncOperation op = new AsyncOperation(name, additive);
			loads.Add(op);
			return op;
		}

		internal static void FinishLoad(AsyncOperation op)
		{
			loads.Remove(op);
			LoadScene(op.sceneName, op.additive);
		}

		// -- Objects --

		internal static GameObject[] Roots { get { return roots.FindAll(g => !g.asset).ToArray(); } }

		internal static void AddRoot(GameObject g)
		{
			if (!roots.Contains(g))
			{
				roots.Add(g);
			}
		}

		internal static void RemoveRoot(GameObject g)
		{
			roots.Remove(g);
		}

		static GameObject Root(GameObject g)
		{
			Transform t = g.transform;
			while (t.parentTransform != null)
			{
				t = t.parentTransform;
			}
			return t.go;
		}

		internal static bool IsStandIn(Type type)
		{
			return type.Assembly == typeof(Engine).Assembly && !type.IsAbstract && typeof(Component).IsAssignableFrom(type);
		}

		internal static void Walk(GameObject g, bool includeInactive, Action<GameObject> action)
		{
			if (!includeInactive && !g.active)
			{
				return;
			}
			action(g);
			foreach (Transform child in g.transform.children.ToArray())
			{
				Walk(child.go, includeInactive, action);
			}
		}

		internal static string PathOf(GameObject g)
		{
			return g.transform.parentTransform == null ? g.name : PathOf(g.transform.parentTransform.go) + "/" + g.name;
		}

		// Active objects only; a relative path matches the end of an object's path.
		internal static GameObject Find(string name)
		{
			bool absolute = name.StartsWith("/");
			string[] parts = name.TrimStart('/').Split('/');
			GameObject found = null;
			foreach (GameObject root in roots.ToArray())
			{
				if (root.asset || root.destroyed)
				{
					continue;
				}
				Walk(root, false, g =>
				{
					if (found == null && g.name == parts[parts.Length - 1] && Matches(g, parts, absolute))
					{
						found = g;
					}
				});
				if (found != null)
				{
					break;
				}
			}
			return found;
		}

		static bool Matches(GameObject g, string[] parts, bool absolute)
		{
			Transform t = g.transform;
			for (int i = parts.Length - 1; i >= 0; i--)
			{
				if (t == null || t.go.name != parts[i])
				{
					return false;
				}
				t = t.parentTransform;
			}
			return !absolute || t == null;
		}

		internal static void Attach(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null)
			{
				return;
			}
			behaviours.Add(b);
			if (pending != null)
			{
				pending.Add(b);
			}
			else
			{
				Refresh(b);
			}
		}

		internal static void Refresh(GameObject g)
		{
			if (pending == null)
			{
				Walk(g, true, o => o.components.ForEach(c => { if (c is MonoBehaviour) Refresh((MonoBehaviour)c); }));
			}
		}

		// Awake, OnEnable and OnDisable as the object's state now asks; an inactive object loses its coroutines.
		internal static void Refresh(MonoBehaviour b)
		{
			if (pending != null || b.destroyed)
			{
				return;
			}
			bool awake = !Root(b.go).asset && b.go.activeInHierarchy;
			if (awake && !b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			bool live = awake && b.awoken && b.enabled;
			if (live != b.live)
			{
				b.live = live;
				Send(b, live ? "OnEnable" : "OnDisable");
			}
			if (!awake)
			{
				routines.RemoveAll(r => r.owner == (object)b);
			}
		}

		internal static void DestroyLater(Object obj, float delay)
		{
			if (!Object.IsNull(obj))
			{
				doomed.Add(new KeyValuePair<Object, double>(obj, time + delay));
			}
		}

		static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj))
			{
				return;
			}
			GameObject g = obj as GameObject;
			if (g != null)
			{
				Walk(g, true, o =>
				{
					foreach (Component c in o.components)
					{
						Retire(c);
					}
					o.destroyed = true;
				});
				g.transform.SetParent(null);
				roots.Remove(g);
				return;
			}
			Component component = obj as Component;
			if (component != null && !(component is Transform))
			{
				Retire(component);
				component.go.components.Remove(component);
			}
			obj.destroyed = true;
		}

		static void Retire(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				// A destroyed script gets OnDisable but never OnDestroy here, unlike Unity, which
				// calls OnDestroy on every script that has awoken.
				if (b.live)
				{
					b.live = false;
					Send(b, "OnDisable");
				}
				behaviours.Remove(b);
				routines.RemoveAll(r => r.owner == (object)b);
				invokes.RemoveAll(i => i.owner == (object)b);
			}
			c.destroyed = true;
		}

		// -- Physics --

		static HashSet<KeyValuePair<Collider, Collider>> contacts = new HashSet<KeyValuePair<Collider, Collider>>();

		// The object with the Rigidbody that a collider moves with, or null.
		static GameObject Body(Collider c)
		{
			for (Transform t = c.transform; t != null; t = t.parentTransform)
			{
				if (t.go.components.Exists(o => o is Rigidbody))
				{
					return t.go;
				}
			}
			return null;
		}

		static void Box(BoxCollider box, out Vector3 centre, out Vector3 extents)
		{
			Transform t = box.transform;
			Vector3 scale = t.lossyScale;
			Quaternion r = t.rotation;
			centre = t.position + r * Vector3.Scale(box.center, scale);
			Vector3 half = Vector3.Scale(box.size, scale) / 2;
			Vector3 ax = r * new Vector3(half.x, 0, 0), ay = r * new Vector3(0, half.y, 0), az = r * new Vector3(0, 0, half.z);
			extents = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
		}

		static bool Overlap(Vector3[] a, Vector3[] b)
		{
			return Math.Abs(a[0].x - b[0].x) <= a[1].x + b[1].x && Math.Abs(a[0].y - b[0].y) <= a[1].y + b[1].y && Math.Abs(a[0].z - b[0].z) <= a[1].z + b[1].z;
		}

		// Boxes that begin to overlap, one of them moving with a Rigidbody, get OnTriggerEnter (a trigger
		// among them) or OnCollisionEnter, on their own objects and on their Rigidbody's.
		static void RunPhysics()
		{
			// Only BoxColliders take part, each as the axis-aligned box that encloses it as
			// turned, so a contact can be found where Unity's exact test finds none; and only the
			// Enter messages are sent, never the Stay and Exit ones that Unity also sends.
			List<BoxCollider> boxes = new List<BoxCollider>();
			foreach (GameObject root in Roots)
			{
				Walk(root, false, g => g.components.ForEach(c => { if (c is BoxCollider) boxes.Add((BoxCollider)c); }));
			}
			Dictionary<BoxCollider, GameObject> bodies = new Dictionary<BoxCollider, GameObject>();
			Dictionary<BoxCollider, Vector3[]> bounds = new Dictionary<BoxCollider, Vector3[]>();
			foreach (BoxCollider box in boxes)
			{
				Vector3 centre, extents;
				Box(box, out centre, out extents);
				bodies[box] = Body(box);
				bounds[box] = new[] { centre, extents };
			}
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			foreach (BoxCollider a in boxes)
			{
				if (bodies[a] == null)
				{
					continue;
				}
				foreach (BoxCollider b in boxes)
				{
					if (bodies[b] == bodies[a] || bodies[b] != null && a.GetInstanceID() > b.GetInstanceID() || !Overlap(bounds[a], bounds[b]))
					{
						continue;
					}
					KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(a, b);
					now.Add(pair);
					if (!contacts.Contains(pair))
					{
						Contact(a, b, bodies[a]);
						Contact(b, a, bodies[b]);
					}
				}
			}
			contacts = now;
		}

		static void Contact(Collider self, Collider other, GameObject body)
		{
			bool trigger = self.isTrigger || other.isTrigger;
			object message = trigger ? (object)other : new Collision(other.go);
			List<Component> receivers = new List<Component>(self.go.components);
			if (body != null && body != self.go)
			{
				receivers.AddRange(body.components);
			}
			foreach (Component c in receivers)
			{
				if (c is MonoBehaviour && ((MonoBehaviour)c).live && !c.destroyed)
				{
					Send((MonoBehaviour)c, trigger ? "OnTriggerEnter" : "OnCollisionEnter", message);
				}
			}
		}

		// -- Instantiate --

		internal static Object Copy(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).go;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields(pair.Key, pair.Value, map);
				}
			}
			roots.Add(copy);
			List<MonoBehaviour> added = new List<MonoBehaviour>();
			Walk(copy, true, o => o.components.ForEach(c => { if (c is MonoBehaviour) added.Add((MonoBehaviour)c); }));
			foreach (MonoBehaviour b in added)
			{
				Attach(b);
			}
			return original is GameObject ? copy : map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(source.name, false);
			g.active = source.active;
			g.placeholder = source.placeholder;
			map[source] = g;
			map[source.transform] = g.transform;
			g.transform.localPosition = source.transform.localPosition;
			g.transform.localEulerAngles = source.transform.localEulerAngles;
			g.transform.localScale = source.transform.localScale;
			if (parent != null)
			{
				g.transform.parentTransform = parent;
				parent.children.Add(g.transform);
			}
			for (int i = 1; i < source.components.Count; i++)
			{
				Component c = (Component)Activator.CreateInstance(source.components[i].GetType(), true);
				c.go = g;
				g.components.Add(c);
				map[source.components[i]] = c;
			}
			foreach (Transform child in source.transform.children)
			{
				CopyTree(child.go, g.transform, map);
			}
			return g;
		}

		// As Unity serializes: public fields and the engine's own state; delegates and private script state start fresh.
		static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
		{
			for (Type t = source.GetType(); t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Unlike Unity, a private field marked SerializeField is not copied. A public
					// field holding a plain class instance, or a collection other than an array or
					// a generic list, gives the copy the very same instance, where Unity builds a
					// new one.
					if (f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType) || !(f.IsPublic || t.Assembly == typeof(Engine).Assembly))
					{
						continue;
					}
					f.SetValue(target, Remap(f.GetValue(source), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (!(o is null))
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
				{
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				}
				return copy;
			}
			if (value is IList && value.GetType().IsGenericType)
			{
				IList list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value)
				{
					list.Add(Remap(item, map));
				}
				return list;
			}
			return value;
		}

		// -- Messages, coroutines and Invoke --

		static MethodInfo Method(Type type, string name, int arguments)
		{
			string key = type.FullName + ":" + name + ":" + arguments;
			MethodInfo found;
			if (!methods.TryGetValue(key, out found))
			{
				for (Type t = type; t != null && found == null; t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && m.GetParameters().Length == arguments)
						{
							found = m;
							break;
						}
					}
				}
				methods[key] = found;
			}
			return found;
		}

		// Calls a message method if the script has one; an exception is logged, as Unity does, and the frame goes on.
		internal static object Send(MonoBehaviour b, string message, params object[] args)
		{
			MethodInfo m = Method(b.GetType(), message, args.Length);
			if (m == null && args.Length > 0)
			{
				m = Method(b.GetType(), message, 0);
				args = new object[0];
			}
			if (m == null)
			{
				return null;
			}
			try
			{
				return m.Invoke(b, args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
				return null;
			}
		}

		internal static void Report(Exception e)
		{
			Errors.Add(e);
			Out.WriteLine("Exception: " + e);
		}

		internal static object Call(MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo m = Method(b.GetType(), name, args.Length);
			if (m == null)
			{
				throw new MissingMethodException(b.GetType().Name, name);
			}
			try
			{
				return m.Invoke(b, args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
				return null;
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (!owner.go.activeInHierarchy)
			{
				Out.WriteLine("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Routine r = new Routine { owner = owner, name = name };
			if (routine == null)
			{
				r.handle.done = true;
				return r.handle;
			}
			r.stack.Push(routine);
			routines.Add(r);
			Advance(r);
			return r.handle;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Routine r in routines.ToArray())
			{
				if (r.owner == (object)owner && r.name == name)
				{
					Stop(r);
				}
			}
		}

		internal static void StopCoroutine(Coroutine handle)
		{
			Routine r = routines.Find(routine => routine.handle == handle);
			if (r != null)
			{
				Stop(r);
			}
		}

		static void Stop(Routine r)
		{
			routines.Remove(r);
			r.handle.done = true;
		}

		static void Advance(Routine r)
		{
			while (true)
			{
				bool more;
				try
				{
					more = r.stack.Peek().MoveNext();
				}
				catch (Exception e)
				{
					Report(e);
					Stop(r);
					return;
				}
				if (!more)
				{
					r.stack.Pop();
					if (r.stack.Count == 0)
					{
						Stop(r);
						return;
					}
					continue;
				}
				object current = r.stack.Peek().Current;
				if (current is IEnumerator)
				{
					r.stack.Push((IEnumerator)current);
					continue;
				}
				r.wait = current;
				r.readyFrame = current is WaitForEndOfFrame ? frame : frame + 1;
				r.readyFixedStep = fixedSteps + 1;
				r.resumeAt = current is WaitForSeconds ? time + ((WaitForSeconds)current).seconds - 1e-9 : 0;
				return;
			}
		}

		// Resumes the coroutines waiting in this part of the frame: after the fixed step, after Update
		// (null, seconds, a load, a request, another coroutine) or at the end of the frame.
		static void ResumeRoutines(Type phase)
		{
			foreach (Routine r in routines.ToArray())
			{
				if (!routines.Contains(r) || !r.owner.live && !r.owner.go.activeInHierarchy)
				{
					continue;
				}
				Type waiting = r.wait is WaitForFixedUpdate || r.wait is WaitForEndOfFrame ? r.wait.GetType() : null;
				if (waiting != phase)
				{
					continue;
				}
				bool ready;
				if (phase == typeof(WaitForFixedUpdate))
				{
					ready = fixedSteps >= r.readyFixedStep;
				}
				else if (phase == typeof(WaitForEndOfFrame))
				{
					ready = frame >= r.readyFrame;
				}
				else if (r.wait is Coroutine)
				{
					ready = ((Coroutine)r.wait).done;
				}
				else if (r.wait is YieldInstruction && !(r.wait is WaitForSeconds))
				{
					ready = !((YieldInstruction)r.wait).keepWaiting;
				}
				else
				{
					ready = frame >= r.readyFrame && time >= r.resumeAt;
				}
				if (ready)
				{
					Advance(r);
				}
			}
		}

		// The scenes' animation clips call functionName every interval seconds while they play.
		public static void AddAnimationEvent(Behaviour animation, string functionName, float interval)
		{
			animationEvents.Add(new AnimationEvent { animation = animation, functionName = functionName, interval = interval });
		}

		static void RunAnimationEvents()
		{
			foreach (AnimationEvent e in animationEvents.ToArray())
			{
				// The function runs every interval while the component is enabled on an active
				// object, whether or not a clip is playing; in Unity an animation event fires at
				// its time in a clip that is playing.
				if (e.animation.destroyed || !e.animation.enabled || !e.animation.go.activeInHierarchy || Root(e.animation.go).asset)
				{
					continue;
				}
				e.elapsed += FrameTime;
				if (e.elapsed + 1e-9 >= e.interval)
				{
					e.elapsed -= e.interval;
					foreach (Component c in e.animation.go.components.ToArray())
					{
						if (c is MonoBehaviour && !c.destroyed)
						{
							Send((MonoBehaviour)c, e.functionName);
						}
					}
				}
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
		{
			invokes.Add(new Invocation { owner = owner, method = method, next = time + delay - 1e-9, rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && i.method == method);
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (time < i.next || !invokes.Contains(i))
				{
					continue;
				}
				i.next += Math.Max(i.rate, FrameTime);
				if (i.owner.live)
				{
					Call(i.owner, i.method);
				}
			}
		}
	}
}
