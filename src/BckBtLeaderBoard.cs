/*
 * Shows bt_onAfter once ScoreHUD reports a positive total and bt_onStart otherwise, leaving both
 * untouched when no ScoreHUD exists.
 */
using UnityEngine;

public class BckBtLeaderBoard : MonoBehaviour {

	public GameObject bt_onStart;
	public GameObject bt_onAfter;
	public void OnEnable () {
		if(!ScoreHUD.instance)
		{
			return;
		}
		if(ScoreHUD.instance.totalPoint > 0)
		{
			bt_onStart.SetActive(false);
			bt_onAfter.SetActive(true);
		}
		else
		{
			bt_onStart.SetActive(true);
			bt_onAfter.SetActive(false);
		}
	}
}
