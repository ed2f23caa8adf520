using UnityEngine;

public class PressSpaceForNextScene : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// Always loads build index 2, whatever the current scene is.
		if(Input.GetKeyDown(KeyCode.Space))
		{
			Application.LoadLevel(2);
		}
	}
}
