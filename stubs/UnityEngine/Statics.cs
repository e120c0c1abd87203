// Stand-in for the Unity engine's static services: only the members the game's scripts call.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Application
	{
		public static int targetFrameRate;
		/// <summary>Set by the host that starts the game.</summary>
		public static RuntimePlatform platform { get; set; }
		public static int loadedLevel { get; internal set; }

		public static void LoadLevel(int index) => Host.pending = index;
		/// <summary>
		/// A scene that is not in the list gives an index of -1.
		/// </summary>
		public static void LoadLevel(string name) => Host.pending = System.Array.FindIndex(Host.Scenes, s => s.name == name);

		public static void Quit()
		{
			Host.HasQuit = true;
			Host.Print("quit");
		}
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1200;
		public static int height { get; private set; } = 700;
		public static int sleepTimeout;

		/// <summary>
		/// The fullscreen flag is ignored, and the new size applies at once, unlike Unity, which
		/// switches when the current frame ends.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public static class Handheld
	{
		public static void Vibrate() => Host.Print("vibrate");
	}

	public static class Debug
	{
		public static void LogWarning(object message) => Host.Print("warning: " + message);
	}

	/// <summary>Input lasts one frame: the host puts it in before the frame and clears it after.</summary>
	public static class Input
	{
		internal static readonly List<Touch> touches = new();
		internal static readonly List<int> mouseButtons = new();
		internal static readonly List<KeyCode> keysUp = new();

		public static int touchCount => touches.Count;
		public static Touch GetTouch(int index) => touches[index];
		public static bool GetMouseButtonDown(int button) => mouseButtons.Contains(button);
		public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
	}

	public static class Random
	{
		static readonly System.Random random = new();

		/// <summary>The upper bound is left out.</summary>
		public static int Range(int min, int max) => random.Next(min, max);

		/// <summary>
		/// The max value is never returned, unlike Unity's float Range, which includes max.
		/// </summary>
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}

	/// <summary>Kept in a file in the working directory, so a second start remembers.</summary>
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values => values ??= File.Exists(FileName)
			? File.ReadAllLines(FileName).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();

		public static int GetInt(string key, int defaultValue = 0) =>
			Values.TryGetValue(key, out string v) && v[0] == 'i' ? int.Parse(v[1..], CultureInfo.InvariantCulture) : defaultValue;

		public static float GetFloat(string key, float defaultValue) =>
			Values.TryGetValue(key, out string v) && v[0] == 'f' ? float.Parse(v[1..], CultureInfo.InvariantCulture) : defaultValue;

		public static void SetInt(string key, int value) => Set(key, "i" + value.ToString(CultureInfo.InvariantCulture));
		public static void SetFloat(string key, float value) => Set(key, "f" + value.ToString(CultureInfo.InvariantCulture));

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		static void Set(string key, string value)
		{
			Values[key] = value;
			Save();
		}

		static void Save() => File.WriteAllLines(FileName, Values.Select(p => p.Key + "\t" + p.Value));
	}

	/// <summary>Finds a file by its path, less its extension, under the Resources folder beside the binaries.</summary>
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

		public static Object Load(string path, System.Type systemTypeInstance)
		{
			string file = Path.Combine(System.AppContext.BaseDirectory, "Resources", path);
			string folder = Path.GetDirectoryName(file);
			if (!Directory.Exists(folder) || Directory.GetFiles(folder, Path.GetFileName(file) + ".*").Length == 0)
				return null;
			// Gives an empty asset of the requested type holding only the file's name. Unity loads
			// the file's content into it.
			Object asset = (Object)System.Activator.CreateInstance(systemTypeInstance);
			asset.name = Path.GetFileName(path);
			return asset;
		}
	}
}
