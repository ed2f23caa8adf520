/*
 * While enabled, measures the 2D distance to target checkPS times a second and deactivates this
 * object once it exceeds maxDistance; disabling stops the checks.
 */
using UnityEngine;
using System.Collections;

public class DisableAtDistance : MonoBehaviour {

	[ReadOnly]
	[SerializeField]
	public float currentDistance;
	public Transform target;
	public float maxDistance;
	public float checkPS = 1f;
	void OnEnable()
    {
		StartCoroutine ("Check");
    }

	IEnumerator Check()
	{
		while (true) {
			
			currentDistance = Vector2.Distance (target.position, transform.position);
			if (currentDistance > maxDistance) {
				gameObject.SetActive (false);

			} 
			yield return new WaitForSeconds (1f / checkPS);
		}
	}

	void OnDisable()
	{
		StopAllCoroutines ();
	}

}
