/*
 * Moves the fireball along local X in two eased tweens: half the distance easing out, then on to
 * the full distance easing in. Each leg takes half of speed as its duration, so with distance 8
 * and speed 5 each leg lasts 2.5 seconds. Every tween update sets BurnPostFX's burn value to a
 * random value between 0.35 and 0.55. At the end the burn effect is switched off and the object
 * deactivates, and OnDisable resets its position.
 */
using UnityEngine;
using DG.Tweening;

public class fireBall_Magic : MonoBehaviour {
	public ParticleSystem particle;

	public BurnPostFX burnPostFX;

	public float speed = 5;
	public float distance = 8;
	// Use this for initialization
	void Awake () {
		particle = GetComponent<ParticleSystem>();
		// Starts with the burn effect off until the first tween update turns it on.
		burnPostFX.fx.enabled = false;
	}

	void OnEnable () {
		particle.enableEmission = false;
		transform.localPosition = Vector3.zero;
		OnEnable2();
		transform.DOLocalMoveX(distance/2,speed/2).SetEase (Ease.OutCubic).OnComplete(OnMoveComplete).OnUpdate(ShakeColor);

	}
	void OnEnable2 () {
		particle.enableEmission = true;
	}


	///////////////////
	void ShakeColor()
	{
		burnPostFX.fx.enabled = true;
		burnPostFX.burnVal = Random.Range(0.35f,0.55f);
	}

	////////////////////////////
	void OnMoveComplete () {
		transform.DOLocalMoveX(distance,speed/2).SetEase (Ease.InCubic).OnComplete(OnMoveComplete2).OnUpdate(ShakeColor);
	}
	
	void OnMoveComplete2 () {
		burnPostFX.fx.enabled = false;
		gameObject.SetActive(false);
	}
	void OnDisable () {
		particle.enableEmission = false;
		transform.localPosition = Vector3.zero;
	}
}
