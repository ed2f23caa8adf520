/*
 * Caches this object's DOTweenAnimation and DOTweenVisualManager when GetTween is called, pausing
 * the animation as it is fetched.
 */
using DG.Tweening;
using UnityEngine;

public class ScreenFader : MonoBehaviour
{
	private void Awake()
	{
	}

	private void Start()
	{
	}

	public void GetTween()
	{
		this.myTween = base.GetComponent<DOTweenAnimation>();
		this.myTween.DOPause();
		this.myTweenVisual = base.GetComponent<DOTweenVisualManager>();
	}

	private DOTweenAnimation myTween;

	private DOTweenVisualManager myTweenVisual;
}
