/*
 * Builds the two tools scenes from code. Build and BuildTimeStopped each start with Tools, which
 * makes the objects both scenes share and returns the three to watch first, and each ends with
 * Watch, which hands every watched object to one Readout and only then calls SceneKit.Wake.
 * Readout then prints a one-line state for each watched object on the first frame and whenever
 * that state changes.
 */
using System;
using System.Globalization;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// The test and debug tools, build index 2, with placeholder art: the debug keys, the character test
/// tools with their Spine clips and skins, and the fade and browse helpers. Build index 3 is the tools
/// scene as a release build shows it: time stopped for the whole scene and debug mode off.
/// </summary>
public static class Scene2
{
	public static GameObject hero, skeleton, tester, rotateMe, items;

	public static void Build()
	{
		// Tools(true) sets AppManager's isDebug; BuildTimeStopped passes false.
		var shown = Tools(true);
		SceneKit.Add<DebugScene>(SceneKit.Go("DebugScene"));
		var quality = SceneKit.Go("quality", (Transform)null, 0, 4);
		SceneKit.Add<QualitySetting>(quality, q => q.text = SceneKit.Add<TextMesh>(quality));
		rotateMe = Scene1.Sprite(SceneKit.Go("RotateMe", (Transform)null, 6, 3), "cube", 1, 1).gameObject;
		SceneKit.Add<RotateMeDebug>(rotateMe);
		// One toggle: the key "g" targets rotateMe.
		SceneKit.Add<ToggleMaster>(SceneKit.Go("ToggleMaster"), t => t.targetGO = new[] { new ToggleMaster.TargetGO { target = rotateMe, Key = "g" } });
		SceneKit.Add<TestScreenToWORL>(Scene1.Sprite(SceneKit.Go("ScreenCorner"), "corner", 0.5f, 0.5f).gameObject);

		// The roll clip here is hero_roll_2, and only the attack clip carries events.
		var heroClips = new SkeletonDataAsset().Clip("hero_run", 0.6f).Clip("hero_attack", 0.45f, (0.1f, "hit_start"), (0.3f, "hit_end"))
			.Clip("hero_block", 0.6f).Clip("hero_air_attack", 0.45f).Clip("hero_die", 1.2f).Clip("hero_fall", 0.4f)
			.Clip("hero_idle", 1).Clip("hero_jump", 0.4f).Clip("hero_roll_2", 0.5f);
		hero = Character("Hero", -4, heroClips);
		// Each weapon is a child sprite at (0.5, 0.2) on its character; the axe starts shown, the
		// sword hidden.
		var heroAxe = Weapon(hero, "Axe", true);
		var heroSword = Weapon(hero, "Sword", false);
		SceneKit.Add<HeroCharacterManager>(hero, m => { m.Axe = heroAxe; m.Sword = heroSword; });

		var skeletonClips = new SkeletonDataAsset().Clip("run", 0.6f).Clip("idle", 1).Clip("attack", 0.6f, (0.2f, "hit_start"), (0.4f, "hit_end"))
			.Clip("block", 0.5f).Clip("hurt", 0.3f).Clip("post_block", 0.3f).Clip("post_attack", 0.3f).Clip("pre_block", 0.3f)
			.Clip("pre_attack", 0.3f).Clip("die", 1);
		// The skeleton's clips come with three skins for the skin swap test.
		skeletonClips.skins.AddRange(new[] { "Warrior_Main", "Knight_Blue", "Soldier_Brown" });
		skeleton = Character("Skeleton", 0, skeletonClips);
		// The skin swap resets the state first, so the manager's handlers go on the new one.
		SceneKit.Add<SkinSwapTest>(skeleton);
		SceneKit.Add<SkeletonCharacterManager>(skeleton);

		tester = Character("TestCharacter", 4, new SkeletonDataAsset().Clip("run_01", 0.8f, (0.4f, "EventTest")).Clip("idle_01", 1));
		SceneKit.Add<TestCharacterManager>(tester);
		var testerAxe = Weapon(tester, "Axe", true);
		var testerSword = Weapon(tester, "Sword", false);
		SceneKit.Add<CharacterManager>(SceneKit.Go("CharacterManager"), c => { c.Hero = tester; c.Axe = testerAxe; c.Sword = testerSword; });

		items = SceneKit.Go("ItemBrowse", (Transform)null, 0, -3);
		var list = new GameObject[3];
		for (int i = 0; i < list.Length; i++)
		{
			// Items sit at x 0, 1 and 2 under ItemBrowse, all hidden at first.
			list[i] = Scene1.Sprite(SceneKit.Go("item_" + i, items, i, 0), "item_" + i, 1, 1).gameObject;
			list[i].SetActive(false);
		}
		SceneKit.Add<ItemBrowse>(items, b => b.clipList = list);
		SceneKit.Add<tk2dSpriteToTextureConvertor>(SceneKit.Go("SpriteConvertor"), c => c.sourceSprite = rotateMe.GetComponent<tk2dSprite>());

		// A black fade over the view, its caption following its alpha when told.
		var fader = Scene1.Sprite(SceneKit.Go("ScreenFader", (Transform)null, 0, 0), "black", 20, 12);
		fader.color = Color.black;
		var caption = Scene1.Text(fader.gameObject, "caption", "TOOLS");
		SceneKit.Add<DOTweenAnimation>(fader.gameObject, a => { a.animationType = DOTweenAnimation.AnimationType.Fade; a.endValue = Vector3.zero; a.duration = 2; });
		SceneKit.Add<DOTweenVisualManager>(fader.gameObject);
		SceneKit.Add<ScreenFader>(fader.gameObject);
		SceneKit.Add<FadeUpdateGroup>(fader.gameObject, f => f.fadeGroup = new[] { caption.gameObject });

		// A panel whose group fades out when the burst's particles have died.
		var panel = Scene1.Sprite(SceneKit.Go("Panel", (Transform)null, 0, -5), "panel", 6, 2).gameObject;
		var title = Scene1.Text(panel, "title", "PANEL");
		var icon = Scene1.Sprite(SceneKit.Go("icon", panel, 2, 0), "icon", 1, 1).gameObject;
		var group = SceneKit.Add<GroupFader>(panel, g => g.gameObjectList = new[] { title.gameObject, icon });
		var burst = SceneKit.Go("fxBurst", panel);
		SceneKit.Add<ParticleSystem>(burst, p => { p.loop = false; p.duration = 1; });
		// The burst is a one-shot of 1 s; its OnFXComplete calls Fade(0, 1) on the panel's group.
		SceneKit.Add<ShurikenEvent>(burst).OnFXComplete.AddListener(() => group.Fade(0, 1));

		// Watched in this order: Tools' clock, grid and info, then these.
		Watch(shown, quality, rotateMe, hero, heroAxe, heroSword, skeleton, tester,
			testerAxe, testerSword, list[0], list[1], list[2], caption.gameObject, title.gameObject, icon);
	}

