using UnityEngine;

public class ToggleMaster : MonoBehaviour {

	[System.Serializable]
	public class TargetGO
	{
		public GameObject target;
		public string Key;
		public bool isOn=true;
	}

	public TargetGO[]targetGO;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		for (int i = 0; i < targetGO.Length; i++) 
		{
			// Key must be a valid key name for Input.GetKeyDown.
			if(Input.GetKeyDown(targetGO[i].Key))
			{
				// isOn is toggled, not read from the object, so it should start matching the
				// target's active state.
				targetGO[i].isOn = !targetGO[i].isOn;
				targetGO[i].target.SetActive(targetGO[i].isOn);
			}
		}
	}
}
