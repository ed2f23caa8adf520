/*
 * Flashes a Technicolor tint. ShowBlue or ShowBYellow picks a balance and a peak amount. The
 * amount tweens from zero to that peak in 0.6 seconds, then back to zero over 6 seconds, and then
 * the effect is disabled.
 */
using UnityEngine;
using Colorful;
using DG.Tweening;

public class TechnicolorManager : MonoBehaviour {
	public static TechnicolorManager instance;
	/// <summary>
	/// Looks up the Technicolor on this object lazily, unless one was already assigned to _fx.
	/// </summary>
	public Technicolor fx
	{
		get {
			if(_fx == null)
			{
				_fx = GetComponent<Technicolor>();
			}
			return _fx;
		}
	}
	public Technicolor _fx;
	public Vector3 blueVal = new Vector3(0,0.7f,0.95f);
	public float blueAmount = 0.15f;
	public Vector3 yellowVal = new Vector3(0.9f,0.9f,0f);
	public float yelloAmount = 0.01f;

	public Vector3 val_ref;
	public float amount_ref;

	public void Awake () {
		instance = this;
	}
	public void OnEnable () {
	}
	
	public void ShowBlue()
	{
		val_ref = blueVal;
		amount_ref = blueAmount;
		ShowFX();
	}
	public void ShowBYellow()
	{
		val_ref = yellowVal;
		amount_ref = yelloAmount;
		ShowFX();
	}
	
	void ShowFX()
	{
		fx.Balance = val_ref;
		// Starts from zero so each flash ramps from no tint; a previous flash still running is
		// killed, so its fade can't switch the effect off under this one.
		if(tween != null)
		{
			tween.Kill();
		}
		amount_Current = 0;
		UpdateFX();

		fx.enabled = true;
		tween = DOTween.To(()=>amount_Current, x=> amount_Current = x, amount_ref, 0.6f).OnUpdate(UpdateFX)
			.OnComplete(ShowFXBack);
	}

	Tween tween;
	void ShowFXBack()
	{
		// Stored in tween as well, so a new flash during the slow fade kills this tween too.
		tween = DOTween.To(()=>amount_Current, x=> amount_Current = x, 0, 6f).OnUpdate(UpdateFX)
			.OnComplete(ShowFXComplete);
	}

	void ShowFXComplete()
	{
		fx. enabled = false; 
	}

	/// <summary>
	/// Holds the tweened value; UpdateFX copies it to fx.Amount on each tween update.
	/// </summary>
	public float amount_Current;
	void UpdateFX()
	{
		fx.Amount = amount_Current;
	}

	void OnDisable () {
	}
}