	public static void BuildTimeStopped()
	{
		var shown = Tools(false);
		SceneKit.Add<TestTimeScale>(SceneKit.Go("TestTimeScale"));
		SceneKit.Add<PressSpaceForNextScene>(SceneKit.Go("PressSpaceForNextScene"));

		// A sprite animated on real time, so it goes on while time is stopped.
		var spin = SceneKit.Go("spinner", (Transform)null, 0, 2);
		var animator = Scene1.AnimatedSprite(spin, "spin", 4, new Vector2(1, 1), 5);
		animator.playAutomatically = true;
		// The usual tk2d animator is switched off, while IndependentTimeScaleTK2DAnimator gets the
		// same 5.
		animator.enabled = false;
		SceneKit.Add<IndependentTimeScaleTK2DAnimator>(spin, a => a.fps = 5);
		Watch(shown, spin);
	}

	/// <summary>What both tools scenes hold: camera, AppManager with its clock, version, scene keys and debug-only objects.</summary>
	static GameObject[] Tools(bool debug)
	{
		var cam = Scene1.GameCamera("GameCamera", 5);
		cam.tag = "MainCamera";
		var appGo = SceneKit.Go("AppManager");
		SceneKit.Add<AppManager>(appGo, a => { a._gameCam = cam; a.isDebug = debug; a.isPauseOnStart = false; });
		var clock = SceneKit.Go("Clock", appGo, 0, 5);
		// TimeManager sits on AppManager but writes to the TextMesh on the Clock child, 5 above.
		SceneKit.Add<TimeManager>(appGo, t => t.textMesh = SceneKit.Add<TextMesh>(clock));
		SceneKit.Add<Version>(SceneKit.Go("Version"), v => { v.version = 1; v.SceneName = "tools"; });
		SceneKit.Add<LevelController>(SceneKit.Go("LevelController"));

		var grid = Scene1.Sprite(SceneKit.Go("debugGrid"), "grid", 20, 12).gameObject;
		SceneKit.Add<Renderer>(grid);
		// The grid gets hideShow and the info object setInActive_forGood, the only two DebugOption
		// actions used here.
		SceneKit.Add<DebugOption>(grid, d => d.actionOnDebug = DebugOption.ActionOnDebug.hideShow);
		var info = SceneKit.Go("debugInfo", (Transform)null, -8, 5);
		SceneKit.Add<DebugOption>(info, d => d.actionOnDebug = DebugOption.ActionOnDebug.setInActive_forGood);
		SceneKit.Add<TextMesh>(info, t => t.text = "debug info");
		return new[] { clock, grid, info };
	}

