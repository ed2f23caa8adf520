/*
 * Scene-level menu controller reached through a lazy singleton. It tracks the shown
 * ScreenTransition and the one before it, routes button clicks, and reacts to the NC_GameEnd,
 * NC_PlayerDie and RESTART global events. Each screen change calls ResetScreen to tween the old
 * screen out, then stores PlayInTween's result as the current screen. At game end, a leaderboard
 * eligibility check and a fade to black run side by side. afterDeathScreen and isOnGameEnd2Tried
 * make the after-death screen appear only once both have finished. Static fields (isRestartStatic,
 * isFirstStart, wasOnline) carry state across scene reloads.
 */
using UnityEngine;
using System.Collections;
using EasyEditor;

public class UI_Manager: MonoBehaviour {


	//Singleton
	private static UI_Manager s_Instance = null;
	/// <summary>
	/// Looks for an existing UI_Manager in the scene first, and creates a new GameObject with one
	/// only if none is found.
	/// </summary>
	public static UI_Manager instance
	{ 
		get {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType(typeof(UI_Manager)) as UI_Manager;
			}
			
			if (s_Instance == null) {
				var obj= new GameObject("UI_Manager");
				s_Instance = obj.AddComponent(typeof(UI_Manager)) as UI_Manager;
				Debug.Log("Could not locate an UI_Manager object. > UI_Manager was Generated Automaticly.");
			}
			return s_Instance;
		} 
	}
	
	/// <summary>
	/// Drops the cached static reference, so a later access goes through the search-or-create path
	/// again.
	/// </summary>
	void OnApplicationQuit() 
	{
		s_Instance = null;
	}
	
	public static UI_Manager i { 
		get {
				return instance;
		}
	}




	public static float score_static;


	public Camera gameCam;
	public Camera bloodCam;



	
	public float score;
	public ScreenTransition startScreen;
	public GameObject startScreenBt_text;
	public GameObject startScreenBt_textAlt;

	public ScreenTransition pauseScreen;

	public ScreenTransition leaderboardScreen_ENTER;
	public ScreenTransition leaderboardScreen;
	public ScreenTransition completionScreen;
	public ScreenTransition dieScreen;

	public ScreenTransition controlCenter;
	public ScreenTransition badge;

	public ScreenTransition melrifenScreen;


	public ScreenTransition _currentScreen;
	public ScreenTransition prevScreen;

	/// <summary>
	/// A null assignment is ignored, so assigning a PlayInTween result that is null keeps the
	/// previous screen.
	/// </summary>
	public ScreenTransition currentScreen{
		set{
			if(value != null ){
				_currentScreen = value;
			}
		}
		get{ 
			return _currentScreen;
		}
	}


	public BoxCollider pauseBt;


	public DarkTonic.MasterAudio.PlaylistController playListAmbient;


	/// <summary>
	/// Static, so the value survives scene reloads. The setter fires ON_IS_PROMO_TIME_READY only on
	/// an actual change, so setting the same value twice dispatches once.
	/// </summary>
	public static int _isPromoOrderTime = -1; 
	public int isPromoOrderTime{
		set{
			if(_isPromoOrderTime != value)
			{
				_isPromoOrderTime = value;
				GlobalEventManager.DispatchGlobalEvent("ON_IS_PROMO_TIME_READY");
			}
		}
		get{
			return _isPromoOrderTime;
		}
	}

	//Settings



	 
	[Inspector(group="Control")]
	
	public GameObject Control_mainMenu;
	public GameObject Control_legalMenu;
	public GameObject Control_audioMenu;

	public tk2dUIScrollbar audio_fx_volumeSlider;
	public tk2dUIScrollbar audio_music_volumeSlider;

	[Inspector(group="Leaderboard")]

	public LoaderBoardScrollerController loaderBoardScrollerController;

	public ScrollPromoController promoScrollerController;

	public bool isPreloadPromo = false;

	/// <summary>
	/// Static flags that keep their value across Application.LoadLevel; wasOnline remembers
	/// connectivity from the previous game end.
	/// </summary>
	public static bool isFirstStart = true;
	private static bool wasOnline = true;


	public void Update()
	{

		// Back keys act only while time is slowed to 0.5 or less (paused or stopped); during
		// normal play they are ignored.
		if(Time.timeScale > 0.5f) return;

		// GetKeyDown, so a key held over several frames acts once.
		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Menu) || Input.GetKeyDown(KeyCode.DownArrow) )
		{
			// Start screen quits the app, pause screen resumes, and any other screen reloads the
			// level.
			if( currentScreen == startScreen)
			{ 
				Application.Quit();
			}
			else if( currentScreen == pauseScreen )
			{ 
				ResumeGame();
			} 
			else 
			{
				ReloadLevel();
			}
		}
	}

	 
	public void StartMusic()
	{
		AudioList.PlayMusic("Souls_music_Menu-02B-added-melody");
	}
	
	/// <summary>
	/// Badge values are reset before any subscreen or listener setup. The listeners registered here
	/// are removed in OnDestroy.
	/// </summary>
	public void Start()
	{
		GlobalData.ResetBadgeValOnNewGame ();

		Start_subScreen();
		GlobalEventManager.AddListener("NC_GameEnd", OnGameEnd, this); 
		GlobalEventManager.AddListener("NC_PlayerDie", OnPlayerDie, this); 
		GlobalEventManager.AddListener("RESTART", OnRestart, this); 


		pauseScreen.gameObject.SetActive(false);
		leaderboardScreen.gameObject.SetActive(false);
		leaderboardScreen_ENTER.gameObject.SetActive(false);
		completionScreen.gameObject.SetActive(false);
		dieScreen.gameObject.SetActive(false);
		pauseBt.gameObject.SetActive(false);


		// Set even on the restart path, where the start screen is hidden, so the next ResetScreen
		// has a screen to tween out.
		currentScreen = startScreen;


		StartMusic();

		// After a full reload triggered by OnClickStartBt, play starts automatically after 0.3 s
		// instead of waiting on the start screen.
		if( isRestartStatic ){
			isRestartStatic = false;

			startScreen.gameObject.SetActive(false);
			StartCoroutine("StartGameWithDelay");

		}else{

			startScreen.gameObject.SetActive(true);
		}

		// On the first launch startScreenBt_text stays and its Alt is hidden; on every later load
		// it is the other way round.
		if(!isFirstStart){
			startScreenBt_text.SetActive(false);
		}else{
			startScreenBt_textAlt.SetActive(false);
		}
		isFirstStart = false;


		AnalyticsManager.instance.InitTracking();


		StartCoroutine("PreloadPromoWaitOn");
	}

	/// <summary>
	/// Waits one frame after starting the promo preload, then fades the black cover away over 2 s.
	/// </summary>
	IEnumerator PreloadPromoWaitOn()
	{
		PreloadPromo ();
		
		yield return null;

		BlackFader.FadeTo(0, 2, null); //fade out
	}

	void PreloadPromo ()
	{
		// Runs only when preloading is enabled and the promo list is not built yet.
		if(isPreloadPromo && !promoScrollerController.isCreated)
		{

			PromoCom.instance.PlayerPrefCheck_isPromoOrderTime ();
			
			// Online, the XML load is started with no callback; offline, the list is built
			// directly.
			if (InternetUtils.isOnline) {
				PromoCom.instance.LoadXML(null);
			}
			else
			{
				promoScrollerController.CreatePromoList(); 
			}
		}
	}

	void OnRestart()
	{
		//Tracking restart
		AnalyticsManager.StartGamePlay();

		//audio
		DarkTonic.MasterAudio.PlaylistController.InstanceByName("PlaylistController_music",true).FadeToVolume(1,1);
	}

	void OnPlayerDie()
	{
		AnalyticsManager.TrackGamePlayEnd ();
		
		// Two chained 0.8 s delays: the die screen shows first, then the menu music starts.
		Invoke("OnPlayerDie2",0.8f);
	}

	void OnPlayerDie2()
	{
		pauseBt.gameObject.SetActive(false);


		currentScreen =  dieScreen.PlayInTween(GamePlayTuner.general.ui_MsgAfterDeath);

		Invoke("OnPlayerDie3",0.8f);
	}

	void OnPlayerDie3()
	{
		AudioList.PlayMusic("Souls_music_Menu-03");
	}
	
	
	IEnumerator StartGameWithDelay()
	{
		yield return StartCoroutine( CoroutineUtil.WaitForRealSeconds( 0.3f ) );
		
		OnClickStartBt();
	}
	
	public void OnDestroy() 
	{
		GlobalEventManager.RemoveListenerOnDestroy("NC_GameEnd", OnGameEnd, this); 
		GlobalEventManager.RemoveListenerOnDestroy("NC_PlayerDie", OnPlayerDie, this); 

		GlobalEventManager.RemoveListenerOnDestroy("RESTART", OnRestart, this); 
	}



	public void OnClickMainMenuBt()
	{
		ReloadLevel();
	}

	//SoC NET
	public void ShareImgOnPause()
	{
		AnalyticsManager.Share ("GamePlayCapt", string.Empty);
		SocNetShareManager.instance.ShareImgOnPause ();
	}

	public void ShareSocNetStart()
	{
		AnalyticsManager.Share ("StartScreenUICapt", string.Empty);

		SocNetShareManager.instance.ShareImg ();
	}

	public void ShareSocNetCompletion()
	{
		AnalyticsManager.Share ("completionUICapt", string.Empty);

		SocNetShareManager.instance.ShareImg ();
	}

	public void ShareBadgeSocNet()
	{
		SocNetShareManager.instance.ShareImgBadge ();
	}

	public void OnClickStartBt_MAIN()
	{
		// Cleared so the reload triggered by the fade shows the start screen instead of
		// auto-starting.
		isRestartStatic = false;

		BlackFader.FadeTo(1, 1, ReloadLevel); //fadeOut


	}

	/// <summary>
	/// Reloads scene index 1; the new instance's Start then rebuilds all screens.
	/// </summary>
	void ReloadLevel()
	{
		StartMusic();
		Application.LoadLevel (1);
	}

	/// <summary>
	/// Static so it survives the reload, and Start reads it to skip the start screen.
	/// </summary>
	static public bool isRestartStatic;
	int restartCount = 0;

	/// <summary>
	/// restartCount belongs to this instance, so it begins at 0 after each reload. The first start
	/// in a scene resets screens and restarts in place. The second one sets isRestartStatic and
	/// reloads the scene, whose Start then calls this again with the count at 0, giving an in-place
	/// restart.
	/// </summary>
	public void OnClickStartBt()
	{
		restartCount ++;

		if(restartCount >= 2){
			restartCount = 0;
			isRestartStatic = true;

			BlackFader.FadeTo(1, 1, ReloadLevel); //fadeOut
			AnalyticsManager.TrackGamePlayTimeNotDie();

		}else {

			ResetScreen();
			StartCoroutine("RestartGameWithDelay");

		}
	}


	IEnumerator RestartGameWithDelay()
	{
		yield return StartCoroutine( CoroutineUtil.WaitForRealSeconds( 0.3f ) );

		RestartGame();
	}

	void RestartGame()
	{
		AppManager.RestartGame ();
	}

	void ResetGame()
	{
		ReloadLevel();
	}

	public void RseetControlMenuList()
	{
		Control_mainMenu.SetActive(true);
		Control_legalMenu.SetActive(false);
		Control_audioMenu.SetActive(false);
	}

	public void OnClickLegalBt()
	{
		Control_legalMenu.SetActive(true);
		Control_audioMenu.SetActive(false);
		Control_mainMenu.SetActive(false);
	}

	public void OnClickAudioBt()
	{
		Control_mainMenu.SetActive(false);
		Control_legalMenu.SetActive(false);
		Control_audioMenu.SetActive(true);
	}


	public void OnClickLegal_TermsofUse_Bt()
	{
		OnLinkBtClick_Legal("http://www.publisher.example/Terms.html","TermsofUse"); 
	}

	public void OnClickLegal_UserAgreement_Bt()
	{
		OnLinkBtClick_Legal("http://www.publisher.example/company/eula.html","UserAgreement"); 
	}

	public void OnClickLegal_PrivacyPolicy_Bt()
	{
		OnLinkBtClick_Legal("http://www.publisher.example/company/privacy.html","PrivacyPolicy"); 
	}

	public void OnClickSupportBt()
	{
		OnLinkBtClick_Legal("http://www.publisher.example/company/support.html","setting_support"); 
	}

		



	public ScreenTransition screenBeforeOption;

	/// <summary>
	/// Fades music to silence over 1 s and hides the pause button until ResumeGame restores it.
	/// </summary>
	private void PauseGame()
	{
		currentScreen =  pauseScreen.PlayInTween(0.23f);
		AppManager.PauseGame ();

		DarkTonic.MasterAudio.PlaylistController.InstanceByName("PlaylistController_music",true).FadeToVolume(0,1);

		pauseBt.enabled = false;
		pauseBt.gameObject.SetActive(false);
	}

	/// <summary>
	/// Music comes back over 2.5 s, slower than the 1 s pause fade.
	/// </summary>
	private void ResumeGame()
	{
		pauseBt.enabled = true;
		pauseBt.gameObject.SetActive(true);

		ResetScreen();
		AppManager.ResumeGame ();


		//audio

		DarkTonic.MasterAudio.PlaylistController.InstanceByName("PlaylistController_music",true).FadeToVolume(1,2.5f);
	}


	/// <summary>
	/// Counts offline retries for ShowLeaderboard and is never reset within this instance.
	/// </summary>
	int tentative_isOnline = 0;

	void ShowLeaderboard()
	{

		// Up to four times, clearing isChecked forces InternetUtils to test the connection again;
		// after that the offline state is left as is.
		if(!InternetUtils.isOnline && tentative_isOnline < 4){
			tentative_isOnline ++;
			InternetUtils.isChecked = false; //recheck internet connection
		}

		if (InternetUtils.isOnline) {
			LeaderboardCom.instance.LoadXML(OnLeaderboardXmlData_ready);
		}
		else
		{
			loaderBoardScrollerController.CreateLeaderBoard();
		}

		ResetScreen();
		currentScreen = leaderboardScreen.PlayInTween(0.23f);
	}

	public void OnLeaderboardXmlData_ready() 
	{
		if( loaderBoardScrollerController ){
			loaderBoardScrollerController.CreateLeaderBoard();
		}
	}

	public void OnClickSound()
	{
		Debug.Log(  "OnClickSound: Doing something now", this);
	}

	public void OnClickMusic()
	{
		Debug.Log(  "OnClickMusic: Doing something now", this);
	}

	void Start_subScreen()
	{
		controlCenter.gameObject.SetActive(false);
		badge.gameObject.SetActive(false);
		melrifenScreen.gameObject.SetActive(false);
	}


	/// <summary>
	/// prevScreen equal to currentScreen falls back to the main menu. The leaderboard goes through
	/// ShowLeaderboard so its data is reloaded.
	/// </summary>
	public void OnBackBtClick(){
		if(prevScreen == currentScreen){
			OnMainMenuClick();
		}else{
			if(prevScreen == leaderboardScreen) ShowLeaderboard();
			else{
				// Copied first because ResetScreen overwrites prevScreen with the screen being
				// closed.
				ScreenTransition _prevScreen = prevScreen;
				ResetScreen();
				currentScreen = _prevScreen.PlayInTween(0.23f);
			}
		}
	}

	/// <summary>
	/// While any screen tween is playing, a non-forced call does nothing and leaves currentScreen
	/// and prevScreen unchanged.
	/// </summary>
	private void ResetScreen(bool isForce = false){
		if(ScreenTransition.isPlayingTween && !isForce)
		{
			return;
		}

		if(currentScreen != null)
		{
			currentScreen.PlayOutTween();
			prevScreen = currentScreen;
			// Past the setter, which ignores null: no screen is current until the next one shows.
			_currentScreen = null;
		}
	}

	public void OnMainMenuClick(){ //main menu
		ResetScreen();
		currentScreen = startScreen.PlayInTween(0.23f);
	}

	public void MelrifenScreenBtClick(){
		// The promo list is built only once. Online, it is built in OnPromoXmlData_ready after the
		// XML arrives.
		if(!promoScrollerController.isCreated){
			if(InternetUtils.isOnline) {
				PromoCom.instance.LoadXML(OnPromoXmlData_ready);
			}else{
				promoScrollerController.CreatePromoList();
			}
		}

		ResetScreen();
		currentScreen = melrifenScreen.PlayInTween(0.23f);
	}
	public void OnPromoXmlData_ready() 
	{
		// Unity's object check is false if the controller was destroyed before the XML arrived.
		if(promoScrollerController){
			promoScrollerController.CreatePromoList();
		}
	}
	public void BadgeBtClick(){
		ResetScreen();
		currentScreen = badge.PlayInTween(0.23f);
	}

	public void ControlCenterBtClick(){
		// Resets the submenus so the control center always opens on its main list.
		RseetControlMenuList();

		ResetScreen();
		currentScreen = controlCenter.PlayInTween(0.23f);
	}

	public tk2dTextMesh submitInputhName;
	
	public void OnLeaderboardEnterSubmit() {

		Debug.Log("submitInputhName.text : " + submitInputhName.text);


		// Keeps at most the first three characters, upper-cased: "abcd" gives "ABC", "jo" gives
		// "JO", and empty text gives an empty name.
		string nameString = submitInputhName.text.Substring(0, System.Math.Min(3,submitInputhName.text.Length) ).ToUpper();
		LeaderboardCom.instance.Submit(ScoreHUD.instance.totalPoint, nameString, OnLeaderboardSubmitComplete_ready); 
	}

	public void OnLeaderboardSubmitComplete_ready() 
	{
		if(LeaderboardCom.IS_SUBMIT_SUCCESS){
			OnLeaderboardEnterComplete();
		}else {
			OnLeaderboardEnterComplete();
		}
	}

	public void OnLeaderboardEnterComplete() {
		ResetScreen();
		currentScreen = completionScreen.PlayInTween(0.23f);
	}

	public void ShowCompletion() {
		ResetScreen();
		currentScreen = completionScreen.PlayInTween(0.23f);
	}



	/// <summary>
	/// Chosen by OnLeaderboardCanEnter_ready, consumed and cleared by OnGameEnd2.
	/// </summary>
	ScreenTransition afterDeathScreen;

	public void OnLeaderboardCanEnter_ready() 
	{

		Debug.Log("OnLeaderboardCanEnter_ready : " + LeaderboardCom.CAN_ENTER);
		Debug.Log("OnLeaderboardCanEnter_ready 2 ");



		// The name-entry screen is used only when the score qualifies and the device is online;
		// otherwise the completion screen is used.
		if(LeaderboardCom.CAN_ENTER && InternetUtils.isOnline){
			afterDeathScreen = leaderboardScreen_ENTER;
		}else {
			afterDeathScreen = completionScreen;
			Debug.Log("OnLeaderboardCanEnter_ready 3 ");
		}

		// If the fade already finished, OnGameEnd2 ran with no screen chosen, so it is called
		// again now to show it.
		if(isOnGameEnd2Tried)
		{
			OnGameEnd2();
		}

	}

	public void GoToPromo(string link, string p_promoName)
	{
		OnLinkBtClick_Promo(link, "promo_" + p_promoName);
	}

	public void SiteBtClick(){
		OnLinkBtClick_Promo("http://www.store.example/order", "melrifen_order");
	}

	public void StoreLocationBtClick(){
		OnLinkBtClick_Promo("http://www.store.example/stores", "melrifen_storeLocation");
	}

	/// <summary>
	/// Every outbound link is reported to analytics before the URL opens; the legal variant below
	/// does the same under its own event.
	/// </summary>
	public void OnLinkBtClick_Promo(string link, string p_btName){
		AnalyticsManager.OutboundClick_EventHit_Promo (link, p_btName);
		Application.OpenURL(link);
	}

	public void OnLinkBtClick_Legal(string link, string p_btName){
		AnalyticsManager.OutboundClick_EventHit_Legal (link, p_btName);
		Application.OpenURL(link);
	}

	 
	public bool isRestartRightAwayOnDeath_debug = false;

	

	/// <summary>
	/// The debug flag skips the leaderboard and fade and reloads the level at once.
	/// </summary>
	void OnGameEnd() {
		if(isRestartRightAwayOnDeath_debug)
		{
			ResetGame();
			return;
		}

		// A new race between the fade and the leaderboard answer.
		isOnGameEnd2Tried = false;


		if(InternetUtils.isOnline) {
			LeaderboardCom.instance.CheckIfCanEnter ( ScoreHUD.instance.totalPoint, OnLeaderboardCanEnter_ready); 
			wasOnline = true;
		}else {

			// Offline for the second game end in a row: entry is marked impossible and the screen
			// is chosen right away. The first offline game end shows the no-internet message,
			// which calls back afterwards.
			if(!wasOnline)
			{
				LeaderboardCom.CAN_ENTER = false;
				OnLeaderboardCanEnter_ready();

			}else{
				LeaderboardCom.instance.ShowNoInternetMsg(OnLeaderboardCanEnter_ready);
			}
			wasOnline = false;
		}

		// OnGameEnd2 runs when the 2 s fade to black completes, possibly before or after the
		// leaderboard callback.
		BlackFader.FadeTo(1, 2, OnGameEnd2); //fadeOut


		// Pausing here keeps gameplay frozen behind the fade.
		AppManager.PauseGame();

	}


	/// <summary>
	/// True once the fade has completed for the current game end; OnGameEnd clears it.
	/// </summary>
	public bool isOnGameEnd2Tried = false;
	void OnGameEnd2() {

		isOnGameEnd2Tried = true;

		// No screen chosen yet means the leaderboard answer is still pending, and its callback
		// re-enters this method.
		if( afterDeathScreen ){
			// Forced because a screen tween may still be playing, which would make a normal
			// ResetScreen return early.
			ResetScreen(true);
			currentScreen = afterDeathScreen.PlayInTween(0.0f);

			BlackFader.FadeTo(0, 0.3f, null); //fade out
		 

			// Cleared so a second call for the same game end shows nothing again.
			afterDeathScreen = null;

			// Gameplay cameras are turned off behind the after-death screen.
			gameCam.gameObject.SetActive(false);
			bloodCam.gameObject.SetActive(false);
		}

	 
	}


}
