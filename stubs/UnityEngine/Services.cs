// Stands in for Unity's static services: Time, Application, Debug, PlayerPrefs, Resources, Screen, Input,
// Handheld, RenderSettings, SystemInfo, Social, JsonUtility, and their enums.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.Rendering;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Time
	{
		public static float realtimeSinceStartup { get { return (float)Engine.realTime; } }
		public static float deltaTime { get { return Engine.deltaTime; } }
		public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = Math.Max(0f, value); } }
		public static float fixedDeltaTime { get { return Engine.fixedDeltaTime; } set { Engine.fixedDeltaTime = value; } }
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		static string dataFolder;

		internal static void ResetPaths() { dataFolder = null; }

		public static string loadedLevelName { get { return Engine.levelName; } }

		// Loads happen at the end of the current frame, through the scene builders the host registered.
		public static void LoadLevel(string name) { Engine.RequestLoad(name, false); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoad(name, true); }
		public static bool CanStreamedLevelBeLoaded(string levelName) { return Engine.HasScene(levelName); }

		public static SystemLanguage systemLanguage
		{
			get
			{
				SystemLanguage l;
				return Enum.TryParse(Engine.Setting("systemLanguage"), true, out l) ? l : SystemLanguage.Unknown;
			}
		}

		public static NetworkReachability internetReachability
		{
			get { return Engine.Setting("network") == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		// The dataFolder setting made absolute; created when missing.
		public static string persistentDataPath
		{
			get
			{
				if (dataFolder == null)
				{
					dataFolder = Path.GetFullPath(Engine.Setting("dataFolder") ?? "data");
					Directory.CreateDirectory(dataFolder);
				}
				return dataFolder;
			}
		}

		/// <summary>
		/// This returns the folder the executable runs from. In a Unity player, dataPath is the
		/// game's data folder.
		/// </summary>
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

		/// <summary>
		/// This only prints the URL to the console and opens nothing, unlike Unity, which hands it
		/// to the system browser.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
		public static void Quit() { Engine.Quitting = true; }
	}

	public interface ILogger
	{
		bool logEnabled { get; set; }
	}

	public static class Debug
	{
		class Logger : ILogger { public bool logEnabled { get; set; } = true; }
		static readonly Logger logger = new Logger();
		public static ILogger unityLogger { get { return logger; } }
		public static void Log(object message) { if (logger.logEnabled) Console.WriteLine(message ?? "Null"); }
	}

	// Kept in PlayerPrefs.json under persistentDataPath, written on every change.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		internal static void Load()
		{
			prefs = new Dictionary<string, object>();
			if (!File.Exists(file)) return;
			foreach (var p in JsonDocument.Parse(File.ReadAllText(file)).RootElement.EnumerateObject())
				prefs[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? (object)p.Value.GetInt32() : p.Value.GetString();
		}

		public static void Save() { File.WriteAllText(file, JsonSerializer.Serialize(prefs)); }
		public static void SetInt(string key, int value) { prefs[key] = value; Save(); }
		public static void SetString(string key, string value) { prefs[key] = value ?? ""; Save(); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteAll() { prefs.Clear(); if (File.Exists(file)) File.Delete(file); }
	}

	public class TextAsset : Object
	{
		string content;
		internal TextAsset(string text) { content = text; }
		public string text { get { return content; } }
		public override string ToString() { return content; }
	}

	public static class Resources
	{
		// Prefabs from the host's builders first, else a text file under Resources/ with any extension.
		public static Object Load(string path)
		{
			GameObject prefab = Engine.LoadPrefab(path);
			if (prefab != null) return prefab;
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			string name = Path.GetFileName(full);
			string found = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name)
				?? Directory.GetFiles(dir).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
			if (found == null) return null;
			return new TextAsset(File.ReadAllText(found)) { name = name };
		}
		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}

	public static class Screen
	{
		/// <summary>
		/// Width and height are fixed at 720 by 1280 here, whatever the window. Unity reports the
		/// actual screen size.
		/// </summary>
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public enum KeyCode { Escape = 27 }
	public enum IMECompositionMode { Auto, On, Off }

	public static class Input
	{
		public static Vector3 mousePosition { get { return Engine.mousePosition; } }
		public static IMECompositionMode imeCompositionMode { get; set; }
		/// <summary>
		/// Only button 0 is ever seen as pressed, so right and middle buttons always give false.
		/// Unity reports every mouse button.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.mouseDown; }
		/// <summary>
		/// Escape is the only key this stub knows, and every other key code gives false. Unity
		/// reports any key.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && Engine.escapeDown; }
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
	public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			// This prints the path and returns true without playing anything. Unity's Handheld
			// plays the movie on a mobile device.
			Console.WriteLine("movie: " + path);
			return true;
		}
	}

	public sealed class RenderSettings : Object
	{
		public static Color ambientLight { get; set; }
		public static AmbientMode ambientMode { get; set; }
		public static bool fog { get; set; }
		internal static void Reset() { ambientLight = new Color(0.2f, 0.2f, 0.2f, 1); ambientMode = AmbientMode.Skybox; fog = false; }
	}

	public static class SystemInfo
	{
		// A stable id kept beside the data folder's other files.
		public static string deviceUniqueIdentifier
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "device_id.txt");
				if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(file).Trim();
			}
		}
	}

	public static class Social
	{
		class LocalUser : ILocalUser { public string id { get { return "0"; } } }
		static readonly LocalUser user = new LocalUser();
		public static ILocalUser localUser { get { return user; } }
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		/// <summary>
		/// System.Text.Json here fills public properties as well as public fields and never fills
		/// private fields. Unity's JsonUtility fills public fields and [SerializeField] private
		/// fields only and ignores properties.
		/// </summary>
		public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
	}
}

namespace UnityEngine.Rendering
{
	public enum AmbientMode { Skybox = 0, Trilight = 1, Flat = 3, Custom = 4 }
}

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string id { get; }
	}

	public interface ILocalUser : IUserProfile { }
}
