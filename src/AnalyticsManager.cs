/*
 * Sends gameplay and UI analytics to two backends at once: each static method builds a Unity
 * Analytics CustomEvent and mirrors it as a Google Analytics event, screen or timing call through
 * the shared googleAnalyticsV4 component. The static methods rely on two pieces of setup on the
 * scene component: Awake sets instance, and InitTracking assigns googleAnalyticsV4. A gameplay
 * session is opened by StartGamePlay and closed by one of the two end methods. Both
 * timeStartGamePlay and the per-second counter gamePlaySec measure the session. The end methods
 * reset the start time to -1, so a second end call reports nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Analytics;
using Sirenix.OdinInspector;
using Pixelplacement;

public class AnalyticsManager : MonoBehaviour {

	public static AnalyticsManager instance;
	/// <summary>
	/// Static, so once any instance has run InitTracking, later calls from this or any other
	/// instance skip re-sending the start events.
	/// </summary>
	public static bool 				isInit = false;
	/// <summary>
	/// Assigned only in InitTracking; every static send method below dereferences it, so
	/// InitTracking has to run before any of them.
	/// </summary>
	public static GoogleAnalyticsV4 googleAnalyticsV4;

	/// <summary>
	/// Whole seconds counted by Incr_gamePlaySec since the last StartGamePlayCount, reported as the
	/// GamePlay_end_2 duration.
	/// </summary>
	public int	gamePlaySec = 0;

	
	/// <summary>
	/// Time.time at the last StartGamePlay, or -1 while no session is open; the end methods treat
	/// -1 as nothing to report.
	/// </summary>
	static float		timeStartGamePlay = -1;

	/// <summary>
	/// Converted to the death_* string constants by DeathType before sending.
	/// </summary>
	public enum DEATH_TYPE_enum{
		DEATH_ENEMY,
		DEATH_BOSS,
		DEATH_TRAP,
		DEATH_FOG,
		DEATH_OTHER,
			
		
	}


	public DEATH_TYPE_enum deathTypeEnum = DEATH_TYPE_enum.DEATH_OTHER;

	public const string setting_support = "setting_support";
	public const string TermsofUse = "TermsofUse";
	public const string UserAgreement = "UserAgreement";
	public const string PrivacyPolicy = "PrivacyPolicy";

	public const string gamestop_order = "gamestop_order";
	public const string gamestop_storeLocation = "gamestop_storeLocation";
	
	public const string shareType_StartScreenUICapt = "StartScreenUICapt";
	public const string shareType_completionUICapt = "completionUICapt";
	public const string shareType_GamePlayCapt = "GamePlayCapt";
	public const string shareType_Badge = "Badge";


	/// <summary>
	/// Event values sent by DeathType, one for each DEATH_TYPE_enum member.
	/// </summary>
	public const string DEATH_TRAP 	= "death_trap";
	public const string DEATH_ENEMY 	= "death_enemy";
	public const string DEATH_BOSS		= "death_boss";
	public const string DEATH_FOG 		= "death_fog";
	public const string DEATH_OTHER	= "death_other";
	
	/// <summary>
	/// The Unity event carries the raw name under "UI", while Google Analytics receives it
	/// prefixed, e.g. "menu" becomes "ScreenType_menu".
	/// </summary>
	public static void SendScreenHit(string p_screenName) {
		
		Debug.Log("AnalyticsManager : SendScreenHit : " + p_screenName);
		string category = "ScreenType";
		
		Analytics.CustomEvent ("ScreenType", new Dictionary<string, object> ()
		                       {
			{"UI", p_screenName }
		});
		
		googleAnalyticsV4.LogScreen(category+"_"+p_screenName);
		
	}
	
	
	/// <summary>
	/// The button name becomes the Google Analytics action and the URL its label, with a value of
	/// 1; the legal variant below follows the same layout.
	/// </summary>
	public static void OutboundClick_EventHit_Promo(string p_url, string p_btName) {
		Analytics.CustomEvent ("outboundClick_promo", new Dictionary<string, object> () {
			{"btName", p_btName },
			{"url", p_url },
		});
		
		googleAnalyticsV4.LogEvent ("outboundClick_promo", p_btName, p_url, 1);
		
	}
	
	
	public static void OutboundClick_EventHit_Legal(string p_url, string p_btName) {
		
		Analytics.CustomEvent ("outboundClick_Legal", new Dictionary<string, object> ()
		                       {
			{"btName", p_btName },
			{"url", p_url },
		});
		
		googleAnalyticsV4.LogEvent("outboundClick_Legal", p_btName, p_url, 1);
		
	}
	
	
	
	
	
	/// <summary>
	/// Opens a session: records the start time, restarts the seconds counter from 0, reports the
	/// current play number, and logs the gameplay screen the same way SendScreenHit would for
	/// "gamePlay". It uses instance, so Awake must have run.
	/// </summary>
	public static void StartGamePlay() {
		timeStartGamePlay = Time.time;
		
		Analytics.CustomEvent ("GamePlay_start", new Dictionary<string, object> ()
		                       {
			{"GamePlay_Num", AppManager.playNum }
		});

		instance.StartGamePlayCount ();

		googleAnalyticsV4.LogEvent("GamePlay_start", "GamePlay_start_Action", "GamePlay_Num", AppManager.playNum);
		
		string category = "ScreenType";
		
		Analytics.CustomEvent ("ScreenType", new Dictionary<string, object> ()
		                       {
			{"UI", "gamePlay" }
		});
		
		googleAnalyticsV4.LogScreen(category+"_"+"gamePlay");
	}


	/// <summary>
	/// Closes a session ended by death and sends two durations: the rounded Time.time difference,
	/// e.g. 42.6 s becomes 43, and the coroutine's whole-second count. Both run on scaled time, so
	/// stretches spent with Time.timeScale at 0 are not counted.
	/// </summary>
	public static void TrackGamePlayEnd() {
		Debug.Log ("TrackGamePlayEnd : " + timeStartGamePlay);

		// With no open session there is no start time, so nothing is sent and the counter is left
		// running as it was.
		if (timeStartGamePlay == -1) {

						return;
		}
	
	
	
		float endTime = 0;
	
		if(timeStartGamePlay != -1){
			endTime = Time.time - timeStartGamePlay;
		}
		
		
		
		
		
		long duration = (long) Mathf.Round (endTime);

		// Stopping the counter leaves gamePlaySec at its final value until the next
		// StartGamePlayCount resets it.
		instance.StopGamePlayCount ();



		Analytics.CustomEvent ("GamePlay_end", new Dictionary<string, object> ()
		                       {
			{"duration", duration },
			{"end_onDie", true }
		});

		Analytics.CustomEvent ("GamePlay_end_2", new Dictionary<string, object> ()
		                       {
			{"duration", instance.gamePlaySec },
			{"end_onDie", true }
		});


	
		googleAnalyticsV4.LogTiming("GamePlay_end", duration, "OnDie_GamePlay", "onDie - true");
		googleAnalyticsV4.LogTiming("GamePlay_end_2", instance.gamePlaySec, "OnDie_GamePlay", "onDie - true");


		// Closing the session makes any later end call, from either end method, return early.
		timeStartGamePlay = -1;
	}
	


	/// <summary>
	/// This path sends only GamePlay_end; it stops the seconds counter, so the next session counts
	/// from a single chain.
	/// </summary>
	public static void TrackGamePlayTimeNotDie() {
		if (timeStartGamePlay == -1) {
			
			return;
		}
		
		float endTime = 0;
		
		if(timeStartGamePlay != -1){
			endTime = Time.time - timeStartGamePlay;
		}
		
		// Uses the same rounding as TrackGamePlayEnd; this path reports only the Time.time-based
		// duration, with end_onDie set to false.
		long duration = (long) Mathf.Round (endTime);

		instance.StopGamePlayCount ();
		
		Analytics.CustomEvent ("GamePlay_end", new Dictionary<string, object> ()
		                       {
			{"duration", duration },
			{"end_onDie", false }
		});
		
		googleAnalyticsV4.LogTiming("GamePlay_end", duration, "OnQuit_GamePlay", "onDie - false");
		
		timeStartGamePlay = -1;
	}



	/// <summary>
	/// Callers normally pass one of the shareType_* constants; shareType becomes the Google
	/// Analytics action and shareVal its label.
	/// </summary>
	public static void Share(string shareType, string shareVal = "") {
		
		Analytics.CustomEvent ("share", new Dictionary<string, object> ()
		                       {
			{"shareType", shareType },
			{"shareVal", shareVal }
		});
		
		googleAnalyticsV4.LogEvent ("share", shareType, shareVal, 1);
	}



	public static void BadgeGained (string p_badgeName) {
		
		Debug.Log ("BadgeGained");
		Analytics.CustomEvent ("badge_Gained", new Dictionary<string, object> ()
		                       {
			{"badgeName", p_badgeName }
		});
		
		googleAnalyticsV4.LogEvent ("badge_Gained", p_badgeName, p_badgeName, 1);
	}



	public static void EnterLeaderBoard(bool p_value) {

		Analytics.CustomEvent ("enterLeaderBoard", new Dictionary<string, object> ()
		                       {
			{"data", true }
		});
		
		googleAnalyticsV4.LogEvent ("enterLeaderBoard", "CanEnterLeaderBoard", "true", 1);
	}
	

	public static void GetNewHighScore(bool p_value) {

		Analytics.CustomEvent ("NewHighScore", new Dictionary<string, object> ()
		                       {
			{"data", true }
		});
		
		googleAnalyticsV4.LogEvent ("NewHighScore", "beatOwnHighScore", "true", 1);
	
	}


	/// <summary>
	/// The flag goes as-is to Unity Analytics, while Google Analytics gets one of two fixed action
	/// and label pairs.
	/// </summary>
	public static void IsOnline(bool p_value) {

		Analytics.CustomEvent ("IsOnline", new Dictionary<string, object> ()
		                       {
			{"IsOnlineVal", p_value }
		});
		
		if (p_value) {
			googleAnalyticsV4.LogEvent ("IsOnline", "true on start", "true", 1);
		} else {
			googleAnalyticsV4.LogEvent ("IsOnline", "false on start", "false", 1);
		}

	}

	/// <summary>
	/// One Unity event carries all six counts, while Google Analytics gets six separate events in
	/// the same category, each with its count as the event value.
	/// </summary>
	public static void GamePlayValue(int p_score,int p_kill,int p_bossKill,int p_weapon,int p_pickup,int p_magic) {
		
		Analytics.CustomEvent ("GamePlayValue", new Dictionary<string, object> ()
                       {
			{"score", p_score },
			{"kill", p_kill },
			{"boss_kill", p_bossKill },
			{"weapon", p_weapon },
			{"pickup", p_pickup },
			{"magic", p_magic }
		});
		
		googleAnalyticsV4.LogEvent("GamePlayValue", "score", "scoreVal", p_score);
		googleAnalyticsV4.LogEvent("GamePlayValue", "kill", "killVal", p_kill);
		googleAnalyticsV4.LogEvent("GamePlayValue", "boss_kill", "boss_killVal", p_bossKill);
		googleAnalyticsV4.LogEvent("GamePlayValue", "weapon", "weaponVal", p_weapon);
		googleAnalyticsV4.LogEvent("GamePlayValue", "pickup", "pickupVal", p_pickup);
		googleAnalyticsV4.LogEvent("GamePlayValue", "magic", "magicVal", p_magic);
	}


	/// <summary>
	/// The default branch also yields death_other for any value outside the declared members, such
	/// as an integer cast to the enum.
	/// </summary>
	public static void DeathType(DEATH_TYPE_enum p_deathType) {

		string type = DEATH_OTHER;

		switch (p_deathType)
		{
		case DEATH_TYPE_enum.DEATH_ENEMY:
			type = DEATH_ENEMY;
			break;

		case DEATH_TYPE_enum.DEATH_BOSS:
			type = DEATH_BOSS;
			break;

		case DEATH_TYPE_enum.DEATH_TRAP:
			type = DEATH_TRAP;
			break;

		case DEATH_TYPE_enum.DEATH_FOG:
			type = DEATH_FOG;
			break;

		case DEATH_TYPE_enum.DEATH_OTHER:
			type = DEATH_OTHER;
			break;

		default : 
			type = DEATH_OTHER;
			break;

		}

		Analytics.CustomEvent ("death_type", new Dictionary<string, object> ()
		                       {
			{"type", type }
		});
		
		googleAnalyticsV4.LogEvent("death_type", type, type, 1);

	}
	




	/// <summary>
	/// Sends a fixed event with no arguments; the Unity payload uses "Too long to load" as its key.
	/// </summary>
	public static void TrackGiveUpLoadingXML(){
		
		
		Analytics.CustomEvent ("internetVerWeak", new Dictionary<string, object> ()
		                       {
			{"Too long to load", "stop loading" }
		});
		
		
		googleAnalyticsV4.LogEvent ("internetVerWeak", "Too long to load", "stop loading", 1);


	}






	
	/// <summary>
	/// If several components exist, the last one to wake wins, since each overwrites the static
	/// reference.
	/// </summary>
	public void Awake(){
		instance = this;
	}
	
	/// <summary>
	/// The coroutine is started by name because StopGamePlayCount stops it by that same name.
	/// </summary>
	public void StartGamePlayCount(){

			gamePlaySec = 0;
		
			StartCoroutine ("Incr_gamePlaySec");

	}

	public void StopGamePlayCount(){
		StopCoroutine ("Incr_gamePlaySec");
	}

	/// <summary>
	/// Adds one per second of scaled time by waiting, incrementing, then starting a fresh copy of
	/// itself under the same name instead of looping. Each link is therefore a new coroutine with
	/// that name, which StopCoroutine("Incr_gamePlaySec") can still reach.
	/// </summary>
	IEnumerator Incr_gamePlaySec(){

		   

		yield return new WaitForSeconds(1);

		gamePlaySec ++;
		
		
		StartCoroutine ("Incr_gamePlaySec");
	}
	
	/// <summary>
	/// The static isInit guard lets the body run once per app run. It fetches GoogleAnalyticsV4
	/// from this same GameObject, so that component must be attached here. Both backends get a
	/// fixed Android platform value.
	/// </summary>
	public void InitTracking () {

		if(isInit == false){
		
		isInit = true;
	
			Analytics.CustomEvent ("platform", new Dictionary<string, object> ()
			                       {
				{"type", "Android" }
			});
			
			
			Analytics.CustomEvent ("start_app", new Dictionary<string, object> ()
			                       {
				{"data", true }
			});
			
			googleAnalyticsV4 = GetComponent<GoogleAnalyticsV4>();

			googleAnalyticsV4.LogEvent("APP", "start", "start_app", 1);
			googleAnalyticsV4.LogEvent("platform", "type", "Android", 1);

			
		}
		
		
		
	}



	

}//EOF	
