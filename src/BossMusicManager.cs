/*
 * Switches the music to the boss track whenever this component is disabled.
 */
using UnityEngine;

public class BossMusicManager : MonoBehaviour {

	public void OnEnable()
	{
	}
	public void OnDisable()
	{
		AudioList.PlayMusic("Souls_music_Boss-B");
	}

	// Use this for initialization
	void Start () {
	
	}

}
