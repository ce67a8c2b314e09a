// Stands in for Unity's static services: Time, Input, KeyCode, Screen, Debug, Application, PlayerPrefs,
// Resources, SceneManager, and the Android bridge (AndroidJavaClass/AndroidJavaObject).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		static float _timeScale = 1f;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		internal static float realTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale { get { return _timeScale; } set { _timeScale = value; } }
		/// <summary>
		/// Takes any dt as given, whereas Unity caps deltaTime at Time.maximumDeltaTime.
		/// </summary>
		internal static void Advance(float dt)
		{
			realTime += dt;
			deltaTime = dt * _timeScale;
			time += deltaTime;
			frameCount++;
		}
		internal static void Reset() { time = deltaTime = realTime = 0f; frameCount = 0; _timeScale = 1f; }
	}

	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		internal static void Press(KeyCode key) { pressed.Add(key); }
		internal static void BeginFrame() { down.UnionWith(pressed); pressed.Clear(); }
		internal static void EndFrame() { down.Clear(); }
		internal static void Reset() { pressed.Clear(); down.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
	}

	public static class Application
	{
		static string _persistent;
		/// <summary>
		/// Comes from the PERSISTENT_DATA_PATH environment variable, or else a PersistentData
		/// folder beside the binaries, and is fixed on the first read; Unity's is a per-platform
		/// folder it picks itself.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				if (_persistent == null)
				{
					string env = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
					_persistent = string.IsNullOrEmpty(env) ? Path.Combine(AppContext.BaseDirectory, "PersistentData") : env;
				}
				return _persistent;
			}
			internal set { _persistent = value; }
		}
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static void LoadLevel(string name) { EngineHost.pendingScene = name; }
		/// <summary>At the end of the frame: OnApplicationQuit to all, then EngineHost.QuitRequested.</summary>
		public static void Quit() { EngineHost.quitPending = true; }
	}

	// Kept in a file "PlayerPrefs.txt" under persistentDataPath, one "type<TAB>key<TAB>value" a line, written on each change.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> data;
		static Dictionary<string, object> Data { get { if (data == null) Load(); return data; } }
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Load()
		{
			data = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string v = Unescape(p[2]);
				data[Unescape(p[1])] = p[0] == "i" ? (object)int.Parse(v, CultureInfo.InvariantCulture) : v;
			}
		}
		/// <summary>
		/// Rewrites the whole file on every Set and DeleteKey, whereas Unity keeps changes in
		/// memory until PlayerPrefs.Save or quit.
		/// </summary>
		static void Write()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in data)
				lines.Add((kv.Value is int ? "i" : "s") + "\t" + Escape(kv.Key) + "\t" + Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, lines);
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length) { c = s[++i]; c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c; }
				b.Append(c);
			}
			return b.ToString();
		}
		static void Set(string key, object value) { Data[key] = value; Write(); }
		static T Get<T>(string key, T defaultValue) { object v; return Data.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Data.Remove(key)) Write(); }
	}

	// Registered paths (EngineHost.RegisterPrefab) answer their object; other "Prefab/..." paths answer null;
	// anything else a blank placeholder named after the file (an AudioClip under Sounds/, a Texture under
	// Textures/, a RuntimeAnimatorController under Anim/, else the type asked for), the same one each time.
	public static class Resources
	{
		public static Object Load(string path) { return Load(path, null); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o;
			if (EngineHost.resources.TryGetValue(path, out o)) return systemTypeInstance == null || systemTypeInstance.IsInstanceOfType(o) ? o : null;
			if (path.StartsWith("Prefab/")) return null;
			Type t = systemTypeInstance;
			if (t == null || t == typeof(Object))
				t = path.StartsWith("Sounds/") ? typeof(AudioClip) : path.StartsWith("Textures/") ? typeof(Texture)
					: path.StartsWith("Anim/") ? typeof(RuntimeAnimatorController) : typeof(Object);
			o = EngineHost.Asset((Object)Activator.CreateInstance(t));
			o.name = path.Substring(path.LastIndexOf('/') + 1);
			EngineHost.resources[path] = o;
			return o;
		}
	}

	// Routes calls by name to the class of that full name in a loaded assembly (the platform stand-in):
	// CallStatic calls its static method, Call calls the wrapped object's method. Unknown names answer default.
	public class AndroidJavaObject : IDisposable
	{
		readonly object target;
		readonly Type type;
		internal AndroidJavaObject(object target, Type type) { this.target = target; this.type = type; }
		public void Call(string methodName, params object[] args) { Invoke(target, methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Result<T>(Invoke(target, methodName, args)); }
		public T CallStatic<T>(string methodName, params object[] args) { return Result<T>(Invoke(null, methodName, args)); }
		/// <summary>
		/// Releases nothing, whereas Unity's Dispose frees the Java-side reference.
		/// </summary>
		public void Dispose() { }

		/// <summary>
		/// Takes the first method whose name and argument count match, ignoring argument types;
		/// when none matches it gives null, where Unity throws an AndroidJavaException.
		/// </summary>
		object Invoke(object self, string name, object[] args)
		{
			if (type == null) return null;
			args = args ?? new object[0];
			BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | (self == null ? BindingFlags.Static : BindingFlags.Instance);
			foreach (MethodInfo m in type.GetMethods(flags))
				if (m.Name == name && m.GetParameters().Length == args.Length) return m.Invoke(self, args);
			return null;
		}
		static T Result<T>(object r)
		{
			if (r is T) return (T)r;
			if (r == null) return default(T);
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(r, r.GetType());
			return (T)Convert.ChangeType(r, typeof(T), CultureInfo.InvariantCulture);
		}
		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name);
				if (t != null) return t;
			}
			return null;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(null, FindType(className)) { }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { EngineHost.pendingScene = sceneName; }
	}
}

namespace UnityEngine.UI
{
	/// <summary>Only makes the namespace exist: the game imports it but uses nothing from it.</summary>
	public sealed class UGUIStandIn { }
}
