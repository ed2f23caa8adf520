using UnityEngine;

/// <summary>
/// The game scene, build index 1, with placeholder art: objects, components, sizes and the references
/// the scripts read. Its parts are in the Scene1.*.cs files; this one holds what they share.
/// </summary>
public static partial class Scene1
{
	public static Camera gameCam;
	public static Camera bloodCam;
	public static Camera uiCam;
	public static AppManager app;
	public static UI_Manager ui;
	public static GameObject uiRoot;
	public static GamePlayTuner tuner;

	public static void Build()
	{
		Shared();
		Ui();
		Run();
		Fight();
		Boards();
		Promos();
		Helpers();
		SceneKit.Wake();
	}

	static partial void Ui();
	static partial void Run();
	static partial void Fight();
	static partial void Boards();
	static partial void Promos();
	static partial void Helpers();

	static void Shared()
	{
		gameCam = GameCamera("GameCamera", 5);
		gameCam.tag = "MainCamera";
		bloodCam = GameCamera("BloodCamera", 5);
		uiCam = GameCamera("UICamera", 5);

		var appGo = SceneKit.Go("AppManager");
		app = SceneKit.Add<AppManager>(appGo, a => { a._gameCam = gameCam; a.isDebug = true; });
		SceneKit.Add<TimeManager>(appGo, t => t.textMesh = SceneKit.Add<TextMesh>(SceneKit.Go("Clock", appGo)));
		tuner = SceneKit.Add<GamePlayTuner>(SceneKit.Go("GamePlayTuner"));

		uiRoot = SceneKit.Go("UI", uiCam.transform);
		ui = SceneKit.Add<UI_Manager>(SceneKit.Go("UI_Manager"), u =>
		{
			u.gameCam = gameCam;
			u.bloodCam = bloodCam;
			u.startScreen = ScreenOf("startScreen");
			u.startScreenBt_text = SceneKit.Go("startBt_text", u.startScreen.transform);
			u.startScreenBt_textAlt = SceneKit.Go("startBt_textAlt", u.startScreen.transform);
			u.pauseScreen = ScreenOf("pauseScreen");
			u.leaderboardScreen_ENTER = ScreenOf("leaderboardScreen_ENTER");
			u.leaderboardScreen = ScreenOf("leaderboardScreen");
			u.completionScreen = ScreenOf("completionScreen");
			u.dieScreen = ScreenOf("dieScreen");
			u.dieScreen.isDeathScreen = true;
			u.controlCenter = ScreenOf("controlCenter");
			u.Control_mainMenu = SceneKit.Go("Control_mainMenu", u.controlCenter.transform);
			u.Control_legalMenu = SceneKit.Go("Control_legalMenu", u.controlCenter.transform);
			u.Control_audioMenu = SceneKit.Go("Control_audioMenu", u.controlCenter.transform);
			u.badge = ScreenOf("badgeScreen");
			u.melrifenScreen = ScreenOf("melrifenScreen");
			u.pauseBt = SceneKit.Add<BoxCollider>(SceneKit.Go("pauseBt", uiRoot));
		});
	}

	/// <summary>An orthographic camera driven by tk2d, its view 10 units high at zoom 1.</summary>
	public static Camera GameCamera(string name, float orthographicSize)
	{
		var go = SceneKit.Go(name);
		var cam = SceneKit.Add<Camera>(go);
		SceneKit.Add<tk2dCamera>(go, t => t.CameraSettings.orthographicSize = orthographicSize);
		return cam;
	}

	/// <summary>A UI screen: its transition, the full-screen sprite it fades, and the group fader of its items.</summary>
	public static ScreenTransition ScreenOf(string name)
	{
		var go = SceneKit.Go(name, uiRoot);
		Sprite(go, "screen_bg", 20, 12);
		// A serialized array is never null in a loaded scene: a screen shown before its fader's Start finds it empty.
		SceneKit.Add<GroupFader>(go, g => { g.gameObjectList = new GameObject[0]; g.fadingItemList = new GroupFader.FadingItem[0]; });
		return SceneKit.Add<ScreenTransition>(go);
	}

	/// <summary>A placeholder tk2d sprite of one named definition, size in world units.</summary>
	public static tk2dSprite Sprite(GameObject go, string spriteName, float width, float height)
	{
		return SceneKit.Add<tk2dSprite>(go, s => s.Collection = new tk2dSpriteCollectionData
		{
			spriteDefinitions = new[] { new tk2dSpriteDefinition { name = spriteName, size = new Vector2(width, height) } }
		});
	}

	/// <summary>A placeholder tk2d sprite played by one animator clip of n frames, named clip_0 to clip_(n-1).</summary>
	public static tk2dSpriteAnimator AnimatedSprite(GameObject go, string clip, int n, Vector2 size, float fps)
	{
		var defs = new tk2dSpriteDefinition[n];
		var frames = new tk2dSpriteAnimationFrame[n];
		for (int i = 0; i < n; i++)
		{
			defs[i] = new tk2dSpriteDefinition { name = clip + "_" + i, size = size };
			frames[i] = new tk2dSpriteAnimationFrame { spriteId = i };
		}
		SceneKit.Add<tk2dSprite>(go, s => s.Collection = new tk2dSpriteCollectionData { spriteDefinitions = defs });
		return SceneKit.Add<tk2dSpriteAnimator>(go, a => a.Library = new tk2dSpriteAnimation
		{
			clips = new[] { new tk2dSpriteAnimationClip { name = clip, frames = frames, fps = fps } }
		});
	}

	public static tk2dTextMesh Text(GameObject parent, string name, string text = "")
	{
		return SceneKit.Add<tk2dTextMesh>(SceneKit.Go(name, parent), t => t.text = text);
	}
}
