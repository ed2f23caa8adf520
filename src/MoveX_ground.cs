using UnityEngine;

public class MoveX_ground : MonoBehaviour {
	public float speed = 0.001f;
	void Awake()
	{
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	public void Update () {
		// The step is per frame, not per second, so the speed depends on the frame rate.
		transform.Translate(new Vector3(1, 0, 0) * speed); 
	}
}
