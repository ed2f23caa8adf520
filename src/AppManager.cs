/*
 * Holds game-wide state behind a static facade: a singleton that is found or created on demand,
 * static references to the player and time manager, and pause, control and restart logic driven by
 * Time.timeScale. Restarting increments the play number, resumes time, revives the player and
 * broadcasts a RESTART global event for listeners to react to. The preference helpers send each
 * read and write to ObscuredPrefs or PlayerPrefs, depending on isObscuredPrefs.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Sirenix.OdinInspector;
using PathologicalGames;
using DG.Tweening;

public class AppManager : MonoBehaviour {

	public const string playetTag = "Player";
    public static int currentLevel;
	
	//external reference
	public static TimeManager timeManager;

	public static Player player;
	
	public 	Camera _gameCam; 
	

	

	

	public GameObject[] toActivateOnStartList;
	public GameObject[] toDIactivateOnStartList;

    public bool isDebug  = true;

	public bool isPauseOnStart = true;

	public bool isObscuredPrefs = true;

	#region singleton

	private static AppManager s_Instance = null;
	/// <summary>
	/// Looks for an existing AppManager in the scene first and only creates a new GameObject with
	/// one attached when none is found, so reads never return null.
	/// </summary>
	public static AppManager instance
	{
		get
		{
			
			if(s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(AppManager)) as AppManager;		
			}
			
			if (s_Instance == null)
			{
				var obj = new GameObject("AppManager");
				s_Instance = obj.AddComponent(typeof(AppManager)) as AppManager;
				Debug.Log("Could not locate an AppManager object. > AppManager was Generated Automaticly.");
			}
			return s_Instance;
		}
	}
	
	
	/// <summary>
	/// Clearing the cached reference at quit means a later access searches the scene again instead
	/// of reusing the cached object.
	/// </summary>
	void OnApplicationQuit()
	{
		s_Instance = null;
	}

    public static AppManager i { get { return instance; } }

    public static bool isDebugMode { get { return instance.isDebug; } }

	#endregion



	static Rigidbody2D _playerRigidBody;





	/// <summary>
	/// Fetched from the player on first read and cached; player must already be set by then.
	/// </summary>
	public static Rigidbody2D playerRigidBody {
				get {
			if(_playerRigidBody == null)
			{
					_playerRigidBody = player.GetComponent<Rigidbody2D>();
			}

						return _playerRigidBody;
				}

				set {
						_playerRigidBody = value;
				}
		}



	#region Gameplay

	
	public static Camera gameCam { get { return instance._gameCam; } }

    public static bool isGamePlaying { get { return isControlAllowed; } }


	/// <summary>
	/// False while time is stopped by PauseGame or while the player is dead; player must be
	/// assigned before this is read.
	/// </summary>
	public static bool isControlAllowed{
		get{
			
			bool val = true;

            if (Time.timeScale == 0 || player.isDead)
            {
                val = false;
            }

            
            return val;
		}
	}

	

	public static void PauseGame()
	{
		Time.timeScale = 0;
		
		
		
	}
	
	
	public static void ResumeGame()
	{
		Time.timeScale = 1;
		
		
		
	}


	public int replayNum_i = 0;


	/// <summary>
	/// Stored on the singleton instance; AnalyticsManager.StartGamePlay reports it as the play
	/// number.
	/// </summary>
	public static int  playNum {
		get{
			
			return instance.replayNum_i;
		}
		
		
		set{
			instance.replayNum_i = value;
		}
		
		
		
		
	}

	
	/// <summary>
	/// Increments the play number, sets timeScale back to 1, revives the player, then broadcasts
	/// RESTART and resets the boss spawner.
	/// </summary>
	public static void RestartGame(){

		playNum++;


		ResumeGame ();

		player.Revive ();

		GlobalEventManager.DispatchGlobalEvent("RESTART");

		BossSpawner.Reset ();

	}





	#endregion
	
	
	
	

	
	/// <summary>
	/// Null entries in either list are skipped; activation runs before deactivation, so an object
	/// in both lists ends up inactive.
	/// </summary>
	void Awake () {
		
		
		
		if (toActivateOnStartList != null) {
			for(int i = 0 ; i < toActivateOnStartList.Length; i ++)
			{
				if(toActivateOnStartList[i] != null)
					toActivateOnStartList[i].SetActive(true);
				
			}
		}

		if (toDIactivateOnStartList != null && toDIactivateOnStartList.Length > 0) {
			for (int i = 0; i < toDIactivateOnStartList.Length; i++) {
					if (toDIactivateOnStartList[i] != null)
							toDIactivateOnStartList[i].SetActive (false);
	
			}
		}
		 
			
		
		timeManager = GetComponent<TimeManager>();
		
		
	}
	
	
	
	
	
	public void Start(){

		if (isPauseOnStart) {
			
			PauseGame();
			
			
			
			
			// Doubles DOTween's global speed multiplier when the game starts paused.
			DOTween.timeScale = 2;
		}


		



	}
	
	
	
	public static void SetPlayerPref_int(string key, int val){
		if (instance.isObscuredPrefs) {
			
			ObscuredPrefs.SetInt (key,val);
		}
		else{
			
			PlayerPrefs.SetInt(key,val);
		}
	}
	
	
	/// <summary>
	/// Returns 0 when the key is absent from whichever store is selected.
	/// </summary>
	public static int GetPlayerPref_int(string key){
		if (HasPlayerPref_int(key)) {
			if (instance.isObscuredPrefs) {
				return ObscuredPrefs.GetInt (key);
			}
			else{
				return PlayerPrefs.GetInt(key);
			}
		} else {
			return 0;		
		}
	}
	
	public static bool HasPlayerPref_int(string key){
		if (instance.isObscuredPrefs) {
			return ObscuredPrefs.HasKey (key);
		}else{
			
			
			return PlayerPrefs.HasKey(key);
		}
		
	}


	/// <summary>
	/// Existence is checked with the same key test as the int helper, and a missing key yields 1
	/// rather than 0.
	/// </summary>
	public static float GetPlayerPref_float(string key){
		if (HasPlayerPref_int(key)) {
			if (instance.isObscuredPrefs) {
				return ObscuredPrefs.GetFloat (key);
			}
			else{
				return PlayerPrefs.GetFloat(key);
			}
		} else {
			return 1;		
		}
	}
	
	public static void SetPlayerPref_float(string key, float val){
		if (instance.isObscuredPrefs) {
			
			ObscuredPrefs.SetFloat (key,val);
		}
		else{
			
			PlayerPrefs.SetFloat(key,val);
		}
	}
	



	
	#region EDITOR
	
	
	[EasyEditor.Inspector]
	public void ReloadScene(){
		
		Application.LoadLevel(0);
	}
	
	#endregion

}
