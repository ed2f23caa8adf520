// Stand-in for DOTween's DOTweenAnimation: a tween of its own GameObject, set up in the scene.
using UnityEngine;
using DG.Tweening;

public class DOTweenAnimation : MonoBehaviour
{
	// The game's scenes only fade.
	public enum AnimationType { Fade }

	public AnimationType animationType;
	// Fade goes to the alpha endValue.x of the object's tk2d sprite.
	public Vector3 endValue;
	public float duration = 1;

	Tween tween;

	void Awake()
	{
		tween = GetComponent<tk2dBaseSprite>().DOFade(endValue.x, duration);
	}

	public void DOPause()
	{
		tween.isPlaying = false;
	}
}
