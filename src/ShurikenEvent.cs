/*
 * Polls the particle system every half second while enabled and raises OnFXComplete once, after no
 * particle, including those of children, is alive.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

[RequireComponent (typeof(ParticleSystem))]
public class ShurikenEvent : MonoBehaviour {

	public UnityEvent OnFXComplete = new UnityEvent();

	void Awake(){
	}

	void Start () {
	
	}

	void OnEnable(){
		StartCoroutine("CheckIfAlive");
	}

	IEnumerator CheckIfAlive()
	{
		while (true)
		{
			yield return new WaitForSeconds(0.5f);
			if(!GetComponent<ParticleSystem>().IsAlive(true))
			{
				StopAllCoroutines();
				OnFXComplete.Invoke();
			}
		}
	}

	public void OnDestroy (){
		StopAllCoroutines();
	}

	public void OnDisable () {
		StopAllCoroutines();
	}


}
