// Stand-in for the Unity engine's Resources, PlayerPrefs and immediate-mode GUI for this project.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public sealed class Resources
	{
		internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();

		// path without extension, names matched regardless of case; null when there is no such file.
		public static Object Load(string path)
		{
			string key = path.Replace('\\', '/').Trim('/').ToLowerInvariant();
			Object o;
			if (cache.TryGetValue(key, out o) && o != null) return o;
			string file = Find(Engine.ResourcesFolder, key);
			if (file == null) return null;
			string name = Path.GetFileNameWithoutExtension(file);
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".png": case ".jpg": case ".jpeg":
					// Textures are named by their path under the resources folder without
					// extension, such as graphics/bonus/freez-time, while Unity names a loaded
					// asset after its file alone.
					string rel = Path.GetRelativePath(Engine.ResourcesFolder, file).Replace('\\', '/');
					o = new Texture2D { name = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length) };
					break;
				case ".wav": case ".ogg": case ".mp3": o = new AudioClip { name = name }; break;
				case ".ttf": case ".otf": o = new Font { name = name }; break;
				case ".prefab": o = LoadPrefab(file, name); break;
				default: return null;
			}
			cache[key] = o;
			return o;
		}

		static string Find(string folder, string key)
		{
			if (!Directory.Exists(folder)) return null;
			string[] parts = key.Split('/');
			for (int i = 0; i < parts.Length - 1 && folder != null; i++)
				folder = Array.Find(Directory.GetDirectories(folder), d => Path.GetFileName(d).ToLowerInvariant() == parts[i]);
			if (folder == null) return null;
			string last = parts[parts.Length - 1];
			foreach (string f in Directory.GetFiles(folder))
				if (Path.GetFileNameWithoutExtension(f).ToLowerInvariant() == last && !f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) return f;
			return null;
		}

		// The stand-in's prefab: the component class names, one per line. The object stays out of the scene.
		static GameObject LoadPrefab(string file, string name)
		{
			GameObject g = new GameObject(name, true);
			foreach (string line in File.ReadAllLines(file))
			{
				string n = line.Trim();
				if (n.Length == 0 || n.StartsWith("#") || n.StartsWith("//")) continue;
				Type t = Engine.FindType(n);
				if (t == null) Debug.Log("Prefab " + name + ": class '" + n + "' not found");
				else if (g.GetComponent(t) == null) g.AddComponentOfType(t);
			}
			return g;
		}
	}

	public sealed class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath { get { return Path.Combine(Engine.DataFolder, "PlayerPrefs.json"); } }
		internal static void Reload() { values = null; }
		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				return values;
			}
		}
		// Each value is kept with its kind: i:, f: or s:.
		static string Get(string key, string kind) { string v; return Values.TryGetValue(key, out v) && v.StartsWith(kind) ? v.Substring(2) : null; }
		/// <summary>
		/// Every set writes the file at once, while Unity keeps changes in memory until Save is
		/// called or the application quits.
		/// </summary>
		static void Set(string key, string kind, string value) { Values[key] = kind + value; Save(); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v = Get(key, "i:"); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static void SetInt(string key, int value) { Set(key, "i:", value.ToString(CultureInfo.InvariantCulture)); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { string v = Get(key, "f:"); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Set(key, "f:", value.ToString("R", CultureInfo.InvariantCulture)); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, "s:") ?? defaultValue; }
		public static void SetString(string key, string value) { Set(key, "s:", value ?? ""); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void Save()
		{
			Directory.CreateDirectory(Engine.DataFolder);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}
	}

	public class GUIStyleState
	{
		Texture2D _background;
		Color _textColor = new Color(0, 0, 0, 1);
		public Texture2D background { get { return _background; } set { _background = value; } }
		public Color textColor { get { return _textColor; } set { _textColor = value; } }
	}

	public class GUIStyle
	{
		TextAnchor _alignment;
		Font _font;
		int _fontSize;
		GUIStyleState _normal = new GUIStyleState();
		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			if (other == null) return;
			_alignment = other._alignment; _font = other._font; _fontSize = other._fontSize;
			_normal = new GUIStyleState { background = other._normal.background, textColor = other._normal.textColor };
		}
		public TextAnchor alignment { get { return _alignment; } set { _alignment = value; } }
		public Font font { get { return _font; } set { _font = value; } }
		public int fontSize { get { return _fontSize; } set { _fontSize = value; } }
		public GUIStyleState normal { get { return _normal; } }
	}

	// Records what OnGUI draws; GUI rectangles run down from the top of the screen.
	public class GUI
	{
		public class DrawnItem
		{
			public string kind;
			public Rect rect;
			public string text;
		}

		// What was drawn on the last frame.
		public static List<DrawnItem> Drawn = new List<DrawnItem>();
		static List<DrawnItem> current = new List<DrawnItem>();

		internal static void BeginFrame() { current = new List<DrawnItem>(); }
		internal static void EndFrame() { Drawn = current; }
		static void Add(string kind, Rect rect, string text) { current.Add(new DrawnItem { kind = kind, rect = rect, text = text }); }

		public static bool Button(Rect position, string text) { return Button(position, text, null); }
		// True on the frame the mouse is released inside it.
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			// The style is ignored, and a release inside the rectangle is enough here; Unity's
			// button also needs the press to have started on it.
			Add("Button", position, text);
			Vector3 m = Input.mousePosition;
			return Input.GetMouseButtonUp(0) && position.Contains(m.x, Screen.height - m.y);
		}
		public static void Label(Rect position, string text, GUIStyle style) { Add("Label", position, text); }
		public static void Box(Rect position, string text) { Add("Box", position, text); }
		public static void DrawTexture(Rect position, Texture image) { Add("Texture", position, image == null ? null : image.name); }
	}
}
