/*
 * Builds the play side of Scene1: the hero with its colliders, attack trigger, Spine clips and
 * weapons, the camera follow, the intro cinematic, the HUD score with its popup pool, the pooled
 * ground of two environments and three parallax layers. Run sets the hero's tuning and the
 * camera's start, then calls the builders in order; Intro reads the hero's swipe control, so Hero
 * must come first. Ground ties pools, factories, start tiles and the reseter together through
 * matching pool names.
 */
using System.Reflection;
using Colorful;
using HeroController;
using PathologicalGames;
using Spine.Unity;
using UnityEngine;

/// <summary>Scene 1's run: the hero, the game camera and the intro, the HUD score and distance, the endless ground and the parallax.</summary>
public static partial class Scene1
{
	/// <summary>
	/// Tile puts solid tiles on this layer and the hero's ground mask is built from it, so both
	/// follow this one value.
	/// </summary>
	public const int groundLayer = 8;
	public static Player hero;
	public static PlatformerCharacter2D heroCharacter;
	public static Animator2 heroAnimator;
	public static AnimSpine_Interface heroSpine;
	public static Cinematic cinematic;
	/// <summary>The fog that follows the hero, shown by the intro.</summary>
	public static GameObject fog;
	public static ScoreHUD scoreHud;
	public static GroundFactory groundFactory;

	static partial void Run()
	{
		// A run of 4 units a second (the move is 0.1 of maxSpeed) and jumps of 14 then 4.2 units a second.
		tuner._hero.maxSpeed = 40;
		tuner._hero.jumpForce = 700;
		gameCam.transform.position = new Vector3(0, 2, -10);
		Hero();
		Intro();
		Hud();
		Ground();
		Parallax();
	}

