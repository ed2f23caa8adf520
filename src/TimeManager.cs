/*
 * Adds up scaled frame time into a minutes:seconds clock shown on a TextMesh every frame. P
 * toggles pause by switching Time.timeScale between 0 and 1.
 */
using UnityEngine;

public class TimeManager : MonoBehaviour
{	
	public float realtimeSinceStartup;
	public float deltaTime;
	public TextMesh textMesh;
	
	public string timeString = string.Empty;

	// Use this for initialization
	void Start () {
	
	}
	// Update is called once per frame
	void Update () 
	{
		realtimeSinceStartup = Time.realtimeSinceStartup;
		
		// Time.deltaTime is 0 while paused, so the clock stops as well.
		deltaTime+=Time.deltaTime;

		// For example, 125.7 s gives 2 minutes and 5 seconds, shown as 2:05.
		float minutes = Mathf.FloorToInt(deltaTime / 60);
		float seconds = Mathf.FloorToInt(deltaTime - minutes * 60);
		
		string formattedTime = string.Format("{0:0}:{1:00}", minutes, seconds);

		timeString = formattedTime;
		textMesh.text=timeString;

		if(Input.GetKeyDown(KeyCode.P))
		{
			if(Time.timeScale==0)
			{
				PlayTime();
			}
			else
			{
				StopTime();
			}
		}

	}
	public void ResetTime()
	{
		deltaTime = 0;
	}
	public void StopTime()
	{
		Time.timeScale=0;	
	}
	public void PlayTime()
	{
		Time.timeScale=1;
	}
}
