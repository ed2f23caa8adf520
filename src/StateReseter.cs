/*
 * Returns an object to its starting local position and rotation whenever the RESTART global event
 * fires. Awake captures the pose, Start subscribes and OnDestroy unsubscribes. On restart, a 3D
 * Rigidbody, if present, also loses its linear and angular velocity so it doesn't keep moving from
 * the previous run.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class StateReseter : MonoBehaviour 
{
	[ReadOnly]
	[SerializeField]
	private Vector3 originalPosition;
	private Quaternion originalRotation;

	private Rigidbody Rigidbody;

	void Awake() 
	{
		Rigidbody = GetComponent<Rigidbody>();
		
		originalPosition = transform.localPosition;
		originalRotation = transform.localRotation;

	}
	
	void Start() 
	{
		
		GlobalEventManager.AddListener("RESTART", OnSpawned, this);

		
	}
	
	public void OnDestroy()
	{
		GlobalEventManager.RemoveListenerOnDestroy("RESTART", OnSpawned,this);

	}
	
	/**
	 * Called when the game restarts
	 */
	void OnSpawned() 
	{
		transform.localPosition = originalPosition;
		transform.localRotation = originalRotation;
		
		if (Rigidbody) 
		{
			Rigidbody.velocity = Vector3.zero;
			Rigidbody.angularVelocity = Vector3.zero;
		}
	}
}
