// Stand-in for UnityEngine's PlayerPrefs, Debug, GUI and Analytics: a real prefs store, logs to standard output, buttons the host clicks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> store;

		// Kept in the file GAME_PREFS_FILE names, as a device keeps them; else in memory.
		static string file { get { return Environment.GetEnvironmentVariable("GAME_PREFS_FILE"); } }

		static Dictionary<string, object> Store
		{
			get
			{
				if (store != null) return store;
				store = new Dictionary<string, object>();
				if (file != null && File.Exists(file))
					foreach (var kv in JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)))
					{
						string v = kv.Value.Substring(2);
						store[kv.Key] = kv.Value[0] == 'i' ? int.Parse(v, CultureInfo.InvariantCulture) : (object)float.Parse(v, CultureInfo.InvariantCulture);
					}
				return store;
			}
		}

		internal static void Clear() { store = null; }

		/// <summary>
		/// Each change is written to the file at once, whereas Unity writes prefs to disk on
		/// PlayerPrefs.Save or at quit.
		/// </summary>
		static void Set(string key, object value) { Store[key] = value; Save(); }
		static T Get<T>(string key)
		{
			object v;
			return Store.TryGetValue(key, out v) && v is T ? (T)v : default(T);
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static int GetInt(string key) { return Get<int>(key); }
		public static float GetFloat(string key) { return Get<float>(key); }
		public static bool HasKey(string key) { return Store.ContainsKey(key); }
		public static void DeleteAll() { Store.Clear(); Save(); }

		static void Save()
		{
			if (file == null) return;
			var lines = Store.ToDictionary(kv => kv.Key, kv => (kv.Value is int ? "i:" : "f:")
				+ Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
			File.WriteAllText(file, JsonSerializer.Serialize(lines));
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// The context is ignored here; Unity uses it to link the log entry to that object.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogError(object message) { Log("Error: " + message); }
		public static void LogException(Exception e)
		{
			string at = e.StackTrace == null ? "" : " " + e.StackTrace.Split('\n')[0].Trim();
			Log("Exception: " + e.GetType().Name + ": " + e.Message + at);
		}
	}

	public static class GUI
	{
		static readonly List<string> queued = new List<string>(), clicked = new List<string>();

		internal static void Click(string label) { queued.Add(label); }
		internal static void BeginPass() { clicked.AddRange(queued); queued.Clear(); }
		internal static void EndPass() { clicked.Clear(); }
		internal static void Clear() { queued.Clear(); clicked.Clear(); }

		public static bool Button(Rect position, string text) { return clicked.Remove(text); }
		/// <summary>
		/// Draws nothing here, unlike Unity.
		/// </summary>
		public static void Label(Rect position, string text) { }
	}
}

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			string data = eventData == null ? "" : string.Join(", ", eventData.Select(kv => kv.Key + "=" + kv.Value));
			Console.WriteLine("Analytics.CustomEvent " + customEventName + " {" + data + "}");
		}
	}
}
