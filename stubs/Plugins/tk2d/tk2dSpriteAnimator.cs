// Stand-in for tk2d's sprite animation: clips of frames played on the sprite at their fps, with events.
using System;
using UnityEngine;

public class tk2dSpriteAnimationFrame {
	public int spriteId;
	public bool triggerEvent;
	public string eventInfo = "";
}

public class tk2dSpriteAnimationClip {
	public enum WrapMode { Loop, Once }

	public string name;
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
	public float fps = 30;
	public WrapMode wrapMode = WrapMode.Loop;

	public tk2dSpriteAnimationFrame GetFrame(int frame) {
		return frames[frame];
	}
}

public class tk2dSpriteAnimation {
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

	public tk2dSpriteAnimationClip GetClipByName(string name) {
		return Array.Find(clips, c => c.name == name);
	}
}

public class tk2dSpriteAnimator : MonoBehaviour, Anim_Interface {
	public tk2dSpriteAnimation Library;
	public bool playAutomatically;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

	tk2dSpriteAnimationClip currentClip;
	float clipFps;
	// Frames since the clip started, fractional; shownFrames counts the whole ones already shown.
	float clipTime;
	int shownFrames;
	bool playing;
	bool paused;
	tk2dBaseSprite sprite;

	public tk2dSpriteAnimationClip CurrentClip {
		get { return currentClip; }
	}

	// Looked up on use, as other components may drive this one before its Awake.
	tk2dBaseSprite Sprite {
		get { return sprite != null ? sprite : (sprite = GetComponent<tk2dBaseSprite>()); }
	}

	void Awake() {
		// The library's first clip is the default one.
		currentClip = Library.clips[0];
		if (playAutomatically) {
			Play(currentClip, currentClip.fps);
		} else {
			ShowFrame(0, false);
		}
	}

	void Update() {
		UpdateAnimation(Time.deltaTime);
	}

	public bool IsPlaying(string name) {
		return playing && currentClip != null && currentClip.name == name;
	}

	// A clip already playing goes on at the new speed instead of restarting.
	public void Play(string name, float timeScale = 1) {
		tk2dSpriteAnimationClip clip = Library.GetClipByName(name);
		if (clip == null) {
			Debug.Log("tk2dSpriteAnimator: no clip " + name + " on " + gameObject.name);
			return;
		}
		Play(clip, clip.fps * timeScale);
	}

	void Play(tk2dSpriteAnimationClip clip, float fps) {
		clipFps = fps;
		if (playing && clip == currentClip) {
			return;
		}
		currentClip = clip;
		playing = true;
		paused = false;
		clipTime = 0;
		shownFrames = 0;
		ShowFrame(0, true);
	}

	public void Pause() {
		paused = true;
	}

	public void SetFrame(int frame) {
		clipTime = shownFrames = frame;
		ShowFrame(frame, false);
	}

	public void UpdateAnimation(float deltaTime) {
		if (!playing || paused) {
			return;
		}
		tk2dSpriteAnimationClip clip = currentClip;
		int count = clip.frames.Length;
		clipTime += deltaTime * clipFps;
		// The tolerance keeps summed frame times (1/60 × 12 × 10 fps) from landing a frame late.
		int target = (int)(clipTime + 0.001f);
		bool once = clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once;
		// A callback may play another clip; then this one stops advancing.
		while (shownFrames < target && (!once || shownFrames < count - 1)) {
			shownFrames++;
			ShowFrame(shownFrames % count, true);
			if (clip != currentClip || !playing) {
				return;
			}
		}
		if (once && target >= count) {
			playing = false;
			if (AnimationCompleted != null) {
				AnimationCompleted(this, clip);
			}
		}
	}

	void ShowFrame(int index, bool raiseEvent) {
		tk2dSpriteAnimationFrame frame = currentClip.frames[index];
		if (Sprite != null) {
			Sprite.SetSprite(frame.spriteId);
		}
		if (raiseEvent && frame.triggerEvent && AnimationEventTriggered != null) {
			AnimationEventTriggered(this, currentClip, index);
		}
	}
}
