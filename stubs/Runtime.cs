// Stand-in for Unity's engine (not Unity's code): time, input, random numbers, saved settings,
// resources, scenes and the application's services.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	/// <summary>Simulated time: each frame adds 0.02 s of real time, whatever the machine.</summary>
	public static class Time
	{
		static double gameTime, realTime;
		public static float timeScale = 1;
		/// <summary>
		/// Fixed at 0.02 s here, and each frame advances by exactly that. In Unity fixedDeltaTime
		/// can be set, and deltaTime is the measured frame time, not this constant times timeScale.
		/// </summary>
		public static float fixedDeltaTime => 0.02f;
		public static float deltaTime { get; private set; }
		public static float time => (float)gameTime;
		public static float realtimeSinceStartup => (float)realTime;

		internal static void Advance()
		{
			realTime += fixedDeltaTime;
			deltaTime = fixedDeltaTime * timeScale;
			gameTime += deltaTime;
		}

		internal static void Reset()
		{
			gameTime = realTime = 0;
			deltaTime = 0;
			timeScale = 1;
		}
	}

	public enum KeyCode { None, S, Space, UpArrow, DownArrow, RightArrow, LeftArrow }

	/// <summary>The keys the program holds down.</summary>
	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		public static void SetKeys(IEnumerable<KeyCode> keys) => held = new HashSet<KeyCode>(keys);
		public static bool GetKey(KeyCode key) => held.Contains(key);

		/// <summary>The arrow keys: -1, 0 or 1.</summary>
		public static float GetAxis(string axisName)
		{
			// Jumps straight to -1, 0 or 1 with no smoothing, unlike Unity, whose keyboard axes
			// ramp toward the value over several frames.
			if (axisName == "Horizontal") return (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
			if (axisName == "Vertical") return (GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.DownArrow) ? 1 : 0);
			return 0;
		}
	}

	public static class Random
	{
		static System.Random generator = new System.Random();
		static int lastSeed;
		public static float value => (float)generator.NextDouble();
		public static int Range(int min, int max) => generator.Next(min, max);
		public static int seed
		{
			get => lastSeed;
			set { lastSeed = value; generator = new System.Random(value); }
		}
	}

	/// <summary>Kept in a file under Application.persistentDataPath, so they last from run to run.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		internal static void Load()
		{
			values.Clear();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
			}
		}

		static void Set(string key, string value)
		{
			values[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			var lines = new List<string>();
			foreach (var pair in values) lines.Add(pair.Key + "\t" + pair.Value);
			File.WriteAllLines(FilePath, lines);
		}

		public static bool HasKey(string key) => values.ContainsKey(key);
		public static int GetInt(string key) => values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : 0;
		public static float GetFloat(string key) =>
			values.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0;
		public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
		public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
	}

	public static class QualitySettings
	{
		static int level;
		public static int GetQualityLevel() => level;
		public static void SetQualityLevel(int index) => level = index;
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 320 × 240 whatever the window, where Unity reports the real screen size.
		/// </summary>
		public static int width => 320;
		public static int height => 240;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		/// <summary>Reads Resources/path.txt beside the built program.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			// The type argument is ignored and only a .txt file can load, as a TextAsset, where
			// Unity loads any asset type from the built resources.
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
		}
	}

	public static class Application
	{
		static string dataPath;

		/// <summary>A folder the program can set; by default one under the user's home.</summary>
		public static string persistentDataPath
		{
			get => dataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TankDestroyer");
			set => dataPath = value;
		}

		/// <summary>The last address OpenURL was given.</summary>
		public static string lastOpenedURL { get; private set; }

		internal static void Reset(string path)
		{
			dataPath = path;
			lastOpenedURL = null;
		}

		public static void LoadLevel(int index) => Engine.RequestLoad(index);
		public static AsyncOperation LoadLevelAsync(int index) => Engine.RequestLoad(index);

		/// <summary>There is no browser here: the address is printed.</summary>
		public static void OpenURL(string url)
		{
			lastOpenedURL = url;
			Console.WriteLine("OpenURL: " + url);
		}

		/// <summary>The renderer is not rebuilt: the picture is of the blank screen.</summary>
		public static void CaptureScreenshot(string filename, int superSize)
		{
			var shot = new Texture2D(Screen.width * superSize, Screen.height * superSize);
			shot.ReadPixels(new Rect(0, 0, shot.width, shot.height), 0, 0, false);
			Directory.CreateDirectory(persistentDataPath);
			File.WriteAllBytes(Path.Combine(persistentDataPath, filename), shot.EncodeToPNG());
		}
	}
}
