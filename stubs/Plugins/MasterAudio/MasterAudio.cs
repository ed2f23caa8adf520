// Stand-in for MasterAudio (DarkTonic.MasterAudio): logs the sounds it is told to play; no sound.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public static class MasterAudio
	{
		public static void PlaySound(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null, bool isChaining = false, bool isSingleSubscribedPlay = false)
		{
			Played(sType, volumePercentage, delaySoundTime);
		}

		public static void PlaySound3DFollowTransform(string sType, Transform sourceTrans)
		{
			Played(sType + "@" + sourceTrans.name, 1f, 0f);
		}

		static void Played(string entry, float volume, float delay)
		{
			Debug.Log("[MasterAudio] PlaySound " + entry + " volume=" + volume + (delay > 0f ? " delay=" + delay : ""));
		}
	}

	/// <summary>Marks a string field that names a sound group.</summary>
	[System.AttributeUsage(System.AttributeTargets.Field)]
	public class SoundGroupAttribute : System.Attribute
	{
	}
}
