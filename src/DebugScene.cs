/*
 * Inspector buttons that load the next, previous or current scene by build index through
 * Application.LoadLevel.
 */
using UnityEngine;
using EasyEditor;

public class DebugScene : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	
	}
	void Start () {
	
	}
	[Inspector]
	public void DebugForward()
	{
		// The index is not range-checked, so this needs a neighbouring scene in the build list.
		Application.LoadLevel(Application.loadedLevel+1);
	}
	[Inspector]
	public void DebugBack()
	{
		Application.LoadLevel(Application.loadedLevel-1);
	}
	[Inspector]
	public void DebugReload()
	{
		Application.LoadLevel(Application.loadedLevel);
	}
}
