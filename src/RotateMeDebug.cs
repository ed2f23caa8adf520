using UnityEngine;

public class RotateMeDebug : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Rotates 10 degrees per second around each axis.
		transform.Rotate(Vector3.one * Time.deltaTime * 10);
	}
}
