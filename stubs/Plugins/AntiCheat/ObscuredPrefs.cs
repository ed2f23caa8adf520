// Stand-in for ObscuredPrefs (CodeStage.AntiCheat.ObscuredTypes): as on a device, its values are kept inside PlayerPrefs, under keys of its own.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public static class ObscuredPrefs
	{
		const string Prefix = "ObscuredPrefs.";

		public static bool HasKey(string key) { return PlayerPrefs.HasKey(Prefix + key); }
		public static void SetInt(string key, int value) { PlayerPrefs.SetInt(Prefix + key, value); }
		public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(Prefix + key, value); }
		public static int GetInt(string key) { return PlayerPrefs.GetInt(Prefix + key); }
		public static float GetFloat(string key) { return PlayerPrefs.GetFloat(Prefix + key); }
	}
}
