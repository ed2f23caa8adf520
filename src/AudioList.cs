using UnityEngine;
using DarkTonic.MasterAudio;

/// <summary>
/// The game's sounds and music, handed on to MasterAudio and the music playlist.
/// </summary>
public static class AudioList {

	const string musicGamePlay = "Souls_music_Gameplay-01";

	// Fires and rain now in the scene, kept by their own scripts.
	public static int fireNum;
	public static int rainNum;

	/// <summary>
	/// The music playlist of the scene, null while there is none.
	/// </summary>
	public static PlaylistController playListMusic {
		get { return PlaylistController.InstanceByName("PlaylistController_music", false); }
	}

	public static void PlaySound(string name) {
		MasterAudio.PlaySound(name);
	}

	public static void PlaySound(string name, float delay) {
		MasterAudio.PlaySound(name, 1f, null, delay);
	}

	public static void PlaySound(string name, Transform source) {
		MasterAudio.PlaySound3DFollowTransform(name, source);
	}

	public static void PlayMusic(string name) {
		PlaylistController playlist = playListMusic;
		// No playlist while a scene is being unloaded.
		if (playlist != null) {
			playlist.TriggerPlaylistClip(name);
		}
	}

	/// <summary>
	/// The run's music, after the clip now playing (the countdown's intro hit).
	/// </summary>
	public static void PlayMusicGamePlay() {
		PlaylistController playlist = playListMusic;
		if (playlist != null) {
			playlist.QueuePlaylistClip(musicGamePlay);
		}
	}
}
