/*
 * Steps a tk2d sprite animation by 1/fps on a real-time wait, so it keeps moving while
 * Time.timeScale is slowed or zero. At fps 15 that is about 0.067 seconds per step.
 */
using UnityEngine;
using System.Collections;

public class IndependentTimeScaleTK2DAnimator : MonoBehaviour {
	public tk2dSpriteAnimator animator;
	public float fps = 15;
	// Use this for initialization
	void OnEnable () {
		StartCoroutine("functionName");
		animator = GetComponent<tk2dSpriteAnimator>();
		animator.UpdateAnimation(1/fps);
	}
	
	public void OnDisable () {
		StopAllCoroutines();
	}
	
	IEnumerator functionName () {
		while(true) {
			yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(1/fps));
			Debug.Log ("sdcsdcdc");
			animator.UpdateAnimation(1/fps);
		}
	}
}
