/*
 * Awards distance score as the player moves right. Each frame the player's local x, rounded up, is
 * compared with the best so far, and only the gain is sent to ScoreHUD. The best distance resets
 * on the RESTART event.
 */
using UnityEngine;

public class DistanceCounter : MonoBehaviour {
	public static DistanceCounter instance;

	public int maxDistance;
	public int xf;

	void Awake () {
		instance = this;
	}
	void Start () {
		GlobalEventManager.AddListener("RESTART", OnStart, this);
	}
	
	public void OnDestroy()
	{
		GlobalEventManager.RemoveListenerOnDestroy("RESTART", OnStart, this);
	}
	private void OnStart()
	{

		maxDistance = 0;
	}
	
	void Reset () {
		maxDistance = 0;
	}
	
	void Update () {
		xf =  Mathf.CeilToInt(AppManager.player.transform.localPosition.x *1);
		int curentDistance = xf; 
		// Example: best 12 and x 14.2 rounds up to 15, so 3 points are added and the best becomes
		// 15; moving back adds nothing.
		if(curentDistance > maxDistance)
		{              
				ScoreHUD.AddPoint(curentDistance - maxDistance, ScoreHUD.Type.distance);

				maxDistance = curentDistance;
		}
	}
}
