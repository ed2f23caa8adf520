/*
 * Flashes this sprite once the promo timing value is known: it fades to fully opaque over half a
 * second, then to transparent over three seconds, on unscaled time. If the value isn't ready at
 * Start, it waits for the ready event instead.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class PromoSwapperFader : MonoBehaviour
{
	private tk2dSprite _sp;

	public tk2dSprite sp
	{
		get
		{
			if (this._sp == null)
			{
				this._sp = base.GetComponent<tk2dSprite>();
			}
			return this._sp;
		}
		set
		{
			this._sp = value;
		}
	}

	private void Start()
	{
		if (UI_Manager.instance.isPromoOrderTime > -1)
		{
			this.UpdateOnIsPromo();
		}
		else
		{
			GlobalEventManager.AddListener("ON_IS_PROMO_TIME_READY", OnIsPromo_ready, this);
		}
	}

	public void OnIsPromo_ready()
	{
		// Unsubscribing first makes the handler run only once per subscription.
		GlobalEventManager.RemoveListener("ON_IS_PROMO_TIME_READY", OnIsPromo_ready, this);
		this.UpdateOnIsPromo();
	}

	private void UpdateOnIsPromo()
	{
		this.sp = base.GetComponent<tk2dSprite>();
		// Killing any running fade keeps two tweens from driving the same alpha.
		if (this.spTween != null)
		{
			this.spTween.Kill();
		}
		this.spTween = this.sp.DOFade(1f, 0.5f).SetUpdate(true).OnComplete(UpdateOnIsPromo2);
	}

	private void UpdateOnIsPromo2()
	{
		this.spTween = this.sp.DOFade(0f, 3f).SetUpdate(true);
	}

	private Tween spTween;
}
