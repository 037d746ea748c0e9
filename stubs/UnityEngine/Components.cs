// A plain stand-in for the Unity engine: the components and services that src/ calls. They hold
// state only (no sound, no drawing, no physics simulation). Not the engine; see README.md.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		const float aspect = 9f / 16;
		public float orthographicSize = 5;
		public static Camera main { get { return Engine.objects.Where(o => o.tag == "MainCamera").Select(o => o.camera).FirstOrDefault(c => c != null); } }
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			return new Vector3(d.x / (2 * orthographicSize * aspect) + 0.5f, d.y / (2 * orthographicSize) + 0.5f, d.z);
		}
	}

	public class AudioSource : Behaviour
	{
		public bool mute, isPlaying;
		public void Play() { isPlaying = true; }
	}

	public class Animation : Behaviour
	{
		public bool isPlaying;
		public void Play() { isPlaying = true; }
	}

	public class Animator : Behaviour
	{
		/// <summary>An event of the clip that plays at start: eventName is sent to the object's scripts eventTime seconds in.</summary>
		public string eventName;
		public float eventTime;
		internal float played;
		// Made on first use, so clones of a prefab that never set a bool get their own.
		Dictionary<string, bool> bools;
		public void SetBool(string name, bool value) { (bools = bools ?? new Dictionary<string, bool>())[name] = value; }
		public bool GetBool(string name) { return bools != null && bools.ContainsKey(name) && bools[name]; }
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic;
	}

	public class Renderer : Component
	{
		public int sortingOrder;
	}

	/// <summary>A box of the given size around its object's position.</summary>
	public class Collider2D : Behaviour
	{
		public Vector2 size = new Vector2(1, 1);
		public bool isTrigger;
		public Bounds bounds { get { return new Bounds { center = transform.position, size = size }; } }
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class Sprite : Object
	{
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		internal static bool mouseDown, mouseUp;
		internal static KeyCode key;
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static bool GetKeyDown(KeyCode code) { return code == key; }
	}

	/// <summary>Ints saved to a plain text file, key and value a line, as they change.</summary>
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values()
		{
			return values = values ?? (File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(l => l[0], l => int.Parse(l[1])) : new Dictionary<string, int>());
		}
		public static int GetInt(string key) { int value; Values().TryGetValue(key, out value); return value; }
		public static bool HasKey(string key) { return Values().ContainsKey(key); }
		public static void SetInt(string key, int value) { Values()[key] = value; Save(); }
		public static void DeleteAll() { Values().Clear(); Save(); }
		static void Save() { File.WriteAllLines(file, values.Select(v => v.Key + "\t" + v.Value)); }
	}

	public enum SystemLanguage { English, French, German, Italian, Russian, Spanish, Ukrainian, Unknown }

	public static class Application
	{
		public static int loadedLevel;
		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo c = CultureInfo.CurrentUICulture;
				SystemLanguage language;
				return Enum.TryParse((c.IsNeutralCulture ? c : c.Parent).EnglishName, out language) ? language : SystemLanguage.Unknown;
			}
		}
		public static void LoadLevel(string name) { Engine.nextLevel = Engine.levels.FindIndex(l => l.name == name); }
		public static void LoadLevel(int index) { Engine.nextLevel = index; }
		public static void Quit() { Engine.quit = true; }
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public static class Resources
	{
		/// <summary>Resources/&lt;path&gt;.&lt;extension&gt; beside the program as a TextAsset, or null.</summary>
		public static Object Load(string path)
		{
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(full);
			string found = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault() : null;
			return found == null ? null : new TextAsset { name = Path.GetFileName(full), text = File.ReadAllText(found) };
		}
	}

	public static class Debug
	{
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem
	{
		public static EventSystem current = new EventSystem();
		internal static bool overUI;
		public bool IsPointerOverGameObject(int pointerId) { return overUI; }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
		/// <summary>What the scene wires to a click; the host calls it.</summary>
		public Action onClick;
	}
}
