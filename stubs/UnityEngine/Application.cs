// Stand-in for Unity's Application, Time, Debug, Resources and PlayerPrefs (kept in a file a setting names).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }

	public static class Application
	{
		/// <summary>
		/// Always reports LinuxPlayer whatever the machine; Unity reports the platform it actually
		/// runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get { return loadedLevel < Engine.scenes.Count ? Engine.scenes[loadedLevel].name : ""; } }
		public static int levelCount { get { return Engine.scenes.Count; } }
		/// <summary>
		/// Only records the index, with no range check, and the scene is built at the end of
		/// Engine.Frame; Unity rejects an index outside the build settings with an error.
		/// </summary>
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }
		public static void LoadLevel(string name)
		{
			int index = Engine.SceneIndex(name);
			if (index < 0) Debug.Log("Level '" + name + "' couldn't be loaded because it is not in the build settings");
			else Engine.pendingLevel = index;
		}
		public static void Quit() { Engine.quit = true; }
	}

	public static class Time
	{
		/// <summary>
		/// Both are a fixed 1/30 s; Unity measures each frame and uses the configured fixed
		/// timestep.
		/// </summary>
		public static float deltaTime { get { return 1f / 30f; } }
		public static float fixedDeltaTime { get { return 1f / 30f; } }
		public static float time { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.log(message == null ? "Null" : message.ToString()); }
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>Registers an asset; a prefab is an inactive GameObject kept out of the scene.</summary>
		internal static void Register(string name, Object asset)
		{
			if (asset is GameObject go)
				foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
				{
					t.gameObject.asset = true;
					Engine.objects.Remove(t.gameObject);
				}
			asset.name = name;
			assets[name] = asset;
		}

		public static Object Load(string path) { return assets.TryGetValue(path, out Object o) ? o : null; }
	}

	public static class PlayerPrefs
	{
		/// <summary>The file the preferences are kept in (null keeps them in memory only).</summary>
		internal static string path;
		static Dictionary<string, object> values;

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (path != null && File.Exists(path))
					foreach (string line in File.ReadAllLines(path))
					{
						string[] f = line.Split('\t');
						if (f.Length < 3) continue;
						string key = Unescape(f[1]), v = Unescape(f[2]);
						values[key] = f[0] == "int" ? int.Parse(v, CultureInfo.InvariantCulture) : f[0] == "float" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
					}
				return values;
			}
		}

		internal static void Reset(string file) { path = file; values = null; }

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
		static string Unescape(string s) { return s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\"); }

		static T Get<T>(string key, T defaultValue) { return Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }

		/// <summary>
		/// Writes only when a path is set, and only when called; Unity also writes the preferences
		/// when the application quits.
		/// </summary>
		public static void Save()
		{
			if (path == null) return;
			File.WriteAllLines(path, Values.Select(kv => (kv.Value is int ? "int" : kv.Value is float ? "float" : "string") + "\t" + Escape(kv.Key) + "\t"
				+ Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
		}
	}
}