	static GameObject Character(string name, float x, SkeletonDataAsset clips)
	{
		var go = SceneKit.Go(name, (Transform)null, x, 0);
		SceneKit.Add<SkeletonAnimation>(go, s => s.skeletonDataAsset = clips);
		return go;
	}

	static GameObject Weapon(GameObject character, string name, bool active)
	{
		// The sprite name is the lowered object name: Axe gives axe.
		var go = Scene1.Sprite(SceneKit.Go(name, character, 0.5f, 0.2f), name.ToLower(), 1, 0.3f).gameObject;
		go.SetActive(active);
		return go;
	}

	static void Watch(GameObject[] first, params GameObject[] more)
	{
		// The first entries keep their order, then come the others: BuildTimeStopped gives clock,
		// grid, info, spinner.
		var all = new GameObject[first.Length + more.Length];
		first.CopyTo(all, 0);
		more.CopyTo(all, first.Length);
		SceneKit.Add<Readout>(SceneKit.Go("Readout"), r => r.watched = all);
		SceneKit.Wake();
	}
}

/// <summary>What the tools scenes and the touch flash show, printed when it changes: texts, clips and skins, sprites, and what is hidden or off.</summary>
public class Readout : MonoBehaviour
{
	public GameObject[] watched;
	string[] shown;

	void LateUpdate()
	{
		// shown is sized on the first LateUpdate from watched, so watched must be set before then
		// and keep its length; as shown starts all null, every entry prints on that first pass
		// unless Show gives null.
		if (shown == null) shown = new string[watched.Length];
		for (int i = 0; i < watched.Length; i++)
		{
			string s = Show(watched[i]);
			// A line reads like "[screen] RotateMe: cube", printed only when the text differs from
			// last frame's.
			if (s != shown[i]) Console.WriteLine("[screen] " + watched[i].name + ": " + s);
			shown[i] = s;
		}
	}

	static string Show(GameObject go)
	{
		// Checks run in order: off, hidden renderer, TextMesh, Spine, tk2d text, tk2d sprite, else
		// on; the first match wins.
		if (!go.activeInHierarchy) return "off";
		var renderer = go.GetComponent<Renderer>();
		if (renderer && !renderer.enabled) return "hidden";
		var text = go.GetComponent<TextMesh>();
		if (text) return text.text;
		var anim = go.GetComponent<SkeletonAnimation>();
		// A null animation name shows as "-", so a skeleton with no clip reads "- x1 skin " and
		// then its skin name.
		if (anim) return (anim.AnimationName ?? "-") + " x" + anim.timeScale.ToString(CultureInfo.InvariantCulture) + " skin " + anim.skeleton.SkinName;
		var label = go.GetComponent<tk2dTextMesh>();
		if (label) return label.text + Alpha(label.color);
		var sprite = go.GetComponent<tk2dBaseSprite>();
		return sprite ? sprite.CurrentSprite.name + Alpha(sprite.color) : "on";
	}

	static string Alpha(Color c)
	{
		// Alpha is shown only below 1, to one decimal with invariant culture: 0.5 gives " alpha
		// 0.5", and 0.96 gives " alpha 1.0" though it is not opaque.
		return c.a < 1 ? " alpha " + c.a.ToString("0.0", CultureInfo.InvariantCulture) : "";
	}
}
