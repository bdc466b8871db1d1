// Stand-in for the Unity engine's static services (UnityEngine): Time, Input, Screen, Application, PlayerPrefs (kept in
// a file), Resources (text assets from the game's Resources folder, blank art), Debug, the
// inspector attributes, and a device's Android interop and network (WWW), which are not here and answer as such.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;

		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
			realtimeSinceStartup += dt;
			frameCount++;
		}
		internal static void Reset() { time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0f; frameCount = 0; timeScale = 1f; }
	}

	public enum TouchPhase { Began, Moved }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		Escape = 27,
		A = 97,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>(), _held = new HashSet<KeyCode>(), _up = new HashSet<KeyCode>();
		static readonly List<KeyCode> _queued = new List<KeyCode>();
		static Touch[] _touches = new Touch[0], _queuedTouches = new Touch[0];

		public static Vector3 acceleration { get; internal set; }
		public static Touch[] touches { get { return (Touch[])_touches.Clone(); } }
		public static int touchCount { get { return _touches.Length; } }
		public static bool GetKey(KeyCode key) { return _held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return _up.Contains(key); }

		internal static void QueueKey(KeyCode key) { _queued.Add(key); }
		internal static void QueueTouches(Touch[] touches) { _queuedTouches = touches ?? new Touch[0]; }
		internal static void BeginFrame()
		{
			_up.Clear();
			_up.UnionWith(_held);
			_held.Clear();
			_down.Clear();
			_down.UnionWith(_queued);
			_held.UnionWith(_queued);
			_up.ExceptWith(_held);
			_queued.Clear();
			_touches = _queuedTouches;
			_queuedTouches = new Touch[0];
		}
		internal static void Reset() { _down.Clear(); _held.Clear(); _up.Clear(); _queued.Clear(); _touches = _queuedTouches = new Touch[0]; acceleration = Vector3.zero; }
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 480;
		public static int height { get; internal set; } = 800;
		public static float dpi { get; internal set; } = 240f;
	}

	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, Unknown
	}

	public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

	public static class Application
	{
		/// <summary>The game's builds run on Android phones.</summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		/// <summary>The machine's own language: its UI culture's (LANG sets it), Unknown for one the engine does not name.</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				SystemLanguage l;
				string name = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
				return Enum.TryParse(System.Globalization.CultureInfo.GetCultureInfo(name).EnglishName, out l) ? l : SystemLanguage.Unknown;
			}
		}
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; } = -1;

		/// <summary>The licence check of the engine: a check is available, and this copy is never genuine.</summary>
		public static bool genuineCheckAvailable { get { return true; } }
		public static bool genuine { get { return false; } }

		public static string persistentDataPath { get { Directory.CreateDirectory(Host.dataPath); return Host.dataPath; } }

		public static void LoadLevel(string name) { Host.RequestScene(name); }
		public static AsyncOperation LoadLevelAsync(string name) { return Host.RequestScene(name); }

		/// <summary>A phone would open the browser or store; here the address is logged.</summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		public static void Quit() { Host.Quit(); }
		/// <summary>No renderer here: the screenshot is a blank file.</summary>
		public static void CaptureScreenshot(string filename, int superSize)
		{
			File.WriteAllBytes(Path.Combine(persistentDataPath, Path.GetFileName(filename)), new byte[0]);
		}
	}

	/// <summary>Key/value settings kept in a file under Host.dataPath, so a second start reads what the first saved.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> _values;
		static string FilePath { get { return Path.Combine(Host.dataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (_values == null) Reload();
				return _values;
			}
		}

		internal static void Reload()
		{
			_values = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			foreach (JsonProperty p in JsonDocument.Parse(File.ReadAllText(FilePath)).RootElement.EnumerateObject())
			{
				JsonElement e = p.Value;
				string kind = e.GetProperty("t").GetString();
				if (kind == "i") _values[p.Name] = e.GetProperty("v").GetInt32();
				else if (kind == "f") _values[p.Name] = e.GetProperty("v").GetSingle();
				else _values[p.Name] = e.GetProperty("v").GetString();
			}
		}

		public static void Save()
		{
			Directory.CreateDirectory(Host.dataPath);
			var doc = Values.ToDictionary(p => p.Key, p => (object)new Dictionary<string, object> {
				{ "t", p.Value is int ? "i" : p.Value is float ? "f" : "s" }, { "v", p.Value } });
			File.WriteAllText(FilePath, JsonSerializer.Serialize(doc));
		}

		static void Set(string key, object value) { Values[key] = value; Save(); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
	}

	public static class Resources
	{
		static readonly string[] _textExtensions = { ".txt", ".xml", ".json", ".bytes", ".csv", ".html", ".htm", ".yaml" };
		static readonly Dictionary<string, Object> _placeholders = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		/// <summary>A text file of the Resources folder, else a blank placeholder of the asked art type with that
		/// name; null when nothing fits.</summary>
		public static Object Load(string path, Type type)
		{
			Object found;
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				foreach (string ext in _textExtensions)
				{
					string file = Path.Combine(Host.resourcesPath, path + ext);
					if (File.Exists(file)) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
				}
			}
			if (type == typeof(Object) || type == typeof(TextAsset) || type.IsAbstract || type.IsSubclassOf(typeof(Component)) || type == typeof(GameObject))
				return null;
			string key = type.FullName + ":" + path;
			if (!_placeholders.TryGetValue(key, out found))
			{
				found = (Object)Activator.CreateInstance(type, true);
				found.name = Path.GetFileName(path);
				_placeholders[key] = found;
			}
			return found;
		}
	}

	public static class Debug
	{
		/// <summary>Where the log goes; the console by default.</summary>
		public static TextWriter output = Console.Error;

		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			string prefix = type == LogType.Log ? "" : type.ToString().ToUpperInvariant() + ": ";
			output.WriteLine(prefix + text);
		}
		public static void Log(object message) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogException(Exception e) { Write(LogType.Exception, e); }
	}

	// ---- inspector attributes ----

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string name) { }
	}
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	// ---- a device's Java classes and the network: not here ----

	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}

	/// <summary>A Java object of the phone; this device has no such class, so making one throws as the phone does.</summary>
	public class AndroidJavaObject : IDisposable
	{
		protected AndroidJavaObject() { }
		public T CallStatic<T>(string methodName, params object[] args) { throw new AndroidJavaException("java.lang.NoSuchMethodError: " + methodName); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
		}
	}

	/// <summary>A web request; there is no network here, so every request ends at once with an error.</summary>
	public class WWW : IDisposable
	{
		public string url { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public Texture2D texture { get { return new Texture2D(2, 2); } }
		public WWW(string url)
		{
			this.url = url;
			error = "Could not resolve host: no network";
		}
		public void Dispose() { }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	/// <summary>Apple's Game Center; the game's builds are for Android, so nothing of it is used.</summary>
	public class GameCenterPlatform { }
}
