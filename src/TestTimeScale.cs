using UnityEngine;

public class TestTimeScale : MonoBehaviour {

	void Awake () {
	}
	// Use this for initialization
	void Start () {
		// Freezes game time for the whole scene.
		Time.timeScale = 0;
	}
}
