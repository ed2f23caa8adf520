/*
 * Builds a version string from the Unity runtime, scene name, version numbers and date, logs it on
 * load, and draws it on screen in debug mode.
 */
using UnityEngine;

[System.Serializable]
public class Version : MonoBehaviour
{
	public int version = 0;
	public int subversion = 0;
	public string date;
	
	public string SceneName = "robocop";
	
	void Awake()
	{
		// In the editor, each Awake increases subversion and stamps the current time.
		if(Application.isEditor)
		{
			subversion++;
			date = System.DateTime.Now.ToString();
		}

		Debug.Log("GetVersion() : "+GetVersion());
	}

	public string GetVersion()
	{
		return "runtime: "+Application.unityVersion+ " | "+SceneName+" | " +	version + "." + subversion + " | " + date;
	}
	
	void OnGUI()
	{
		if(!AppManager.isDebugMode)
		{
			return;
		}
		GUI.Label(new Rect(10,Screen.height-25, 900, 50 ), GetVersion()); 
	}
}
