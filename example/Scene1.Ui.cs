/*
 * Builds Scene1's shared UI: the reference camera and aspect fix, the LayoutManager with camera
 * anchors for headers, back buttons, start screen and HUD, a black fader on the UI camera,
 * analytics, music, version and the menu buttons. hudScore is made here for Run's intro and HUD,
 * and Button is also used by Boards.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using A = tk2dBaseSprite.Anchor;

/// <summary>Scene 1's launch and menus: layout and letterbox, black fader, analytics, music, menu items.</summary>
public static partial class Scene1
{
	public static tk2dSprite blackFader;
	public static PlaylistController music;
	/// <summary>The HUD's score corner (LayoutManager.hud_score); the score HUD goes under it.</summary>
	public static GameObject hudScore;
	public static LeaderboardCom leaderboardCom;

	static partial void Ui()
	{
		// headerList[i] and backBtList[i] are built for screens[i], so this array fixes the order
		// of both lists.
		var screens = new[] { ui.controlCenter, ui.badge, ui.leaderboardScreen, ui.melrifenScreen };
		hudScore = SceneKit.Go("hud_score", uiRoot);
		var btList = SceneKit.Go("btList", ui.startScreen.transform);
		// The reference camera stays full screen: its aspect is the screen's.
		var refCam = SceneKit.Add<Camera>(SceneKit.Go("CamRefRatio"));
		var layoutGo = SceneKit.Go("LayoutManager");
		SceneKit.Add<FixAspectRation>(layoutGo, f =>
		{
			f.camRationRef = refCam;
			f.cameraList = new[] { gameCam.GetComponent<tk2dCamera>(), bloodCam.GetComponent<tk2dCamera>(), uiCam.GetComponent<tk2dCamera>() };
		});
		SceneKit.Add<LayoutManager>(layoutGo, l =>
		{
			l.camRefRatio = refCam;
			l.cam = gameCam.GetComponent<tk2dCamera>();
			// The Nexus layout zooms to 0.9 and the GS6 one to 1.
			l.layoutNexus = new LayoutManager.LayoutVal { zoomFactorLayout = 0.9f };
			l.layoutGS6 = new LayoutManager.LayoutVal { zoomFactorLayout = 1 };
			l.startScreenCallout = Anchor(SceneKit.Go("callout", ui.startScreen.transform), A.UpperCenter).GetComponent<tk2dCameraAnchor>();
			l.startScreenBtList = Anchor(btList, A.LowerCenter).GetComponent<tk2dCameraAnchor>();
			l.headerList = new Transform[screens.Length];
			l.backBtList = new Transform[screens.Length];
			for (int i = 0; i < screens.Length; i++)
			{
				l.headerList[i] = Anchor(Sprite(SceneKit.Go("header", screens[i].transform), "header", 20, 2).gameObject, A.UpperCenter);
				l.backBtList[i] = Anchor(Button(screens[i].gameObject, "backBt"), A.UpperLeft);
			}
			// Only the start screen's button list and callout are footers; headerBoxList is an
			// empty array, not null.
			l.footerList = new[] { l.startScreenBtList.transform };
			l.footerCalloutList = new[] { l.startScreenCallout.transform };
			l.headerBoxList = new Transform[0];
			l.hud_pause = Anchor(ui.pauseBt.gameObject, A.UpperRight);
			l.hud_score = Anchor(hudScore, A.UpperLeft);
		});

		var fader = SceneKit.Go("BlackFader", uiCam.transform);
		// The fader is a 40 by 24 black sprite under the UI camera.
		blackFader = Sprite(fader, "black", 40, 24);
		blackFader.color = Color.black;
		SceneKit.Add<BlackFader>(fader);

		var analytics = SceneKit.Go("AnalyticsManager");
		SceneKit.Add<AnalyticsManager>(analytics);
		SceneKit.Add<GoogleAnalyticsV4>(analytics);
		music = SceneKit.Add<PlaylistController>(SceneKit.Go("PlaylistController_music"));
		SceneKit.Add<Version>(SceneKit.Go("Version"), v => v.version = 1);

		SceneKit.Add<tk2dTextMesh>(ui.startScreenBt_text, t => t.text = "START");
		SceneKit.Add<tk2dTextMesh>(ui.startScreenBt_textAlt, t => t.text = "PLAY AGAIN");
		Buttons(btList, "startBt", "controlCenterBt", "badgeBt", "leaderboardBt", "shareBt");
		Buttons(ui.pauseScreen.gameObject, "resumeBt", "mainMenuBt", "controlCenterBt", "shareBt");
		Buttons(ui.completionScreen.gameObject, "startBt", "mainMenuBt", "shareBt");
		Buttons(ui.Control_mainMenu, "legalBt", "audioBt", "supportBt");
		Buttons(ui.Control_legalMenu, "termsOfUseBt", "userAgreementBt", "privacyPolicyBt");
		// Each slider is a tk2dUIScrollbar on a 3 by 1 button placeholder.
		ui.audio_fx_volumeSlider = SceneKit.Add<tk2dUIScrollbar>(Button(ui.Control_audioMenu, "fx_volumeSlider"));
		ui.audio_music_volumeSlider = SceneKit.Add<tk2dUIScrollbar>(Button(ui.Control_audioMenu, "music_volumeSlider"));

		leaderboardCom = SceneKit.Add<LeaderboardCom>(SceneKit.Go("LeaderboardCom"), c => c.errorMSG = Text(uiRoot, "noInternetMsg", "No internet connection"));
		// errorMSG is set inside the callback, so it can be hidden as soon as Add returns; the
		// message starts off.
		leaderboardCom.errorMSG.gameObject.SetActive(false);
	}

	static Transform Anchor(GameObject go, A point)
	{
		// Every anchor uses the UI camera; the transform is returned so callers can store it in
		// LayoutManager's lists.
		SceneKit.Add<tk2dCameraAnchor>(go, a => { a.AnchorPoint = point; a.AnchorCamera = uiCam; });
		return go.transform;
	}

	/// <summary>A placeholder button; its click is sent to the UI_Manager object.</summary>
	static GameObject Button(GameObject parent, string name)
	{
		// A 3 by 1 sprite whose sprite name is its object name.
		return Sprite(SceneKit.Go(name, parent), name, 3, 1).gameObject;
	}

	static void Buttons(GameObject parent, params string[] names)
	{
		// Buttons keeps no reference to what it builds.
		foreach (var name in names) Button(parent, name);
	}
}
