// Stand-in for MasterAudio (DarkTonic.MasterAudio): keeps and logs the sounds it is told to play; no sound.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public static class MasterAudio
	{
		/// <summary>Every sound played since the last reset, in order, as "name" (or "name@transform").</summary>
		public static readonly List<string> PlayedSounds = new List<string>();

		static MasterAudio()
		{
			Host.onReset += PlayedSounds.Clear;
		}

		public static void PlaySound(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null, bool isChaining = false, bool isSingleSubscribedPlay = false)
		{
			Played(sType, volumePercentage, delaySoundTime);
		}

		public static void PlaySound3DFollowTransform(string sType, Transform sourceTrans, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f)
		{
			Played(sType + "@" + (sourceTrans ? sourceTrans.name : "null"), volumePercentage, delaySoundTime);
		}

		static void Played(string entry, float volume, float delay)
		{
			PlayedSounds.Add(entry);
			Debug.Log("[MasterAudio] PlaySound " + entry + " volume=" + volume + (delay > 0f ? " delay=" + delay : ""));
		}
	}

	/// <summary>Marks a string field that names a sound group.</summary>
	[System.AttributeUsage(System.AttributeTargets.Field)]
	public class SoundGroupAttribute : System.Attribute
	{
	}
}
