// Stand-in for DOTween's DOTweenAnimation: a tween of its own GameObject, set up in the scene.
using UnityEngine;
using DG.Tweening;

public class DOTweenAnimation : MonoBehaviour
{
	public enum AnimationType { LocalMove, Scale, Fade }

	public AnimationType animationType;
	// LocalMove and Scale go to endValue; Fade goes to the alpha endValue.x of the object's tk2d sprite.
	public Vector3 endValue;
	public float duration = 1;
	public float delay;
	public int loops = 1;
	public LoopType loopType;
	public Ease easeType = Ease.OutQuad;
	public bool autoPlay = true;

	Tween tween;

	void Awake()
	{
		Tweener t;
		if (animationType == AnimationType.Fade)
			t = GetComponent<tk2dBaseSprite>().DOFade(endValue.x, duration);
		else if (animationType == AnimationType.Scale)
			t = DOTween.To(() => transform.localScale, v => transform.localScale = v, endValue, duration).SetTarget(transform);
		else
			t = transform.DOLocalMove(endValue, duration, false);
		tween = t.SetDelay(delay).SetLoops(loops, loopType).SetEase(easeType);
		tween.isPlaying = autoPlay;
	}

	public void DOPause()
	{
		if (tween != null) tween.isPlaying = false;
	}
}
