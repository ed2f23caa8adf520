/*
 * Keeps the object at the height it had in Awake by resetting only y after each frame's updates,
 * leaving x and z free to move.
 */
using UnityEngine;

public class blackGroundBG : MonoBehaviour 
{
	public float initY = -5.5f;
	
	void Awake()
	{
		initY = transform.position.y;
	}
	
	void LateUpdate () 
	{
		transform.position = new Vector3(transform.position.x, initY, transform.position.z);
	}
}
