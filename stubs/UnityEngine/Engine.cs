// Stand-in for the Unity engine's player loop (scene, frames, destroy, scene loading, Instantiate) for this project,
// with the small surface the host and the tests drive it through.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		static List<GameObject> objects = new List<GameObject>();
		static List<Object> toDestroy = new List<Object>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static string pendingLoad, dataFolder, resourcesFolder;
		static bool quitPending;
		static double clock;
		internal static int frame;
		static GameObject mouseTarget;

		public static float FrameTime = 1f / 30f;
		public static bool QuitRequested { get; private set; }

		// Where PlayerPrefs (and other stand-ins) keep their files.
		public static string DataFolder
		{
			get { return dataFolder ?? (dataFolder = Path.Combine(Directory.GetCurrentDirectory(), "data")); }
			set { dataFolder = value; PlayerPrefs.Reload(); }
		}
		public static string ResourcesFolder
		{
			get { return resourcesFolder ?? (resourcesFolder = FindResources()); }
			set { resourcesFolder = value; Resources.cache.Clear(); }
		}
		// Also from where this file was built, for builds kept outside the tree.
		static string FindResources([CallerFilePath] string source = "")
		{
			foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory(), Path.GetDirectoryName(source) })
				for (DirectoryInfo d = string.IsNullOrEmpty(start) ? null : new DirectoryInfo(start); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "Resources")) && Directory.Exists(Path.Combine(d.FullName, "src")))
						return Path.Combine(d.FullName, "Resources");
			return Path.Combine(Directory.GetCurrentDirectory(), "Resources");
		}

		public static IEnumerable<GameObject> Objects { get { return objects.FindAll(g => !g.destroyed); } }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		// Right away: the objects not kept by DontDestroyOnLoad go, then the scene is built.
		public static void LoadScene(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build)) { Debug.Log("Level '" + name + "' couldn't be loaded because it is not registered"); return; }
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.transform._parent == null && !g.dontDestroy) DestroyNow(g);
			build();
		}

		public static Camera CreateMainCamera()
		{
			GameObject g = new GameObject("Main Camera");
			g.transform.position = new Vector3(0, 0, -10);
			return g.AddComponent<Camera>();
		}

		public static void Run(float seconds)
		{
			double end = clock + seconds - 1e-6;
			while (clock < end && !QuitRequested) Step();
		}

		// One frame of the player loop.
		public static void Step()
		{
			Time.time = (float)clock;
			// Time.deltaTime is always FrameTime here, unlike Unity, where it is the measured
			// length of the last frame.
			Time.deltaTime = FrameTime;
			Input.BeginFrame();
			MouseEvents();
			List<MonoBehaviour> live = Behaviours();
			foreach (MonoBehaviour mb in live) if (Alive(mb) && !mb.started) { mb.started = true; mb.Send("Start"); }
			live.RemoveAll(mb => !mb.started);
			// FixedUpdate runs exactly once per frame here, unlike Unity, where it runs once for
			// each fixed timestep that fits in the frame, which can be none or several.
			Call(live, "FixedUpdate");
			Call(live, "Update");
			foreach (MonoBehaviour mb in live)
				if (Alive(mb) && mb.coroutines != null)
					foreach (Coroutine c in mb.coroutines.ToArray()) { if (c.frame != frame) c.Resume(); if (c.done) mb.coroutines.Remove(c); }
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.activeInHierarchy)
					foreach (Component c in g.components.ToArray()) if (c is Animation && !c.destroyed) ((Animation)c).Tick(FrameTime);
			Call(live, "LateUpdate");
			GUI.BeginFrame();
			Call(Behaviours(), "OnGUI");
			GUI.EndFrame();
			EndOfFrame();
			clock += FrameTime;
			frame++;
			Time.time = (float)clock;
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.activeInHierarchy)
					foreach (Component c in g.components) if (c is MonoBehaviour && !c.destroyed) list.Add((MonoBehaviour)c);
			return list;
		}
		static bool Alive(MonoBehaviour mb) { return !mb.destroyed && mb.go != null && !mb.go.destroyed && mb.go.activeInHierarchy; }
		static void Call(List<MonoBehaviour> list, string message) { foreach (MonoBehaviour mb in list) if (Alive(mb)) mb.Send(message); }

		static void EndOfFrame()
		{
			while (toDestroy.Count > 0)
			{
				Object o = toDestroy[0];
				toDestroy.RemoveAt(0);
				DestroyNow(o);
			}
			if (quitPending)
			{
				quitPending = false;
				pendingLoad = null;
				foreach (GameObject g in objects.ToArray()) if (!g.destroyed && g.transform._parent == null) DestroyNow(g);
				QuitRequested = true;
			}
			if (pendingLoad != null) { string n = pendingLoad; pendingLoad = null; LoadScene(n); }
		}

		// Everything goes right away; Time back to 0; input and the GUI list cleared. Registered scenes stay.
		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) if (!g.destroyed && g.transform._parent == null) DestroyNow(g);
			objects.Clear();
			toDestroy.Clear();
			pendingLoad = null;
			quitPending = false;
			QuitRequested = false;
			mouseTarget = null;
			clock = 0;
			Time.time = 0f;
			Time.deltaTime = 0f;
			Input.Clear();
			GUI.Drawn = new List<GUI.DrawnItem>();
		}

		internal static void RequestLoad(string name) { pendingLoad = name; }
		internal static void RequestQuit() { quitPending = true; }
		internal static void Register(GameObject g) { objects.Add(g); }
		internal static void MarkForDestroy(Object o) { if (!toDestroy.Contains(o)) toDestroy.Add(o); }

		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			GameObject g = o as GameObject;
			if (g != null)
			{
				foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in g.components.ToArray()) DestroyComponent(c);
				if (g.transform._parent != null) g.transform._parent.children.Remove(g.transform);
				g.transform._parent = null;
				g.transform.destroyed = true;
				g.destroyed = true;
				objects.Remove(g);
				return;
			}
			Component comp = o as Component;
			if (comp is Transform) return;
			if (comp != null) { DestroyComponent(comp); if (comp.go != null) comp.go.components.Remove(comp); return; }
			o.destroyed = true;
		}
		static void DestroyComponent(Component c)
		{
			if (c.destroyed || c is Transform) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !c.go.isAsset)
			{
				mb.DoDisable();
				if (mb.awoken) mb.Send("OnDestroy");
			}
			c.destroyed = true;
		}

		internal static void LogException(Object where, string callback, Exception e)
		{
			Console.WriteLine("Exception in " + (where == null ? "?" : where.GetType().Name) + "." + callback + ": " + e);
		}

		static Dictionary<string, Type> types = new Dictionary<string, Type>();
		// A class by name (or full name) across all loaded assemblies.
		internal static Type FindType(string name)
		{
			Type found;
			if (types.TryGetValue(name, out found)) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] all;
				try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types; }
				foreach (Type t in all)
					if (t != null && (t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t)) { found = t; if (t.FullName == name) break; }
				if (found != null) break;
			}
			if (found != null) types[name] = found;
			return found;
		}

		// A class without a parameterless constructor is still made, with its engine base set up.
		internal static Component Create(Type t)
		{
			const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			ConstructorInfo ctor = t.GetConstructor(any, null, Type.EmptyTypes, null);
			if (ctor != null)
			{
				try { return (Component)ctor.Invoke(null); }
				catch (TargetInvocationException e) { LogException(null, t.Name + "()", e.InnerException); }
			}
			object o = RuntimeHelpers.GetUninitializedObject(t);
			for (Type b = t.BaseType; b != null; b = b.BaseType)
			{
				ConstructorInfo bc = b.GetConstructor(any, null, Type.EmptyTypes, null);
				if (bc != null) { bc.Invoke(o, null); break; }
			}
			return (Component)o;
		}

		static MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		// Instantiate: an object with its children and components (fields copied, references inside the copy remapped).
		internal static Object Clone(Object original)
		{
			if (original == null) return null;
			if (original is Material) return new Material((Material)original) { name = original.name + "(Clone)" };
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).go : null);
			if (src == null) { Object copy = (Object)memberwiseClone.Invoke(original, null); copy.name = original.name + "(Clone)"; return copy; }
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<GameObject> made = new List<GameObject>();
			GameObject root = CloneTree(src, null, map, made);
			root.name = src.name + "(Clone)";
			foreach (GameObject g in made)
				foreach (Component c in g.components)
					for (Type t = c.GetType(); t != null && t != typeof(Object); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						{
							if (f.FieldType.IsValueType || f.Name == "go") continue;
							object v = f.GetValue(c), to;
							if (v != null && map.TryGetValue(v, out to)) f.SetValue(c, to);
						}
			foreach (GameObject g in made) if (g.activeInHierarchy) g.ActivationChanged(true);
			return original is Component ? map[original] as Object : root;
		}
		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<GameObject> made)
		{
			GameObject g = new GameObject(src.name);
			g.active = src.active;
			map[src] = g;
			map[src.transform] = g.transform;
			made.Add(g);
			Transform t = g.transform;
			t.lpos = src.transform.lpos;
			t.lrot = src.transform.lrot;
			t.lscale = src.transform.lscale;
			if (parent != null) { t._parent = parent; parent.children.Add(t); }
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)memberwiseClone.Invoke(c, null);
				copy.go = g;
				MonoBehaviour mb = copy as MonoBehaviour;
				if (mb != null) { mb.awoken = mb.started = mb.enabledNow = false; mb.coroutines = new List<Coroutine>(); }
				if (copy is Renderer) ((Renderer)copy).AfterClone();
				if (copy is Animation) ((Animation)copy).AfterClone();
				g.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, t, map, made);
			return g;
		}

		// Mouse down/up over a collider (ray from the main camera) sends OnMouseDown, OnMouseUp and OnMouseUpAsButton.
		static void MouseEvents()
		{
			if (Input.GetMouseButtonDown(0))
			{
				mouseTarget = Raycast(Input.mousePosition);
				if (mouseTarget != null) SendAll(mouseTarget, "OnMouseDown");
			}
			if (Input.GetMouseButtonUp(0))
			{
				GameObject target = mouseTarget;
				mouseTarget = null;
				if (target == null) return;
				SendAll(target, "OnMouseUp");
				if (Raycast(Input.mousePosition) == target) SendAll(target, "OnMouseUpAsButton");
			}
		}
		static void SendAll(GameObject g, string message)
		{
			foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour && !c.destroyed) ((MonoBehaviour)c).Send(message);
		}

		// The nearest active object whose enabled collider box (its mesh's bounds, else a unit cube) the ray meets.
		internal static GameObject Raycast(Vector3 screen)
		{
			Camera cam = Camera.main;
			if (cam == null) return null;
			Vector3 origin = cam.transform.position;
			Vector3 dir = Vector3.Sub(cam.ScreenToWorldPoint(new Vector3(screen.x, screen.y, 1f)), origin);
			GameObject best = null;
			float bestT = float.MaxValue;
			foreach (GameObject g in objects)
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				Collider col = g.collider;
				if (col == null || !col.enabled) continue;
				MeshFilter mf = g.GetComponent<MeshFilter>();
				Vector3 min, max;
				if (mf == null || mf.meshOrNull == null || !mf.meshOrNull.Bounds(out min, out max)) { min = new Vector3(-.5f, -.5f, -.5f); max = new Vector3(.5f, .5f, .5f); }
				Vector3 o = g.transform.InverseTransformPoint(origin), d = g.transform.InverseTransformVector(dir);
				float t0 = 0f, t1 = float.MaxValue;
				bool hit = true;
				for (int i = 0; i < 3 && hit; i++)
				{
					if (Math.Abs(d[i]) < 1e-9f) { hit = o[i] >= min[i] && o[i] <= max[i]; continue; }
					float a = (min[i] - o[i]) / d[i], b = (max[i] - o[i]) / d[i];
					t0 = Math.Max(t0, Math.Min(a, b));
					t1 = Math.Min(t1, Math.Max(a, b));
					hit = t0 <= t1;
				}
				if (hit && t0 < bestT) { bestT = t0; best = g; }
			}
			return best;
		}
	}

	public sealed class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public sealed class Debug
	{
		public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
	}

	public sealed class Application
	{
		// At the end of the frame.
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		public static void Quit() { Engine.RequestQuit(); }
	}

	public sealed class Screen
	{
		/// <summary>
		/// The screen size is fixed at 1920x1080 until SetSize changes it, unlike Unity, where
		/// Screen.width and Screen.height report the actual display or window.
		/// </summary>
		static int w = 1920, h = 1080;
		public static int width { get { return w; } }
		public static int height { get { return h; } }
		public static void SetSize(int width, int height) { w = width; h = height; }
	}

	public struct Touch
	{
		Vector2 _position;
		TouchPhase _phase;
		public Touch(Vector2 position, TouchPhase phase) { _position = position; _phase = phase; }
		public Vector2 position { get { return _position; } }
		public TouchPhase phase { get { return _phase; } }
	}

	public sealed class Input
	{
		struct MouseState { internal Vector3 pos; internal bool pressed; }
		static Queue<MouseState> queued = new Queue<MouseState>();
		static MouseState now, latest;
		static bool down, up;
		static HashSet<KeyCode> keysNext = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();
		static Touch[] _touches = new Touch[0];

		/// <summary>
		/// Only button 0 is ever reported; in this stub, buttons 1 and 2 always give false for
		/// held, down and up, unlike Unity, which reads them.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && now.pressed; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static Vector3 mousePosition { get { return now.pos; } }
		public static int touchCount { get { return _touches.Length; } }
		public static Touch[] touches { get { return (Touch[])_touches.Clone(); } }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		// Stays until changed; a press or release set between two frames is seen on a frame of its own.
		public static void SetMouse(Vector3 screenPos, bool pressed)
		{
			if (pressed != latest.pressed || queued.Count == 0) queued.Enqueue(new MouseState { pos = screenPos, pressed = pressed });
			else { MouseState[] q = queued.ToArray(); q[q.Length - 1].pos = screenPos; queued = new Queue<MouseState>(q); }
			latest = new MouseState { pos = screenPos, pressed = pressed };
		}
		// Down for the next frame only.
		public static void PressKey(KeyCode key) { keysNext.Add(key); }
		// Stays until changed.
		public static void SetTouches(params Touch[] touches) { _touches = touches == null ? new Touch[0] : (Touch[])touches.Clone(); }

		internal static void BeginFrame()
		{
			MouseState next = queued.Count > 0 ? queued.Dequeue() : now;
			down = next.pressed && !now.pressed;
			up = !next.pressed && now.pressed;
			now = next;
			keysDown = keysNext;
			keysNext = new HashSet<KeyCode>();
		}
		internal static void Clear()
		{
			queued.Clear();
			now = latest = new MouseState();
			down = up = false;
			keysNext.Clear();
			keysDown.Clear();
			_touches = new Touch[0];
		}
	}
}