	static void Hero()
	{
		// Starting at y 1.4 with a body reaching 0.9 down, the hero's feet are at 0.5, above the
		// start tile's top at y 0, so gravity drops it onto the ground.
		var go = SceneKit.Go("Hero", (Transform)null, 0, 1.4f);
		go.tag = "Player";
		SceneKit.Add<Rigidbody2D>(go, b => b.gravityScale = 2.5f);
		SceneKit.Go("GroundCheck", go, 0, -0.9f);
		SceneKit.Go("CeilingCheck", go, 0, 0.9f);
		var normal = HeroCollider(go, "colliderNormal", 1.8f);
		// The small body keeps the same bottom at -0.9 and starts off; Animator2 gets both.
		var small = HeroCollider(go, "colliderSmall", 0.9f);
		small.SetActive(false);
		var attack = SceneKit.Go("AttackTrigger", go, 0.9f, 0);
		attack.tag = "playerAttack";
		SceneKit.Add<BoxCollider2D>(attack, c => { c.isTrigger = true; c.size = new Vector2(1.2f, 1.2f); });
		var trigger = SceneKit.Add<AttackTrigger>(attack);
		var dust = SceneKit.Add<ParticleSystem>(SceneKit.Go("fx_landDirt", go), p => { p.loop = false; p.duration = 0.5f; }).gameObject;
		dust.SetActive(false);

		var character = SceneKit.Go("Character", go);
		// Only the run clip, with two step events, and the first attack clip, with hit_start then
		// hit_end, carry events.
		var clips = new SkeletonDataAsset()
			.Clip(Animator2.hero_idle, 1).Clip(Animator2.hero_run, 0.6f, (0.15f, Animator2.step_event), (0.45f, Animator2.step_event))
			.Clip(Animator2.hero_jump, 0.4f).Clip(Animator2.hero_fall, 0.4f).Clip(Animator2.hero_roll, 0.5f)
			.Clip("hero_attack", 0.45f, (0.1f, Animator2.hit_start), (0.3f, Animator2.hit_end)).Clip("hero_attack2", 0.45f).Clip("hero_attack3", 0.5f)
			.Clip(Animator2.hero_air_attack, 0.45f).Clip(Animator2.hero_block, 0.6f).Clip(Animator2.hero_die, 1.2f).Clip(Animator2.hero_intro, 1.5f);
		SceneKit.Add<SkeletonAnimation>(character, s => s.skeletonDataAsset = clips);
		var weapons = SceneKit.Go("Weapons", character, 0.5f, 0.1f);
		var axe = Sprite(SceneKit.Go("Axe", weapons), "axe", 1, 1).gameObject;
		var sword = Sprite(SceneKit.Go("Sword", weapons), "sword", 1.2f, 0.3f).gameObject;
		var swordFire = Sprite(SceneKit.Go("SwordFire", weapons), "swordFire", 1.2f, 0.3f).gameObject;
		// The axe is the weapon shown at first; weaponSprites lists axe, sword and swordFire in
		// that order.
		sword.SetActive(false);
		swordFire.SetActive(false);
		SceneKit.Add<WeaponGroup>(weapons, w => w.weaponSprites = new[] { axe.transform, sword.transform, swordFire.transform });

		hero = SceneKit.Add<Player>(go, p => { p.stats._Health = 10; p.heroBlockDamageMultiplicator = 0.5f; });
		heroCharacter = SceneKit.Add<PlatformerCharacter2D>(go, c =>
		{
			c.attackTrigger = trigger;
			// CamFollow2 is added to the game camera inside this callback, so it already targets
			// the hero when the character stores it.
			c.camFollow2 = SceneKit.Add<CamFollow2>(gameCam.gameObject, f =>
			{
				f.target = go.transform;
				f.offsetXSpeed = 1;
				f.lerpValForward = 3;
				f.lerpValUpward = f.lerpValDownward = 3;
				f.yPosRestriction = 2;
			});
			// m_WhatIsGround is non-public, so it is set by reflection to the mask 1 << 8 = 256,
			// the ground layer alone; if the field is not found, GetField gives null and SetValue
			// throws.
			typeof(PlatformerCharacter2D).GetField("m_WhatIsGround", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(c, (LayerMask)(1 << groundLayer));
		});
		heroAnimator = SceneKit.Add<Animator2>(go, a =>
		{
			a.typeAnim = Animator2.TypeAnim.spine;
			a.colliderNormal = normal;
			a.colliderSmall = small;
			a.fx_landDirt = dust;
		});
		heroSpine = SceneKit.Add<AnimSpine_Interface>(go, s => { s.Character = character; s.Axe = axe; s.Sword = sword; s.SwordFire = swordFire; });
		// The Spine interface is added after Animator2, so this link can only be set once both
		// exist.
		heroAnimator.animSpine_Interface = heroSpine;
		SceneKit.Add<Platformer2DUserControlSwipe>(go);
		SceneKit.Add<TouchInput>(go);
	}

	/// <summary>A solid box of the hero, tagged Player, its bottom on the hero's feet (0.9 below its centre).</summary>
	static GameObject HeroCollider(GameObject hero, string name, float height)
	{
		var go = SceneKit.Go(name, hero);
		go.tag = "Player";
		// The offset puts the bottom at -0.9: height 1.8 gives offset 0, spanning -0.9 to 0.9;
		// height 0.9 gives -0.45, spanning -0.9 to 0.
		SceneKit.Add<BoxCollider2D>(go, c => { c.size = new Vector2(0.8f, height); c.offset = new Vector2(0, height / 2 - 0.9f); });
		return go;
	}

	/// <summary>The game camera's zoom and vignette, and the intro that RESTART plays.</summary>
	static void Intro()
	{
		var cam = gameCam.gameObject;
		SceneKit.Add<ZoomFactorManager>(cam, z => { z.tk2dCam = cam.GetComponent<tk2dCamera>(); z.tk2dCam_2 = bloodCam.GetComponent<tk2dCamera>(); });
		var vignette = SceneKit.Add<ContrastVignette>(cam);
		var light = SceneKit.Add<ParticleSystem>(SceneKit.Go("lightFX", cam, 0, 0)).gameObject;
		// The mask starts hidden; the black cover, 40 by 24, starts shown in black.
		var mask = Sprite(SceneKit.Go("maskAnimatedFX", cam), "mask", 20, 12).gameObject;
		mask.SetActive(false);
		var black = Sprite(SceneKit.Go("black", cam), "black", 40, 24);
		black.color = Color.black;
		var count = Text(uiRoot, "countDown");
		var countDown = SceneKit.Add<CountDown>(count.gameObject, c => c.countAudio = "countdown");
		count.gameObject.SetActive(false);
		fog = SceneKit.Go("Fog", (Transform)null, -8, 1);
		Sprite(fog, "fog", 6, 8);

		cinematic = SceneKit.Add<Cinematic>(SceneKit.Go("Cinematic"), c =>
		{
			c.fxVignette = vignette;
			c.fog = fog;
			c.lightFX = light;
			c.maskAnimatedFX = mask;
			c.userControl = hero.GetComponent<Platformer2DUserControlSwipe>();
			c.countDown = countDown;
			c.black = black;
			// hudScore is made by Ui, so Ui must have run before this, or the list holds null.
			c.goListToEnable = new[] { hudScore, ui.pauseBt.gameObject };
		});
	}

	/// <summary>The score under the HUD's score corner, its "+N" popup pool, and the distance counter.</summary>
	static void Hud()
	{
		var scoreRef = SceneKit.Go("scoreAdd_ref", hudScore, 0, -1);
		scoreHud = SceneKit.Add<ScoreHUD>(Text(hudScore, "scoreHUD", "0000").gameObject, s => s.scoreAdd_ref = scoreRef.transform);

		var popup = Prefab("scoreAddFX");
		// The popup sprite starts fully transparent; the pool is built from this one object.
		Sprite(popup, "scoreAddFX", 2, 1).color = new Color(1, 1, 1, 0);
		SceneKit.Add<ScoreAddition>(popup, a => a.morePoint_txt = Text(popup, "morePoint_txt"));
		Pool("scoreAddFX_Pool", popup);

		SceneKit.Add<DistanceCounter>(SceneKit.Go("DistanceCounter"));
	}

	/// <summary>
	/// The midground: two groups of solid tiles and the transitions between them (each with a swap
	/// zone), the background that follows its group, the static backgrounds and the reseter.
	/// </summary>
	static void Ground()
	{
		var start = Tile("env1_Midground", "env1_Midground_Start", 24, true);
		// The env1 pool holds the 24 wide start tile beside the three 8 wide tiles.
		var env1 = Pool("env1_Midground", start, Tile("env1_Midground", "env1_Midground_A", 8, true), Tile("env1_Midground", "env1_Midground_B", 8, true), Tile("env1_Midground", "env1_Midground_C", 8, true));
		var env2 = Pool("env2_Midground", Tile("env2_Midground", "env2_Midground_A", 8, true), Tile("env2_Midground", "env2_Midground_B", 8, true), Tile("env2_Midground", "env2_Midground_C", 8, true));
		var to2 = Tile("Midground_Transition", "env1_MidgroundTransition_To2", 8, true);
		var to1 = Tile("Midground_Transition", "env2_MidgroundTransition_To1", 8, true);
		// Each transition prefab gets a GroundSwapZone, built with Area on that tile.
		foreach (var t in new[] { to2, to1 })
		{
			SceneKit.Add<GroundSwapZone>(Area("GroundSwapZone", 4, t));
		}
		// This pool name must equal pooltransitionName below and the pool name the transition
		// tiles carry.
		Pool("Midground_Transition", to2, to1);

		var bg1 = Pool("env1_Background", Tile("env1_Background", "env1_Background_A", 10, false), Tile("env1_Background", "env1_Background_B", 10, false));
		var bg2 = Pool("env2_Background", Tile("env2_Background", "env2_Background_A", 10, false), Tile("env2_Background", "env2_Background_B", 10, false));

		// The background factory stands at y 4 with bg1 and bg2 in the same env1, env2 order as
		// the midground's pools and static backgrounds.
		var background = Factory("GroundFactory_Background", 4, bg1, bg2);
		background.isSubChange = true;
		var backgroundStart = Tile("env1_Background", "env1_Background_A", 10, false, background.transform, -12);

		groundFactory = Factory("GroundFactory_Midground", 0, env1, env2);
		groundFactory.isSubChange = false;
		groundFactory.pooltransitionName = "Midground_Transition";
		groundFactory.subChangeList = new[] { background };
		// Both factories are swapped together, the background also being the midground's only sub
		// change.
		groundFactory.groundToSwap = new[] { background, groundFactory };
		var staticBg = new[] { Sprite(SceneKit.Go("staticBG_env1", gameCam.gameObject, 0, 0), "staticBG_env1", 20, 12).gameObject, Sprite(SceneKit.Go("staticBG_env2", gameCam.gameObject, 0, 0), "staticBG_env2", 20, 12).gameObject };
		groundFactory.staticBgSwap = staticBg;
		// The scene copy of the start tile spans x -12 to 12, so the hero at x 0 stands in its
		// middle.
		var midgroundStart = Tile("env1_Midground", "env1_Midground_Start", 24, true, groundFactory.transform, -12);

		// The reseter gets the pool items of the two scene start tiles, not those of their
		// prefabs.
		SceneKit.Add<GroundReseter>(SceneKit.Go("GroundReseter"), r => r.groundToReset = new[] { midgroundStart.GetComponent<PreRuntimePoolItem>(), backgroundStart.GetComponent<PreRuntimePoolItem>() });
	}

	static GroundFactory Factory(string name, float y, params SpawnPool[] groups)
	{
		return SceneKit.Add<GroundFactory>(SceneKit.Go(name, (Transform)null, 0, y), f =>
			f.prefabGroupList = System.Array.ConvertAll(groups, p => new GroundFactory.PrefabGroup { spawnPool = p }));
	}

	/// <summary>A ground tile: its origin on its left edge and its top, its sprite width what it spans; solid ones stand on the ground layer.</summary>
	static GameObject Tile(string pool, string name, float width, bool solid, Transform parent = null, float x = 0)
	{
		// Without a parent the tile is an inactive prefab for a pool; with one it is a scene
		// object at (x, 0).
		var go = parent == null ? Prefab(name) : SceneKit.Go(name, parent, x, 0);
		Sprite(go, name, width, 3);
		SceneKit.Add<Tiling3>(go);
		SceneKit.Add<PreRuntimePoolItem>(go, p => { p.poolName = pool; p.prefabName = name; });
		if (solid)
		{
			go.layer = groundLayer;
			// For width 8 the box is 8 by 3 with offset (4, -1.5), so it covers x 0 to 8 and y -3
			// to 0 from the tile's origin.
			SceneKit.Add<BoxCollider2D>(go, c => { c.size = new Vector2(width, 3); c.offset = new Vector2(width / 2, -1.5f); });
		}
		return go;
	}

	/// <summary>A prefab: an inactive object outside the scene's wake-up, copied by its pool.</summary>
	static GameObject Prefab(string name)
	{
		var go = SceneKit.Go(name);
		SceneKit.KeepInactive(go);
		return go;
	}

	static SpawnPool Pool(string name, params GameObject[] prefabs)
	{
		return SceneKit.Add<SpawnPool>(SceneKit.Go(name), p =>
		{
			p.poolName = name;
			foreach (var prefab in prefabs) p._perPrefabPoolOptions.Add(new PrefabPool { prefab = prefab.transform });
		});
	}

	/// <summary>Layers at several depths: each one's z is its share of the camera's motion.</summary>
	static void Parallax()
	{
		var layers = new Transform[3];
		float[] depths = { 0.9f, 0.6f, 0.3f };
		for (int i = 0; i < layers.Length; i++)
		{
			var layer = Sprite(SceneKit.Go("parallax_" + i), "parallax_" + i, 40, 6).transform;
			// Layer 0 sits at y 3, z 0.9; layer 2 at y 5, z 0.3; each is 40 by 6.
			layer.position = new Vector3(0, 3 + i, depths[i]);
			layers[i] = layer;
		}
		SceneKit.Add<Parallaxing>(SceneKit.Go("Parallaxing"), p => p.backgrounds = layers);
	}
}
