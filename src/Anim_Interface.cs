using UnityEngine;

// What Animator2 drives, whatever plays the clips (Spine or tk2d).
public interface Anim_Interface {

	bool IsPlaying(string name);

	void Play(string name, float timeScale = 1);
}
