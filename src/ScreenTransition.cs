/*
 * Drives a screen fade with a tk2d sprite. PlayInTween holds the sprite black, then PlayInTween2
 * shows the object and fades the sprite to clear. PlayOutTween fades it out and then deactivates
 * the object. Each step passes the sprite's alpha to an optional GroupFader so grouped elements
 * follow the fade. A static flag shared by all instances blocks a new fade-in while one runs, and
 * every tween uses unscaled time.
 */
using DG.Tweening;
using UnityEngine;

public class ScreenTransition : MonoBehaviour
{
	private void Awake()
	{
		this.groupFader = base.GetComponent<GroupFader>();
		if (this.groupFader == null)
		{
			// A GroupFader on this object wins over one found in its children.
			this.groupFader = base.GetComponentInChildren<GroupFader>();
		}
		this.InitTween();
	}

	private void Start()
	{
	}

	private void InitTween()
	{
		if (this.rend == null)
		{
			this.rend = base.GetComponent<tk2dBaseSprite>();
			if (this.rend == null)
			{
				this.rend = base.gameObject.GetComponentInChildren<tk2dBaseSprite>();
			}
		}
	}

	private void OnTransitionUpdate()
	{
		if (this.groupFader != null)
		{
			this.groupFader.UpdateFade(this.rend.color.a);
		}
	}

	public ScreenTransition PlayInTween(float p_delay = 0.23f)
	{
		// The rain counter is reset even when the call is rejected just below.
		AudioList.rainNum = 0;
		if (ScreenTransition.isPlayingTween)
		{
			// Callers get null, not this instance, while another fade-in holds the shared flag.
			return null;
		}
		ScreenTransition.isPlayingTween = true;
		if (string.IsNullOrEmpty(this.SendScreenHit_Val))
		{
			// Falls back to the object's name as the screen name sent to analytics.
			this.SendScreenHit_Val = base.gameObject.name;
		}
		AnalyticsManager.SendScreenHit(this.SendScreenHit_Val);
		this.ClearTween();
		if (this.isDeathScreen)
		{
			// Death screens skip the fade-in: the sprite goes transparent at once and the flag is
			// released here, since no completion callback follows.
			this.tween = this.rend.DOFade(0f, 0f).SetUpdate(true);
			base.gameObject.SetActive(true);
			this.isTweenRunning = true;
			ScreenTransition.isPlayingTween = false;
			return this;
		}
		if (this.rend == null)
		{
			this.InitTween();
		}
		if (this.rend != null)
		{
			// Color.black already has alpha 1, so the fade to 1 holds the sprite solid black for
			// p_delay seconds (0.23 by default) before PlayInTween2 runs.
			this.rend.color = Color.black;
			this.tween = this.rend.DOFade(1f, p_delay).OnStart(OnTransitionUpdate).OnUpdate(OnTransitionUpdate).OnComplete(PlayInTween2).SetUpdate(true);
		}
		else
		{
			// With no sprite found the lock stays set until a PlayOutTween, since
			// OnTransitionInComplete never runs.
			Debug.Log("rend.DOFade issue - gameObject.name : " + base.gameObject.name);
		}
		this.isTweenRunning = true;
		return this;
	}

	private void PlayInTween2()
	{
		base.gameObject.SetActive(true);
		// The shared flag is released only when this one-second reveal finishes.
		this.tween = this.rend.DOFade(0f, 1f).OnStart(OnTransitionUpdate).OnUpdate(OnTransitionUpdate).OnComplete(OnTransitionInComplete).SetUpdate(true).SetDelay(0f);
		this.isTweenRunning = true;
	}

	private void OnTransitionInComplete()
	{
		ScreenTransition.isPlayingTween = false;
	}

	public void PlayOutTween()
	{
		this.ClearTween();
		// A fade-in cut short here never reaches OnTransitionInComplete, so its lock is released.
		ScreenTransition.isPlayingTween = false;
		this.isTweenRunning = true;
		if (this.isDeathScreen)
		{
			// Death screens fade back to opaque over 1.25 seconds, while others fade to clear over
			// 0.25 seconds.
			this.tween = this.rend.DOFade(1f, 1.25f).OnStart(OnTransitionUpdate).OnUpdate(OnTransitionUpdate).OnComplete(OnTransitionOutComplete).SetUpdate(true);
		}
		else
		{
			this.tween = this.rend.DOFade(0f, 0.25f).OnStart(OnTransitionUpdate).OnUpdate(OnTransitionUpdate).OnComplete(OnTransitionOutComplete).SetUpdate(true);
		}
	}

	private void OnkillMe()
	{
	}

	private void OnTransitionOutComplete()
	{
		this.isTweenRunning = false;
		if (this.groupFader != null)
		{
			this.groupFader.UpdateFade(this.rend.color.a);
		}
		// The object is hidden only after the final alpha has been passed to the GroupFader.
		base.gameObject.SetActive(false);
	}

	private void ClearTween()
	{
		if (this.tween != null)
		{
			this.tween.Kill();
		}
	}

	private Tween tweenTransition;

	[ReadOnlyAttribute]
	[SerializeField]
	private bool isTweenRunning;

	public float OutTweenTime = 0.25f;

	public float IntTweenTime = 1f;

	public float InitTweenAlpha;

	public float InitTweenTime;

	private Tween tween;

	public tk2dBaseSprite rend;

	public GroupFader groupFader;

	public bool isDeathScreen;

	public string SendScreenHit_Val = string.Empty;

	public delegate void OnTransitionStartComplete();

	/// <summary>
	/// This is static, so one running fade-in blocks PlayInTween on every ScreenTransition.
	/// </summary>
	public static bool isPlayingTween = false;
}
