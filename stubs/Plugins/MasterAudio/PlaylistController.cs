// Stand-in for MasterAudio's PlaylistController (DarkTonic.MasterAudio): keeps and logs the playlist's clip and volume; no sound.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class PlaylistController : MonoBehaviour
	{
		static readonly List<PlaylistController> instances = new List<PlaylistController>();

		public float PlaylistVolume = 1f;
		public string ActiveClipName;

		float fadeTarget;
		float fadeSpeed;

		static PlaylistController()
		{
			Host.onReset += instances.Clear;
		}

		void Awake()
		{
			instances.Add(this);
		}

		void OnDestroy()
		{
			instances.Remove(this);
		}

		/// <summary>The live controller whose GameObject has that name, else null.</summary>
		public static PlaylistController InstanceByName(string playlistControllerName, bool errorIfNotFound = true)
		{
			foreach (PlaylistController c in instances)
			{
				if (c && c.name == playlistControllerName) return c;
			}
			if (errorIfNotFound) Debug.Log("[MasterAudio] error: no PlaylistController named " + playlistControllerName);
			return null;
		}

		public void TriggerPlaylistClip(string clipName)
		{
			Debug.Log("[MasterAudio] " + name + " plays " + clipName);
			ActiveClipName = clipName;
		}

		public void QueuePlaylistClip(string clipName)
		{
			if (ActiveClipName == null)
			{
				TriggerPlaylistClip(clipName);
				return;
			}
			// Clips have no length here, so the queued one never comes.
			Debug.Log("[MasterAudio] " + name + " queues " + clipName + " after " + ActiveClipName);
		}

		public void FadeToVolume(float targetVolume, float fadeTime)
		{
			Debug.Log("[MasterAudio] " + name + " FadeToVolume " + targetVolume + " in " + fadeTime + " s");
			fadeTarget = targetVolume;
			fadeSpeed = fadeTime > 0f ? Mathf.Abs(targetVolume - PlaylistVolume) / fadeTime : 0f;
			if (fadeSpeed == 0f) PlaylistVolume = targetVolume;
		}

		// Unscaled time: the game fades the music out while paused (timeScale 0).
		void Update()
		{
			if (fadeSpeed == 0f) return;
			float step = fadeSpeed * Time.unscaledDeltaTime;
			if (Mathf.Abs(fadeTarget - PlaylistVolume) <= step)
			{
				PlaylistVolume = fadeTarget;
				fadeSpeed = 0f;
			}
			else
			{
				PlaylistVolume += fadeTarget > PlaylistVolume ? step : -step;
			}
		}
	}
}
