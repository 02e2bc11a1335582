// Stand-in for the Unity engine (not the engine itself): the frame loop, levels, time, the log,
// quitting and saved preferences. Engine is the stand-in's own driver, which a host program calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public static class Engine {
		/// <summary>
		/// The scene builders, by level number, that LoadLevel runs.
		/// </summary>
		public static Dictionary<int, Action> levels = new Dictionary<int, Action>();
		public static bool quit;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> destroyed = new List<GameObject>();
		internal static int pendingLevel = -1;
		internal static int frameCount;

		/// <summary>
		/// Destroys every object and builds the scene registered for the level.
		/// </summary>
		public static void LoadLevel (int level) {
			objects.Clear();
			destroyed.Clear();
			pendingLevel = -1;
			levels[level]();
		}

		/// <summary>
		/// One frame: time advances 1/60 s, Start runs once for new behaviours, then Update for all,
		/// then the frame's input is spent and pending destroys and the level load are done.
		/// </summary>
		public static void Frame () {
			frameCount++;
			foreach (MonoBehaviour b in Object.FindObjectsOfType(typeof(MonoBehaviour))) {
				if (!b.started) {
					b.started = true;
					b.Call("Start");
				}
			}
			foreach (MonoBehaviour b in Object.FindObjectsOfType(typeof(MonoBehaviour))) {
				if (b.started) {
					b.Call("Update");
				}
			}
			Input.EndFrame();
			foreach (GameObject g in destroyed) {
				g.Remove();
			}
			destroyed.Clear();
			if (pendingLevel >= 0 && !quit) {
				LoadLevel(pendingLevel);
			}
		}
	}

	public static class Application {
		public static void LoadLevel (int level) {
			Engine.pendingLevel = level;
		}

		public static void Quit () {
			Engine.quit = true;
		}
	}

	public static class Time {
		public static float time { get { return Engine.frameCount / 60f; } }
	}

	public static class Debug {
		public static void Log (object message) {
			Console.Error.WriteLine(message);
		}
	}

	/// <summary>
	/// Kept as key=value lines in a small file, so the values last between runs.
	/// </summary>
	public static class PlayerPrefs {
		public static string file = "playerprefs.txt";
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string>();
					if (File.Exists(file)) {
						foreach (string line in File.ReadAllLines(file)) {
							string[] pair = line.Split('=', 2);
							values[pair[0]] = pair[1];
						}
					}
				}
				return values;
			}
		}

		public static int GetInt (string key, int defaultValue = 0) {
			return Values.ContainsKey(key) ? int.Parse(Values[key]) : defaultValue;
		}

		public static string GetString (string key, string defaultValue = "") {
			return Values.ContainsKey(key) ? Values[key] : defaultValue;
		}

		public static void SetInt (string key, int value) {
			Values[key] = value.ToString();
		}

		public static void SetString (string key, string value) {
			Values[key] = value;
		}

		public static void Save () {
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in Values) {
				lines.Add(pair.Key + "=" + pair.Value);
			}
			File.WriteAllLines(file, lines);
		}

		public static void DeleteAll () {
			values = new Dictionary<string, string>();
			File.Delete(file);
		}
	}
}
