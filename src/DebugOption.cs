/*
 * Outside debug mode isDebug is forced off. Each time it changes, either this object's renderer or
 * the whole object is switched to match. Awake runs the check once, so the object is hidden before
 * the first frame.
 */
using UnityEngine;

public class DebugOption : MonoBehaviour {

	public ActionOnDebug actionOnDebug;
	public bool isDebug = true;
	bool wasDebug = true;
	
	public enum ActionOnDebug
	{
		hideShow,
		setInActive_forGood
	}
	
	void Awake()
	{
		Update();
	}
	void Update()
	{
		if(!AppManager.isDebugMode && isDebug)
		{
			isDebug = false;
		}
		if(isDebug != wasDebug)
		{
			
			if(actionOnDebug == ActionOnDebug.hideShow)
			{
				GetComponent<Renderer>().enabled = isDebug;
			}
			else
			if(actionOnDebug == ActionOnDebug.setInActive_forGood)
			{
				gameObject.SetActive(isDebug);
			}
			wasDebug = isDebug;
		}

	}
}
