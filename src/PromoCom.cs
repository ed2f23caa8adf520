/*
 * Loads promo settings from an online XML into GlobalData.xmlPromoData, reads its isOrderTime
 * value into UI_Manager and saves it as a player pref, then calls back. While GlobalData holds the
 * data, later LoadXML calls reuse it without a request. PlayerPrefCheck_isPromoOrderTime restores
 * the saved value. OnLoadingImgCompleteCallback starts the scroll controller's loading a frame
 * later, or 21 frames later once isFirstTimeLoad is false.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class PromoCom : MonoBehaviour
{
	public static bool isFirstTimeLoad = true;

	public const string IS_PROMO_ORDER_TIME_PlayerPrefName = "isPromoOrderTime";
	public static PromoCom instance;

	public string filePath { get{ return "https://scores.example/promos/"; }}

	public string promoXML{ get{ 
			return filePath +  "promo.xml"; }}
	LeanLoading xmlLoading;
    System.Action  OnCheckIfCanEnterCompleteCallBack;
    System.Action OnSubmitCompleteCallBack;
    System.Action OnLoadXMLCompleteCallBack;

	public ScrollPromoController scrollCtrl;
    
    public void Awake()
    {
        instance = this;
    }

	void Start()
	{
	}




	System.Xml.XmlDocument _xmlDoc;
	public System.Xml.XmlDocument xmlDoc { get { return _xmlDoc; } }


	public void LoadXML(System.Action p_callBack = null)
	{
        OnLoadXMLCompleteCallBack = p_callBack;

		if (GlobalData.xmlPromoData != null) {
			SetXML ();
		} else {

			xmlLoading = LeanLoader.load (promoXML, new LLOptions ()
	            .setOnLoad (OnLoadXMLComplete)
	            .setOnError (OnLoadXMLError)
	            .setUseCacheAsBackup (false)
	            .setUseCache (false));
		} 

    }



	/// <summary>
	/// On error nothing is stored and the callback is never called.
	/// </summary>
	void OnLoadXMLError(string p_response)
	{
		Debug.Log ("OnLoadXMLError promo : " + p_response);
	}


	void OnLoadXMLComplete(string p_response)
	{
		_xmlDoc = new XmlDocument ();
		// With no resolver, the parser does not load external resources.
		_xmlDoc.XmlResolver = null;
		_xmlDoc.LoadXml (p_response);
		GlobalData.xmlPromoData = xmlDoc.DocumentElement;
		XmlLoader.RemoveCommentFromXmlNodeList (XmlLoader.ConvertNode2NodeList (GlobalData.xmlPromoData));

		SetXML ();
    }

	void SetXML()
	{
		Debug.Log ("===============SetXML");
		CheckIsOrderTime ();
		if (OnLoadXMLCompleteCallBack != null)
		{
			OnLoadXMLCompleteCallBack();
		}
	}

	public void OnDestroy()
	{
		StopAllCoroutines ();
	}




	void CheckIsOrderTime()
	{
		// The root must have an isOrderTime child holding an integer, or this line throws.
		int val = int.Parse( GlobalData.xmlPromoData.SelectSingleNode ("isOrderTime").InnerText );

		UI_Manager.instance.isPromoOrderTime = val;
		AppManager.SetPlayerPref_int (IS_PROMO_ORDER_TIME_PlayerPrefName, UI_Manager.instance.isPromoOrderTime);

	}

	public void PlayerPrefCheck_isPromoOrderTime()
	{
		if ( AppManager.HasPlayerPref_int( IS_PROMO_ORDER_TIME_PlayerPrefName ) )
		{
			UI_Manager.instance.isPromoOrderTime = AppManager.GetPlayerPref_int( IS_PROMO_ORDER_TIME_PlayerPrefName );
		} else 
		{
			// With no saved value, 1 is assumed.
			UI_Manager.instance.isPromoOrderTime = 1;
		}
	}

	public void OnLoadingImgCompleteCallback()
	{
		StartCoroutine ("OnLoadingImgCompleteCallback2");
	}

	IEnumerator OnLoadingImgCompleteCallback2()
	{
		if (!isFirstTimeLoad) {
			for (int i =0; i < 20; i++) {
				yield return null;
			}

		}

		yield return null;
		scrollCtrl.StartLoading ();
	}


}
