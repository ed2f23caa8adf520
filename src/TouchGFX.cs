/*
 * Flashes a tk2d sprite as touch feedback: Show fades it from transparent up to maxAlpha, and Hide
 * fades it back to zero. Assigning the tween property kills the previous tween, so a new Show or
 * Hide stops the one already running.
 */
using UnityEngine;
using DG.Tweening;

public class TouchGFX : MonoBehaviour {

	private tk2dBaseSprite _rend;
	public float maxAlpha = 0.5f;
	/// <summary>
	/// Looks for the sprite on this object first, then in its children, and caches whichever it
	/// finds.
	/// </summary>
	tk2dBaseSprite rend
	{
		get
		{
			if(_rend == null)
			{
				_rend = this.GetComponent<tk2dBaseSprite>();
				if(_rend == null)
				{
					_rend = this.gameObject.GetComponentInChildren<tk2dBaseSprite>();
				}
			}

			return _rend;
		}
		set
		{
			_rend = value;
		}
	}

	private Tween _tween;
	private Tween tween   	
	{ 
		get
		{
			return _tween;
		}
		set
		{
			if(_tween != null)
			{
				_tween.Kill();
			}
			_tween = value;
		}
	}

	void Start () {
		rend.DOFade(0, 0); 
	}
	
	// Update is called once per frame
	void Update () {
	}
	public void Show(bool andHide = false)
	{
		// Resets the sprite to transparent at once, so every flash starts from zero alpha.
		rend.DOFade(0, 0); 
		if(andHide)
		{
			// With andHide set, the fade-in leads straight into Hide.
			tween = rend.DOFade(maxAlpha, 0.1f).OnUpdate(null).OnComplete(Hide); 
		}else
		{
			tween = rend.DOFade(maxAlpha, 0.1f); 
		}
	}
	public void Hide()
	{
		tween = rend.DOFade(0, 0.5f).OnUpdate(null).OnComplete(HideComplete); 
	}
	public void HideComplete()
	{
	}
}
