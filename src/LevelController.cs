/*
 * Scene shortcuts: R, C, T, L and E load build indices 0, 1, 2, 3 and 5, and N loads the index
 * right after the current scene.
 */
using UnityEngine;

public class LevelController : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.R))
		{
			Application.LoadLevel(0);
		}
		if(Input.GetKeyDown(KeyCode.C))
		{
			Application.LoadLevel(1);
		}	
		if(Input.GetKeyDown(KeyCode.T))
		{
			Application.LoadLevel(2);
		}		
		if(Input.GetKeyDown(KeyCode.L))
		{
			Application.LoadLevel(3);
		}		
									
		if(Input.GetKeyDown(KeyCode.E))
		{
			Application.LoadLevel(5);
		}	
		if(Input.GetKeyDown(KeyCode.N))
		{
			Application.LoadLevel(Application.loadedLevel+1);
		}
	}
}
