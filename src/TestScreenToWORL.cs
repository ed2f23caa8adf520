/*
 * Each frame moves this object to the world point under the screen's bottom-left corner.
 */
using UnityEngine;

public class TestScreenToWORL : MonoBehaviour {

	void Update()
	{
		transform.position = AppManager.gameCam.ScreenToWorldPoint (new Vector2 (0, 0));
	}
}
