/*
 * Covers the debug and tool features: option and key commands, the pause clock, and the quality
 * and scene keys in the tools scene. It also covers the character animation tools and small scene
 * helpers such as sky scrolling, flashes, faders, spinners, random decorations, zoom zones, the
 * health bar and the off-screen remover. Its helpers check whether an object's renderer is on,
 * find the first object in the scene with a given name, and read a skeleton animation. Scene 2 is
 * the tools scene, and scene 1 is the game.
 */
using System.Linq;
using Spine.Unity;
using UnityEngine;
using Xunit;

public class ToolTests : Play
{
	static bool Shown(GameObject go) { return go.GetComponent<Renderer>().enabled; }
	/// <summary>
	/// Throws if no object has that name, which fails the test.
	/// </summary>
	static GameObject Find(string name) { return Object.FindObjectsOfType<Transform>().First(t => t.name == name).gameObject; }
	static SkeletonAnimation Anim(GameObject go) { return go.GetComponent<SkeletonAnimation>(); }

	[Fact]
	public void DebugKeysOptionsAndScenes()
	{
		// The option command writes the hero's field and logs it.
		Assert.Contains("option doubleJumpMultiplicator = 0.4", Do("option doubleJumpMultiplicator 0.4"));
		Assert.Equal(0.4f, Scene1.heroCharacter.doubleJumpMultiplicator);
		PlayerPrefs.SetInt("probe", 1);
		Assert.Contains("Clearing PlayerPrefs", Do("option ClearPlayerPrefs"));
		Assert.False(PlayerPrefs.HasKey("probe"));

		var clock = Scene1.app.GetComponent<TimeManager>().textMesh;
		// P pauses the clock at 0:02; the clock holds through 1 s of waiting, and a second P
		// resumes it to 0:03.
		Do("click UI_Manager OnClickStartBt", "wait 2.5", "key P", "wait 0.1");
		string stopped = clock.text;
		Assert.Equal("0:02", stopped);
		Do("wait 1");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(stopped, clock.text);
		Do("key P", "wait 1");
		Assert.Equal("0:03", clock.text);
		Scene1.app.isDebug = false;
		// A works as a kill key only while isDebug is set.
		Do("key A", "wait 0.1");
		Assert.False(Scene1.hero.isDead);
		Scene1.app.isDebug = true;
		Do("key A", "wait 0.1");
		Assert.True(Scene1.hero.isDead);

		Assert.Contains("GetVersion() : runtime: stand-in | tools | 1.0 | ", Do("scene 2", "wait 0.1"));
		var quality = Find("quality").GetComponent<TextMesh>();
		Do("key KeypadPlus", "wait 0.1");
		// KeypadPlus raises the quality to Fantastic, and KeypadMinus lowers it to Beautiful,
		// which is level 4.
		Assert.Equal("quality: Fantastic", quality.text);
		Do("key KeypadMinus", "wait 0.1");
		Assert.Equal("quality: Beautiful", quality.text);
		Assert.Equal(4, QualitySettings.GetQualityLevel());
		// G hides and then shows the rotating object, together with the grid and the info object.
		Do("key G", "wait 0.1");
		Assert.False(Scene2.rotateMe.activeSelf);
		Do("key G", "wait 0.1");
		Assert.True(Scene2.rotateMe.activeSelf && Shown(Find("debugGrid")) && Find("debugInfo"));

		// R and E name build indexes 0 and 5, which cannot be loaded here, so each logs a failure.
		Assert.Contains("build index 0 couldn't be loaded", Do("key R", "wait 0.1"));
		Assert.Contains("build index 5 couldn't be loaded", Do("key E", "wait 0.1"));
		// L loads level 3, paused, with the grid hidden and the info object gone.
		Do("key L", "wait 0.1");
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(0, Time.timeScale);
		Assert.False(Shown(Find("debugGrid")));
		Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), t => t.name == "debugInfo");
		// N moves to the next index: from 3 it tries 4 and fails; after Space loads 2, N reaches
		// 3, and C loads 1.
		Assert.Contains("build index 4 couldn't be loaded", Do("key N", "wait 0.1"));
		Do("key Space", "wait 0.1");
		Assert.Equal(2, Application.loadedLevel);
		Do("key N", "wait 0.1");
		Assert.Equal(3, Application.loadedLevel);
		Do("key C", "wait 0.1");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void CharacterToolsPlayTheirClipsAtTheirSpeeds()
	{
		Do("scene 2", "wait 0.1");
		var hero = Anim(Scene2.hero);
		string log = Do("gui hero_attack", "wait 0.2");
		// The hero attack plays at 1.7 and logs a reset and its hit event.
		Assert.Equal(("hero_attack", 1.7f), (hero.AnimationName, hero.timeScale));
		Assert.Contains("RESET\n", log);
		Assert.Contains("HERO OnEvent : hit_start", log);
		Do("gui hero_roll", "wait 0.1");
		// The roll tool plays hero_roll_2 at normal speed.
		Assert.Equal(("hero_roll_2", 1f), (hero.AnimationName, hero.timeScale));
		Do("gui Switch Weapon", "wait 0.1");
		Assert.True(Scene2.hero.transform.Find("Sword").gameObject.activeSelf && !Scene2.hero.transform.Find("Axe").gameObject.activeSelf);

		var skeleton = Anim(Scene2.skeleton);
		// SkinSwapTest picks the skeleton's skin from these three.
		Assert.Equal(Scene2.skeleton.GetComponent<SkinSwapTest>().picked, skeleton.skeleton.SkinName);
		Assert.Contains(skeleton.skeleton.SkinName, new[] { "Warrior_Main", "Knight_Blue", "Soldier_Brown" });
		log = Do("gui attack", "wait 0.5");
		// The skeleton attack plays at 1.5 and logs reset and hit events.
		Assert.Equal(("attack", 1.5f), (skeleton.AnimationName, skeleton.timeScale));
		Assert.Contains("RESET\n", log);
		Assert.Contains("\nhit_start\n", log);

		log = Do("gui move animation", "wait 0.5");
		Assert.Equal("run_01", Anim(Scene2.tester).AnimationName);
		Assert.Contains("EventTest", log);
		// The manager's switch shows the tester's sword.
		Do("click CharacterManager SwitchWeapon");
		Assert.True(Scene2.tester.transform.Find("Sword").gameObject.activeSelf);
	}

	[Fact]
	public void GameSceneHelpers()
	{
		var sky = Find("skyScroll").GetComponent<Renderer>().material;
		Do("wait 1");
		Assert.Equal(0, Time.timeScale);
		// While the game is paused on the start screen, the sky has scrolled to between 2.5 and
		// 3.5, and one fire sound is counted.
		Assert.InRange(sky.mainTextureOffset.x, 2.5f, 3.5f);
		Assert.Equal(1, AudioList.fireNum);
		// The rock is moved away so that its later placement at (9, 0.5) can be seen.
		Scene1.rock.transform.position = Vector3.zero;

		Assert.InRange(Find("mistGround").transform.localPosition.x, 0.04f, 0.07f);

		Do("click UI_Manager OnClickStartBt", "wait 3", "tap", "wait 0.1");
		Assert.Equal(new Vector2(9, 0.5f), (Vector2)Scene1.rock.transform.position);
		var flash = Find("flash").GetComponent<tk2dSprite>();
		Assert.InRange(flash.color.a, 0.1f, 0.5f);
		// The axe is flipped but its glint is not, so the glint's world scale stays positive.
		Assert.True(Scene1.heroSpine.Axe.transform.localScale.x < 0 && Find("axeGlint").transform.lossyScale.x > 0);
		var ground = Find("blackGround").transform;
		Assert.Equal(-4, ground.position.y, 3);
		// The black ground stays at -4, under the camera.
		Assert.Equal(Scene1.gameCam.transform.position.x, ground.position.x, 3);

		string log = Do("wait 10");
		Assert.Equal(0, flash.color.a);
		// After 10 s the flash is over, the zoom is 0.8, the enemy skin is Knight_Blue, and boss
		// music A played before B.
		Assert.Equal(0.8f, Scene1.gameCam.GetComponent<tk2dCamera>().ZoomFactorInGame, 3);
		Assert.Equal(SkinSetter.Type.Knight_Blue, Zone_enemySkin.enemySkinType);
		Assert.True(log.IndexOf("plays Souls_music_Boss-A") < log.IndexOf("plays Souls_music_Boss-B"));
		// The boss zone, debris and torch are off, and the fire count is back to 0.
		Assert.False(Scene1.bossZone.activeSelf || Scene1.debris.activeSelf || Scene1.torch.activeSelf);
		Assert.Equal(0, AudioList.fireNum);
		var decos = Object.FindObjectsOfType<RandomItem>();
		Assert.NotEmpty(decos);
		// Each random decoration shows exactly one of its items.
		Assert.All(decos, d => Assert.Single(d.itemList, i => i.activeSelf));
	}

	[Fact]
	public void ToolSceneHelpers()
	{
		// Converting a sprite and then sharing gives a 100x100 image.
		Assert.Contains("share \"Look how far I ran!\" with an image of 100x100", Do("scene 2", "wait 0.5", "click SpriteConvertor SpriteToTexture", "wait 0.02", "click ScreenFader GetTween"));
		var fader = Find("ScreenFader").GetComponent<tk2dSprite>();
		float alpha = fader.color.a;
		Assert.InRange(alpha, 0.1f, 0.9f);
		// UpdateFade after the tween leaves the alpha where it was; the caption follows the fader,
		// while the title and the icon stay clear.
		Do("wait 2", "click ScreenFader UpdateFade");
		Assert.Equal(alpha, fader.color.a);
		Assert.Equal(alpha, Find("caption").GetComponent<tk2dTextMesh>().color.a);
		Assert.Equal(0, Find("title").GetComponent<tk2dTextMesh>().color.a);
		Assert.Equal(0, Find("icon").GetComponent<tk2dSprite>().color.a);
		Assert.InRange(Scene2.rotateMe.transform.eulerAngles.z, 10, 40);
		// The corner sits at x -640/72, about -8.89, and y -5.
		Assert.Equal(new Vector2(-640f / 72, -5), (Vector2)Find("ScreenCorner").transform.position);

		Do("key L", "wait 0.1");
		var spinner = Find("spinner").GetComponent<tk2dSprite>();
		int frame = spinner.spriteId;
		Do("wait 0.4");
		Assert.Equal(0, Time.timeScale);
		// The spinner moves 2 frames in 0.4 s even though time is stopped, and it wraps at 4, so
		// frame 3 becomes frame 1.
		Assert.Equal((frame + 2) % 4, spinner.spriteId);
	}

	[Fact]
	public void ItemBrowseWrapsTheIndex()
	{
		Do("scene 2", "wait 0.1");
		var browse = Scene2.items.GetComponent<ItemBrowse>();
		// 7 wraps over the 3 children to child 1, and 2 stays 2.
		browse.SetClip(7);
		Assert.Equal(new[] { 1 }, Enumerable.Range(0, 3).Where(i => Scene2.items.transform.GetChild(i).gameObject.activeSelf));
		browse.SetClip(2);
		Assert.Equal(new[] { 2 }, Enumerable.Range(0, 3).Where(i => Scene2.items.transform.GetChild(i).gameObject.activeSelf));
	}

	[Fact]
	public void AZoomZoneEnteredDuringTheIntroZoomKeepsItsZoom()
	{
		Do("click UI_Manager OnClickStartBt", "wait 1");
		// With the body and input off, the hero stays at x 12 during the intro.
		Scene1.hero.GetComponent<Rigidbody2D>().isKinematic = true;
		Scene1.hero.GetComponent<HeroController.Platformer2DUserControlSwipe>().enabled = false;
		Scene1.hero.transform.position = new Vector3(12, 0.9f, 0);
		Do("wait 3");
		// The zone's 0.8 is kept and not replaced by the intro's end zoom.
		Assert.Equal(0.8f, Scene1.gameCam.GetComponent<tk2dCamera>().ZoomFactorInGame, 3);
	}

	[Theory]
	[InlineData(0.05f, 9)]
	[InlineData(0, 10)]
	public void HealthBarMapsValueToFrame(float value, int frame)
	{
		Do("click UI_Manager OnClickStartBt", "wait 2.5");
		// The bar is set to 0.5 first, so that the next value is a change.
		Scene1.healthBar.Value = 0.5f;
		Scene1.healthBar.Value = value;
		// 0.05 maps to frame 9, and 0 maps to frame 10.
		Assert.Equal(frame, Scene1.healthBar.GetComponent<tk2dSprite>().spriteId);
	}

	[Fact]
	public void WhenOutRemoverStopsCheckingOnceRemoved()
	{
		Do("click UI_Manager OnClickStartBt", "wait 7");
		// The debris is removed by 7 s.
		Assert.False(Scene1.debris.activeSelf);
		Scene1.debris.SetActive(true);
		Do("wait 4");
		// Switched on again, the debris stays on, because the remover no longer checks it.
		Assert.True(Scene1.debris.activeSelf);
	}
}
