/*
 * Shows its first child only when UI_Manager's isPromoOrderTime equals isEnableInt. If that value
 * is still -1 at Start, a five-second real-time wait begins. When no "ON_IS_PROMO_TIME_READY"
 * event arrives in that time and the value is still -1, the child shows only when isEnableInt is
 * 1. The event stops the wait and applies the equality rule instead.
 */
using UnityEngine;
using System.Collections;

public class PromoSwapper : MonoBehaviour {
	public int isEnableInt;
	// Use this for initialization
	void Start () {
		transform.GetChild (0).gameObject.SetActive (false);

		if(UI_Manager.instance.isPromoOrderTime > -1)
		{
			UpdateOnIsPromo ();
		}else
		{
			StartCoroutine("ShowDefaultMSG");
		}

		GlobalEventManager.AddListener("ON_IS_PROMO_TIME_READY",OnIsPromo_ready,this);
	}

	IEnumerator ShowDefaultMSG () {
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(5));

		// If the value changed without the event being raised, the child stays hidden.
		if(UI_Manager.instance.isPromoOrderTime == -1)
		{//just show the defaut msg
			if(this.isEnableInt != 1)
			{
				transform.GetChild (0).gameObject.SetActive (false);
			}else
			{
				transform.GetChild (0).gameObject.SetActive (true);
			}
		}
	}

	public void OnIsPromo_ready()
	{
		StopCoroutine("ShowDefaultMSG");
		UpdateOnIsPromo ();
	}

	void UpdateOnIsPromo()
	{
		if(UI_Manager.instance.isPromoOrderTime == isEnableInt)
		{	
			transform.GetChild (0).gameObject.SetActive (true);
		}
		else
		{
			transform.GetChild (0).gameObject.SetActive (false);
		}
	}

	public void OnDestroy()
	{
		GlobalEventManager.RemoveListener ("ON_IS_PROMO_TIME_READY", OnIsPromo_ready,this);
	}
}
