/*
 * Each frame, flips the local x scale whenever the world x scale is negative, so a mirrored parent
 * never leaves this object mirrored.
 */
using UnityEngine;

public class ScalePositive : MonoBehaviour {
	
	void Update(){

		if (transform.lossyScale.x < 0) {
		
			transform.localScale = new Vector3( transform.localScale.x*-1, transform.localScale.y, transform.localScale.z );
		
		}

	}

	
}
