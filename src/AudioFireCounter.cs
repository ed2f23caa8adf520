/*
 * Keeps AudioList.fireNum equal to the number of enabled objects carrying this component.
 */
using UnityEngine;

public class AudioFireCounter : MonoBehaviour 
{	
	void OnEnable() 
	{
		AudioList.fireNum ++;	
	}
	
	void OnDisable() 
	{
		AudioList.fireNum --;
	}
}
