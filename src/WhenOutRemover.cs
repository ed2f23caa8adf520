/*
 * Every two seconds, measures the 2D distance to the player. Once that distance exceeds
 * maxDistance, it deactivates this GameObject; otherwise it schedules the next check by starting
 * itself again.
 */
using UnityEngine;
using System.Collections;

public class WhenOutRemover : MonoBehaviour {
	
	
	public float distance = 0;
	public float maxDistance = 10;
	
	void Awake(){
		StartCoroutine("CheckDistance");
	}
	
	IEnumerator CheckDistance(){
		yield return new WaitForSeconds(2);
		
		distance = Vector2.Distance (new Vector2 (transform.position.x, transform.position.y),
		                             new Vector2 (AppManager.player.transform.position.x, AppManager.player.transform.position.y));
		if (distance > maxDistance) {
			StopAllCoroutines();
			Remove();
			yield break;
		} 
		
		StartCoroutine ("CheckDistance");
	}
	
	void Update () {
	}
	
	void Remove(){
		gameObject.SetActive(false);
	}
}
