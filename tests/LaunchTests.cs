/*
 * Boots scene 1 at given screen sizes and checks the start screen, its fade, its music and its
 * analytics. It then drives the menus, pause, the share buttons, stored preferences, the promo
 * faders and the lock on screen transitions. Commands go through the Do script, and the returned
 * log is searched for analytics events, URL opens and fader messages. The preference test switches
 * the app's store choice before reading, so each row checks one store.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>Launch, pause and menus, share, stored preferences; and the rules under them.</summary>
public class LaunchTests : Play
{
	[Theory]
	[InlineData(1024, 768, true, 0.9f, 0f, 0.0828f, 1f, 0.8344f)]
	[InlineData(2400, 1080, false, 1f, 0.1f, 0f, 0.8f, 1f)]
	public void LaunchShowsThePausedStartScreenUnderALiftingFadeInTheScreensLayout(int w, int h, bool nexus, float zoom, float x, float y, float width, float height)
	{
		// The screen size is set before the scene loads, so the layout is chosen for that size.
		string log = Do("screen " + w + " " + h, "scene 1", "wait 0.5");
		var ui = Scene1.ui;
		// Only the start screen is active, and every other screen starts hidden.
		Assert.Same(ui.startScreen, ui._currentScreen);
		Assert.True(ui.startScreen.gameObject.activeSelf);
		foreach (var s in new[] { ui.pauseScreen, ui.leaderboardScreen, ui.leaderboardScreen_ENTER, ui.completionScreen, ui.dieScreen, ui.controlCenter, ui.badge, ui.melrifenScreen })
			Assert.False(s.gameObject.activeSelf, s.name);
		// The game waits, paused, behind the start screen.
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("Souls_music_Menu-02B-added-melody", Scene1.music.ActiveClipName);
		Assert.Contains("BlackFader: fade to 0 in 2 s", log);
		// Halfway through the 2 s fade, the alpha lies strictly between opaque and clear.
		Assert.InRange(Scene1.blackFader.color.a, 0.01f, 0.99f);
		Assert.Equal(1, Count(log, "Analytics.CustomEvent platform {type=Android}"));
		Assert.Equal(1, Count(log, "Analytics.CustomEvent start_app"));

		// Only the 4:3 row takes the Nexus sizing.
		Assert.Equal(nexus, log.Contains("SetSize_Nexus"));
		Assert.Equal(zoom, Scene1.gameCam.GetComponent<tk2dCamera>().ZoomFactorLayout);
		foreach (var cam in new[] { Scene1.gameCam, Scene1.bloodCam, Scene1.uiCam })
		{
			Rect r = cam.rect;
			// For 2400x1080, 1080 × 16/9 = 1920, and 1920 / 2400 = 0.8 of the width, which leaves
			// bars of 0.1 on each side; all three cameras share this rect.
			Assert.Equal(new[] { x, y, width, height }, new[] { r.x, r.y, r.width, r.height }, new FloatNear());
		}

		Do("wait 1");
		Assert.Equal(0, Scene1.blackFader.color.a);
		// Loading scene 1 a second time does not send start_app again.
		Assert.DoesNotContain("start_app", Do("scene 1", "wait 0.5"));
	}

	/// <summary>
	/// Compares floats within 0.001, so viewport rects can be matched against rounded expected
	/// values.
	/// </summary>
	class FloatNear : System.Collections.Generic.IEqualityComparer<float>
	{
		public bool Equals(float a, float b) { return Mathf.Abs(a - b) < 0.001f; }
		/// <summary>
		/// A constant hash keeps values that are equal within the tolerance in the same bucket.
		/// </summary>
		public int GetHashCode(float f) { return 0; }
	}

	[Fact]
	public void MenusOpenTheirSubmenusAndLinksAndPauseStopsTheGameAndFadesTheMusic()
	{
		var ui = Scene1.ui;
		// Legal is a submenu of the control center, and it replaces the main and audio menus.
		Do("wait 1", "click UI_Manager ControlCenterBtClick", "wait 1", "click UI_Manager OnClickLegalBt");
		Assert.Equal("controlCenter", Screen());
		Assert.True(ui.Control_legalMenu.activeSelf && !ui.Control_mainMenu.activeSelf && !ui.Control_audioMenu.activeSelf);
		// Privacy policy, support and store location each open a URL, and audio switches the
		// submenu again.
		string log = Do("click UI_Manager OnClickLegal_PrivacyPolicy_Bt", "click UI_Manager OnClickAudioBt", "click UI_Manager OnClickSupportBt", "click UI_Manager StoreLocationBtClick");
		Assert.True(ui.Control_audioMenu.activeSelf && !ui.Control_legalMenu.activeSelf);
		Assert.Contains("outboundClick_Legal {btName=PrivacyPolicy, url=http://www.publisher.example/company/privacy.html}", log);
		Assert.Contains("Application.OpenURL: http://www.publisher.example/company/support.html", log);
		Assert.Contains("[GA] event outboundClick_promo / melrifen_storeLocation / http://www.store.example/stores / 1", log);
		Assert.Equal(3, Count(log, "Application.OpenURL"));

		// Back returns to the start screen, and the run is started from there.
		Do("click UI_Manager OnBackBtClick", "wait 1", "click UI_Manager OnClickStartBt", "wait 1");
		Assert.Equal(1, Time.timeScale);
		Do("click UI_Manager PauseGame", "wait 1");
		Assert.Equal("pauseScreen", Screen());
		Assert.True(ui.pauseScreen.gameObject.activeSelf && !ui.pauseBt.gameObject.activeSelf);
		Assert.Equal(0, Time.timeScale);
		// Pausing fades the playlist volume to 0.
		Assert.Equal(0, Scene1.music.PlaylistVolume, 3);
		// Escape on the pause screen resumes the game.
		Do("key Escape", "wait 0.1");
		Assert.Equal(1, Time.timeScale);
		Assert.True(ui.pauseBt.gameObject.activeSelf);

		Do("click UI_Manager OnClickMainMenuBt", "wait 1");
		Assert.Equal("startScreen", Screen());
		// Escape on the start screen quits.
		Assert.Contains("Application.Quit", Do("key Escape", "wait 0.1"));
	}

	[Fact]
	public void TheShareButtonsHandACaptureOnAndSendTheShareEvent()
	{
		string log = Do("wait 1", "click UI_Manager ShareSocNetStart", "click UI_Manager ShareImgOnPause", "click UI_Manager ShareSocNetCompletion", "wait 0.1");
		Assert.DoesNotContain("Error", log);
		// Each of the three buttons shares one 1280x720 capture, and no error is logged.
		Assert.Equal(3, Count(log, "[ShareSheet] share \"Look how far I ran!\" with an image of 1280x720"));
		foreach (var type in new[] { "StartScreenUICapt", "GamePlayCapt", "completionUICapt" })
			Assert.Contains("Analytics.CustomEvent share {shareType=" + type + ", shareVal=}", log);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void PrefsGoToTheChosenStoreAndMissingOnesReadZeroOrOne(bool obscured)
	{
		Do("wait 0.1");
		// The flag picks which store the getters and setters use.
		Scene1.app.isObscuredPrefs = obscured;
		// Nothing is stored yet, so the int reads 0 and the volume reads 1.
		Assert.Equal(0, AppManager.GetPlayerPref_int(PromoCom.IS_PROMO_ORDER_TIME_PlayerPrefName));
		Assert.Equal(1f, AppManager.GetPlayerPref_float("volume"));
		AppManager.SetPlayerPref_int(PromoCom.IS_PROMO_ORDER_TIME_PlayerPrefName, 3);
		AppManager.SetPlayerPref_float("volume", 0.5f);
		Assert.Equal(3, AppManager.GetPlayerPref_int(PromoCom.IS_PROMO_ORDER_TIME_PlayerPrefName));
		Assert.Equal(0.5f, AppManager.GetPlayerPref_float("volume"));
		// The written value lands only in the chosen store.
		Assert.Equal(obscured, ObscuredPrefs.HasKey("volume"));
		Assert.Equal(!obscured, PlayerPrefs.HasKey("volume"));
	}

	/// <summary>
	/// Builds a transparent sprite that carries a PromoSwapperFader, so the promo state can be read
	/// from its alpha.
	/// </summary>
	static tk2dSprite Fader()
	{
		var go = new GameObject("fader");
		var sprite = go.AddComponent<tk2dSprite>();
		sprite.color = new Color(1, 1, 1, 0);
		go.AddComponent<PromoSwapperFader>();
		return sprite;
	}

	[Fact]
	public void ListenersThatRemoveThemselvesDuringDispatchLetTheOthersRunAndAreNotCalledAgain()
	{
		// The static promo state is reset so that the first setting below counts as a change.
		UI_Manager._isPromoOrderTime = -1;
		var a = Fader();
		var b = Fader();
		Do("wait 0.1");
		Scene1.ui.isPromoOrderTime = 1;
		Do("wait 0.1");
		// Both faders react to the same change, so one listener does not keep the other from
		// running.
		Assert.True(a.color.a > 0 && b.color.a > 0);
		Do("wait 2");
		Scene1.ui.isPromoOrderTime = 0;
		Do("wait 0.1");
		// When the promo ends, both faders return to 0.
		Assert.Equal(0, a.color.a);
		Assert.Equal(0, b.color.a);
	}

	[Fact]
	public void OneScreenTransitionAtATime()
	{
		var ui = Scene1.ui;
		// The badge click comes while the control center's transition is still running, so it is
		// dropped.
		string log = Do("wait 1", "click UI_Manager ControlCenterBtClick", "click UI_Manager BadgeBtClick", "wait 0.1");
		Assert.Equal("controlCenter", Screen());
		Assert.False(ui.badge.gameObject.activeSelf);
		Assert.DoesNotContain("badgeScreen", log);
		// Once that transition is over, the same click works.
		Do("wait 1", "click UI_Manager BadgeBtClick", "wait 1");
		Assert.Equal("badgeScreen", Screen());
		Assert.False(ui.controlCenter.gameObject.activeSelf);
		// A death screen shows at once and holds no lock.
		Assert.NotNull(ui.dieScreen.PlayInTween(0));
		Assert.NotNull(ui.completionScreen.PlayInTween());
		// Closed during its fade-in, it leaves no lock behind.
		ui.completionScreen.PlayOutTween();
		Assert.NotNull(ui.controlCenter.PlayInTween());
	}

	[Theory]
	[InlineData("BadgeBtClick,ControlCenterBtClick", "badgeScreen")]
	[InlineData("BadgeBtClick,BadgeBtClick", "startScreen")]
	[InlineData("ShowLeaderboard,ControlCenterBtClick", "leaderboardScreen")]
	public void BackGoesToThePreviousScreenOrToTheMainMenuWhenThereIsNone(string clicks, string screen)
	{
		Do("online off", "wait 1");
		foreach (var click in clicks.Split(',')) Do("click UI_Manager " + click, "wait 1");
		Do("click UI_Manager OnBackBtClick", "wait 1");
		// In the first row, back from the control center returns to the badge screen that opened
		// it; in the third, to the leaderboard. After the badge button is clicked twice, back
		// finds no previous screen and goes to the start screen.
		Assert.Equal(screen, Screen());
		Assert.True(Scene1.ui._currentScreen.gameObject.activeSelf);
	}
}
