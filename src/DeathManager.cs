/*
 * Listens for the player's death-complete event and fades the screen through BlackFader with the
 * after-death message. When the fade ends it dispatches NC_AfterDeath, and the listener is removed
 * on destroy.
 */
using UnityEngine;

public class DeathManager : MonoBehaviour {

	void Awake () {
		GlobalEventManager.AddListener("NC_PlayerDieComplete", OnPlayerDieComplete, this);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	private void OnPlayerDieComplete()
	{
		BlackFader.FadeTo(0.5f, 1f, PostAfterDeath, GamePlayTuner.general.ui_MsgAfterDeath); 
	}
	private void PostAfterDeath()
	{
		GlobalEventManager.DispatchGlobalEvent("NC_AfterDeath");
		
	}
	
	public void OnDestroy()
	{
		GlobalEventManager.RemoveListenerOnDestroy("NC_PlayerDieComplete", OnPlayerDieComplete, this);
	}
}
