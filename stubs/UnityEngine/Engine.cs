// Stand-in for the Unity engine's services (not the engine): log, application, input, time,
// screen, device and PlayerPrefs, and the particle and collider components.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	public static class Application
	{
		/// <summary>
		/// Always false in this stub; Unity gives true when run inside the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) { Player.pendingLevel = name; }
		public static void Quit() { Player.Quit(); }
	}

	public static class Input
	{
		/// <summary>
		/// The button argument is ignored here, unlike Unity, which reports each mouse button on
		/// its own.
		/// </summary>
		public static bool GetMouseButtonUp(int button) { return Player.mouseButtonUp; }
	}

	public static class Time
	{
		/// <summary>
		/// Fixed at one sixtieth of a second here; Unity reports the measured frame time.
		/// </summary>
		public static float deltaTime { get { return 1f / 60; } }
		public static float smoothDeltaTime { get { return 1f / 60; } }
	}

	public static class Screen
	{
		public static int width { get { return 720; } }
	}

	public static class Handheld
	{
		public static void StopActivityIndicator() { }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get { return File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName; }
		}
	}

	// Kept in the file named by PLAYERPREFS, a line a key (key=value); unset, in memory only.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PLAYERPREFS");
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (!string.IsNullOrEmpty(path) && File.Exists(path))
					foreach (string line in File.ReadAllLines(path))
						if (line.Contains('=')) values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
				return values;
			}
		}

		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			string text;
			int value;
			return Values.TryGetValue(key, out text) && int.TryParse(text, out value) ? value : defaultValue;
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void SetString(string key, string value) { Values[key] = value; }

		public static string GetString(string key)
		{
			string text;
			return Values.TryGetValue(key, out text) ? text : string.Empty;
		}

		public static void Save()
		{
			string path = Environment.GetEnvironmentVariable("PLAYERPREFS");
			if (!string.IsNullOrEmpty(path)) File.WriteAllLines(path, Values.Select(pair => pair.Key + "=" + pair.Value));
		}
	}

	public class ParticleSystem : Component
	{
		public void Play() { }
	}

	public class BoxCollider : Component
	{
		public bool enabled = true;
	}
}
