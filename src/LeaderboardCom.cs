/*
 * Talks to an online leaderboard through LeanLoader. CheckIfCanEnter posts a score and sets
 * CAN_ENTER from the reply, Submit posts the name, the score and a hashed key, and LoadXML
 * downloads the board into GlobalData.xmlLeaderboardData. All three share one loader handle, so
 * starting any request disposes one still running. A check gets a six-second watchdog and up to
 * three tries; both failure paths fade in an error message, then call back with CAN_ENTER false.
 * Callbacks are kept in fields, so a new call replaces the callback of a pending one.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using DG.Tweening;

public class LeaderboardCom : MonoBehaviour
{
    
	public static LeaderboardCom instance = null;
	public string filePath { get{ return "https://scores.example/"; }}

	public string leaderboardPHP{get{ return filePath+  "leaderboard.php"; }}
	public string leaderboardXML{get{ string val = filePath +  "leaderboard.xml";
			Debug.Log ("------------ fileNameXMLLeaderboard val : " + val);
			return  val; }}


	public static bool CAN_ENTER = false;
	public bool canSubmit = true;
	public static bool IS_SUBMIT_SUCCESS = false;
	const string _salt = "YOUR_SALT_HERE";

	/// <summary>
	/// Added to every score sent by CheckIfCanEnter and Submit.
	/// </summary>
	public int addScore_debug = 0;

	[EasyEditor.Inspector]
	public void Debug_TraceKey()
	{
	}


	public string d_name = "tester";
	public string d_score = "10666";


	/// <summary>
	/// Disposes the loader's request and clears its www field; returns false when there is nothing
	/// to stop.
	/// </summary>
	static bool KillLeanLoader(LeanLoading p_target)
	{
		if (p_target != null && p_target.www != null)
		{
			p_target.www.Dispose();
			p_target.www = null;
			p_target = null;
			return true;
		}else
		{
			return false;
		}
	}

	LeanLoading xmlLoading;
    System.Action  OnCheckIfCanEnterCompleteCallBack;
    System.Action OnSubmitCompleteCallBack;
    System.Action OnLoadXMLCompleteCallBack;

    /// <summary>
    /// The salt, the name and the score string are joined with no separator, for example the salt
    /// followed by ab10 for name ab and score 10.
    /// </summary>
    static string CalculateHashedPassword(string p_name, string p_score) {
		return Encryption.Sha256(_salt+p_name+p_score);
    }

	/// <summary>
	/// Score of the last check, reused by the retry.
	/// </summary>
	int p_scoreRec = 0;

   

    public void Awake()
    {
        instance = this;
    }
	void Start()
	{
		// Hides the message at once; SetUpdate(true) lets these tweens run while time is scaled to
		// zero.
		errorMSG.DOFade (0f, 0f).SetUpdate (true);
	}




	public tk2dTextMesh errorMSG;

	/// <summary>
	/// Watchdog ticks of one second before a check is abandoned.
	/// </summary>
	int requestTimeMax = 6;
	int requestTime = 0;

	/// <summary>
	/// Each run waits one second, adds a tick and restarts itself by name, so stopping by that name
	/// ends the chain. On the sixth tick the request is disposed, the give-up is tracked and the
	/// message is shown.
	/// </summary>
	IEnumerator CheckRequestTime()
	{
		yield return StartCoroutine (CoroutineUtil.WaitForRealSeconds (1f));
		requestTime++;

		if (requestTime >= requestTimeMax) {
			StopCoroutine ("CheckRequestTime");

			KillLeanLoader (xmlLoading);
			AnalyticsManager.TrackGiveUpLoadingXML();
			ShowNoInternetMsg (OnCheckIfCanEnterCompleteCallBack);
		} else {
			StartCoroutine ("CheckRequestTime");
		}


	}

	[EasyEditor.Inspector]
	public void CheckIfCanEnter(int p_score, System.Action p_callBack = null)
	{
        OnCheckIfCanEnterCompleteCallBack = p_callBack;
		p_scoreRec = p_score;


		int score = p_score + addScore_debug;

        System.Collections.Generic.Dictionary<string, object> postParams = new System.Collections.Generic.Dictionary<string, object>
        {
            { "action", "check"}
			, { "score", score.ToString() }
        };


		// Each request gets the whole 6-second budget from one watchdog chain.
		StopCoroutine ("CheckRequestTime");
		requestTime = 0;
		StartCoroutine ("CheckRequestTime");
		KillLeanLoader(xmlLoading);
		// The cache is not used as a fallback when the request fails.
		xmlLoading = LeanLoader.load(leaderboardPHP, new LLOptions()
    		.setOnLoad (OnCheckIfCanEnterComplete)
    		.setOnError (OnCheckIfCanEnterError)
    		.setUseCacheAsBackup (false)
    		.setPostParams (postParams));

    }

	int retry = 0;
	int maxRetry = 3;


	/// <summary>
	/// The retry count starts again after an answer or the message, so each check gets its three
	/// tries.
	/// </summary>
	void OnCheckIfCanEnterError(string p_response)
	{
		Debug.Log ("OnCheckIfCanEnterError : " + p_response);
		// For example, the first and second errors retry a frame later; the third shows the
		// message.
		retry++;
		if (retry < maxRetry) {
			StartCoroutine ("CheckIfCanEnterAgain");
		} else {
			retry = 0;
			// The watchdog would show the message a second time and call back twice.
			StopCoroutine ("CheckRequestTime");
            ShowNoInternetMsg(OnCheckIfCanEnterCompleteCallBack);
		}
	}

    /// <summary>
    /// Replaces the stored check callback with the argument. The fade-in ends after 1 s and the
    /// fade-out runs from 3 s to 5 s; its end runs the callback.
    /// </summary>
    public void ShowNoInternetMsg(System.Action p_callBack = null)
    {
        OnCheckIfCanEnterCompleteCallBack = p_callBack;
        Debug.Log("ShowMSG : ");
        errorMSG.gameObject.SetActive(true);
        errorMSG.DOFade(1, 1f).SetUpdate(true);
        errorMSG.DOFade(0, 2f).SetUpdate(true).SetDelay(3f).OnComplete(CheckIfCanEnterAgainTooManyTime);

    }


	/// <summary>
	/// Every failed check ends here with CAN_ENTER forced to false.
	/// </summary>
	void CheckIfCanEnterAgainTooManyTime()
	{

		errorMSG.gameObject.SetActive (false);
		CAN_ENTER = false;

        if (OnCheckIfCanEnterCompleteCallBack != null)
        {
            OnCheckIfCanEnterCompleteCallBack();
        }	
	}

	IEnumerator CheckIfCanEnterAgain()
	{
		// Retries a frame later with the stored score and callback; CheckIfCanEnter resets the
		// watchdog.
		yield return null;
		CheckIfCanEnter (p_scoreRec, OnCheckIfCanEnterCompleteCallBack);
	}



	void OnCheckIfCanEnterComplete(string p_response)
	{

		StopCoroutine ("CheckRequestTime");
		retry = 0;

		// Any reply other than exactly true counts as not entering.
		if (p_response == "true")
		{
			CAN_ENTER = true;
		}else
		{
			CAN_ENTER = false;
		}

		AnalyticsManager.EnterLeaderBoard (CAN_ENTER);

        if (OnCheckIfCanEnterCompleteCallBack != null)
        {
            OnCheckIfCanEnterCompleteCallBack();
        }	

 	}




    [EasyEditor.Inspector]
    public void Submit(int p_score, string p_name, System.Action p_callBack = null)
    {
		// One submit per component lifetime, unless the request failed.
		if (!canSubmit)
		{
			return;
		}

		canSubmit = false;

        OnSubmitCompleteCallBack = p_callBack;

		int score = p_score + addScore_debug;

        string scoreStr = score.ToString();

        string hashedPassword = CalculateHashedPassword(p_name, scoreStr);

        System.Collections.Generic.Dictionary<string, object> postParams = new System.Collections.Generic.Dictionary<string, object>
        {
            { "action", "submit" }
            , { "score", scoreStr }
            , { "name", p_name }
            , { "key", hashedPassword }
        };

		KillLeanLoader(xmlLoading);
		// Submits get no watchdog and no retry.
		xmlLoading = LeanLoader.load(leaderboardPHP, new LLOptions()
            .setOnLoad(OnSubmitComplete)
            .setOnError(OnSubmitError)
            .setUseCacheAsBackup(false)
            .setPostParams(postParams));

    }

    void OnSubmitComplete(string p_response)
    {
        Debug.Log("p_response : " + p_response);

		// Only exactly success counts; canSubmit stays false either way.
		if (p_response == "success")
		{
			IS_SUBMIT_SUCCESS = true;
		}else
		{
			IS_SUBMIT_SUCCESS = false;
		}

        if (OnSubmitCompleteCallBack!=null)
        {
            OnSubmitCompleteCallBack();
        }
    }

	/// <summary>
	/// On error the submit counts as failed, the callback still runs and a new submit is allowed.
	/// </summary>
	void OnSubmitError(string p_response)
	{
		Debug.Log ("OnSubmitError : " + p_response);
		canSubmit = true;
		IS_SUBMIT_SUCCESS = false;

        if (OnSubmitCompleteCallBack!=null)
        {
            OnSubmitCompleteCallBack();
        }
    }






	System.Xml.XmlDocument _xmlDoc;
	public System.Xml.XmlDocument xmlDoc { get { return _xmlDoc; } }

	/// <summary>
	/// Cleared for 1 / MaxXML_load seconds after each download starts.
	/// </summary>
	public bool IsXMLLoadAllow = true;
	float MaxXML_load = 1;


	public void LoadXML(System.Action p_callBack = null)
	{
        OnLoadXMLCompleteCallBack = p_callBack;

		if (IsXMLLoadAllow) {
			StartCoroutine ("Set_IsXMLLoadAllow");
			KillLeanLoader (xmlLoading);
			xmlLoading = LeanLoader.load (leaderboardXML, new LLOptions ()
	            .setOnLoad (OnLoadXMLComplete)
	            .setOnError (OnLoadXMLError)
	            .setUseCacheAsBackup (false)
	            .setUseCache (false));
		} else
        {  
            // When throttled, no request is made; the callback runs after 0.25 s with whatever
            // board GlobalData already holds.
            if (OnLoadXMLCompleteCallBack!=null)
            {
                StartCoroutine("OnLoadXMLCompleteCallBack_delay");
            }
        }
    }

	void OnLoadXMLError(string p_response)
	{
		// The last board loaded, if any, is shown again, as the throttle does.
		if (OnLoadXMLCompleteCallBack != null && GlobalData.xmlLeaderboardData != null)
		{
			StartCoroutine("OnLoadXMLCompleteCallBack_delay");
		}
	}

    IEnumerator OnLoadXMLCompleteCallBack_delay()
    {
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.25f));
        // The field is read when this fires, so the callback of the latest LoadXML call runs.
        OnLoadXMLCompleteCallBack();
    }


	void OnLoadXMLComplete(string p_response)
	{
		_xmlDoc = new XmlDocument ();
		// With no resolver, the parser does not load external resources.
		_xmlDoc.XmlResolver = null;
		// A malformed reply makes LoadXml throw, leaving GlobalData unchanged and the callback
		// unsent.
		_xmlDoc.LoadXml (p_response);
		GlobalData.xmlLeaderboardData = xmlDoc.DocumentElement;
		XmlLoader.RemoveCommentFromXmlNodeList (XmlLoader.ConvertNode2NodeList (GlobalData.xmlLeaderboardData));


        if (OnLoadXMLCompleteCallBack != null)
        {
            // Handed on after the screen's 0.23 s transition, as the replay is: a fast answer
            // reached the list while it was still hidden, and its rows never showed.
            StartCoroutine("OnLoadXMLCompleteCallBack_delay");
        }


    }

	/// <summary>
	/// The wait is 1 / MaxXML_load seconds: at most MaxXML_load downloads a second.
	/// </summary>
	IEnumerator Set_IsXMLLoadAllow()
	{
		IsXMLLoadAllow = false;
		yield return StartCoroutine (CoroutineUtil.WaitForRealSeconds (1 / MaxXML_load));
		IsXMLLoadAllow = true;
	}

	public void OnDestroy()
	{
		// Stops the watchdog, the throttle and any delayed callback, and disposes a pending
		// request.
		StopAllCoroutines ();
		KillLeanLoader (xmlLoading);
	}
}
