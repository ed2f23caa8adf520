using UnityEngine;
using Colorful;

public class BurnPostFX : MonoBehaviour {
	public WhiteBalance fx;
	[Range (0, 1)]
	public float burnVal = 0.5f;
	void Awake () {
		fx = GetComponent<WhiteBalance>();
	}
	
	// Update is called once per frame
	public void Update () {
		// burnVal 0 gives grey 0.5, burnVal 1 gives black.
		fx.White = new Color(1,1,1) * (1-(burnVal/2 + 0.5f));
	}
}
