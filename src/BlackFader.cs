using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// The scene's full-screen black sprite. Fades run on unscaled time, so they also play while the
/// game is paused; a new fade replaces the one running.
/// </summary>
public class BlackFader : MonoBehaviour {

	static BlackFader instance;

	tk2dSprite sprite;
	Tween fadeTween;

	void Awake() {
		instance = this;
		sprite = GetComponent<tk2dSprite>();
	}

	public static void FadeTo(float alpha, float seconds, Action onComplete = null, float delay = 0) {
		Debug.Log("BlackFader: fade to " + alpha + " in " + seconds + " s");
		if (instance.fadeTween != null) {
			instance.fadeTween.Kill();
		}
		instance.fadeTween = instance.sprite.DOFade(alpha, seconds).SetDelay(delay).SetUpdate(true).OnComplete(() => {
			if (onComplete != null) onComplete();
		});
	}
}
