// Stand-in for ObscuredPrefs (CodeStage.AntiCheat.ObscuredTypes): a preference store of its own, in memory, apart from PlayerPrefs.
using System.Collections.Generic;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public static class ObscuredPrefs
	{
		static readonly Dictionary<string, object> store = new Dictionary<string, object>();

		static ObscuredPrefs()
		{
			Host.onReset += store.Clear;
		}

		public static bool HasKey(string key)
		{
			return store.ContainsKey(key);
		}

		public static void SetInt(string key, int value)
		{
			store[key] = value;
		}

		public static void SetFloat(string key, float value)
		{
			store[key] = value;
		}

		// As PlayerPrefs: a missing key, or one stored with another type, reads 0.
		public static int GetInt(string key)
		{
			return store.TryGetValue(key, out object v) && v is int i ? i : 0;
		}

		public static float GetFloat(string key)
		{
			return store.TryGetValue(key, out object v) && v is float f ? f : 0f;
		}
	}
}
