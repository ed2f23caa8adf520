using UnityEngine;
using System;

public class ZoomZone : MonoBehaviour {

	[Range(0.2f,2f)]
	public float zoomVal =1;
	[Range(0.5f,10)]
	public float time =1;

	void Start () {
	
	}

	/// <summary>
	/// The zoom changes only on entry. Leaving does not restore it; the next zone entered sets it.
	/// </summary>
	void OnTriggerEnter2D (Collider2D target){
		if(target.CompareTag("Player")){
		// A zoom still running, from the intro or another zone, would fight this one.
		ZoomFactorManager.instance.ClearTween();
		ZoomFactorManager.instance.Fade(zoomVal, time, DG.Tweening.Ease.Linear);
		}
	}
}
