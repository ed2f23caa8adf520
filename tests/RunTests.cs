/*
 * Starts runs in scene 1 and checks the intro countdown and zoom, touch moves, the camera and
 * parallax, ground tile spawning and group switches, distance and score, jumps, the grounded check
 * and restarts. Timed tests count from the start click. Tests that need exact rules stop the
 * hero's body and input, then place the hero, call its movement or invoke its private physics step
 * by reflection. Small helpers read the hero's current clip, its body and the countdown text,
 * which reads "-" while the countdown is hidden.
 */
using System;
using System.Linq;
using System.Reflection;
using HeroController;
using UnityEngine;
using Xunit;

public class RunTests : Play
{
	static string Clip() { return Scene1.heroSpine.Character.GetComponent<SkeletonAnimation>().AnimationName; }
	static Rigidbody2D Body() { return Scene1.hero.GetComponent<Rigidbody2D>(); }
	static string CountDown() { var c = Scene1.cinematic.countDown; return c.gameObject.activeSelf ? c.text.text : "-"; }

	[Fact]
	public void StartPlaysTheIntroThenASecondStartReloadsAndStartsAtOnce()
	{
		// 0.2 s after the click the game is still paused, and by 0.35 s it has started.
		Do("click UI_Manager OnClickStartBt", "wait 0.2");
		Assert.Equal(0, Time.timeScale);
		string shown = Do("wait 0.15");
		Assert.Contains("GamePlay_start", shown);
		Assert.Equal(1, Time.timeScale);
		// playNum counts the games started.
		Assert.Equal(1, AppManager.playNum);
		var zoom = Scene1.gameCam.GetComponent<tk2dCamera>();
		// The intro opens zoomed in, between 3.5 and 4, with the fog and the score hidden.
		Assert.InRange(zoom.ZoomFactorInGame, 3.5f, 4);
		Assert.Equal("I", CountDown());
		Assert.False(Scene1.fog.activeSelf);
		Assert.False(Scene1.hudScore.activeSelf);

		Do("wait 1.2");
		// The countdown shows II at 1.2 s and adds fog and light; it shows III 0.8 s later along
		// with the score; 0.6 s after that it is hidden and the zoom is back at 1.
		Assert.Equal("II", CountDown());
		Assert.True(Scene1.fog.activeSelf && Scene1.cinematic.lightFX.activeSelf);
		Do("wait 0.8");
		Assert.Equal("III", CountDown());
		Assert.True(Scene1.hudScore.activeSelf);
		Do("wait 0.6");
		Assert.Equal("-", CountDown());
		Assert.Equal(1, zoom.ZoomFactorInGame);
		// The vignette is partway through its fade, neither at its start nor at its end.
		Assert.InRange(Scene1.cinematic.fxVignette.Darkness, 0.01f, 0.9f);

		var first = Scene1.hero;
		Assert.True(first.transform.position.x > 3);
		// Faded out (0.5 s), reloaded, then started as a click after 0.3 s and 0.3 s more.
		Do("click UI_Manager OnClickStartBt", "wait 1.2");
		// The reload destroyed the first hero, and a destroyed Unity object compares as false.
		Assert.False(first);
		// The restart does not count as a second play.
		Assert.Equal(1, AppManager.playNum);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("I", CountDown());
		// The new hero begins at 0, not where the first hero stopped.
		Assert.Equal(0, Scene1.hero.transform.position.x);
	}

	[Fact]
	public void TouchRunsJumpsRollsAttacksAndBlocks()
	{
		Do("click UI_Manager OnClickStartBt", "wait 2.5");
		Assert.Equal("hero_run", Clip());
		// The hero runs on the first tile at height 0.9.
		Assert.Equal(0.9f, Scene1.hero.transform.position.y, 3);
		var dust = Scene1.heroAnimator.fx_landDirt;
		// The landing dust is detached from the hero, so it stays where the hero landed.
		Assert.True(dust.activeSelf && dust.transform.parent == null);
		float cam = Scene1.gameCam.transform.position.x, x = Scene1.hero.transform.position.x;
		// The camera leads the hero by 0.05 to 0.3.
		Assert.InRange(cam - x, 0.05f, 0.3f);
		var layers = UnityEngine.Object.FindObjectOfType<Parallaxing>().backgrounds;
		// Layers 0 and 2 follow the camera at 0.9 and 0.3 of its x.
		Assert.Equal(cam * 0.9f, layers[0].position.x, 1);
		Assert.Equal(cam * 0.3f, layers[2].position.x, 1);

		string jumps = Do("swipe Up", "wait 0.3", "swipe Up", "wait 0.1");
		// Two swipes give two jump sounds, the second one in the air.
		Assert.Equal(2, jumps.Split("PlaySound jump ").Length - 1);
		Assert.Equal("hero_jump", Clip());
		Assert.True(Scene1.hero.transform.position.y > 3);
		Do("wait 2");
		Assert.True(Scene1.heroCharacter.isGrounded);

		Do("swipe Right", "wait 0.15");
		Assert.Equal("hero_roll", Clip());
		// The roll swaps the normal collider for the small one.
		Assert.True(Scene1.heroAnimator.colliderSmall.activeSelf && !Scene1.heroAnimator.colliderNormal.activeSelf);
		Do("wait 1");

		Assert.Contains("PlaySound attack", Do("tap", "wait 0.1"));
		Assert.Contains(Clip(), Animator2.hero_attackTypeList);
		Assert.True(Scene1.heroCharacter.attackTrigger.gameObject.activeSelf);
		// A tap past the hit window queues no second attack.
		Do("wait 0.25", "tap");
		bool again = false;
		// Frames are run one by one for 15 frames, so any reopening of the trigger is seen.
		for (int i = 0; i < 15; i++)
		{
			Host.RunFrames(1);
			again |= Scene1.heroCharacter.attackTrigger.gameObject.activeSelf;
		}
		Assert.False(again);

		// A 0.5 s press blocks, and blocking ends 0.1 s after the release.
		Do("press 0.5");
		Assert.True(Scene1.hero.isBlocking);
		Assert.Equal("hero_block", Clip());
		Do("wait 0.1");
		Assert.False(Scene1.hero.isBlocking);
	}

	[Fact]
	public void GroundSpawnsAtTheRightDespawnsAtTheLeftAndSwitchesGroup()
	{
		Do("click UI_Manager OnClickStartBt", "wait 14");
		var tiles = UnityEngine.Object.FindObjectsOfType<Tiling3>();
		float cam = Scene1.gameCam.transform.position.x;
		// At 14 s there are at least 3 and fewer than 10 tiles, so despawning keeps pace with
		// spawning.
		Assert.True(tiles.Length >= 3 && tiles.Length < 10);
		// The view is 17.8 wide; a tile goes 250 px (3.5) past its left edge, checked every 0.2 s.
		Assert.All(tiles, t => Assert.True(t.transform.position.x + t.width3D > cam - 8.9f - 4.5f));
		// Some tile reaches past the right edge of the view, at cam + 8.9.
		Assert.True(tiles.Max(t => t.transform.position.x + t.width3D) > cam + 8.9f);
		// By this time the start tile is off and the factory is in group 1.
		Assert.False(Scene1.groundFactory.transform.Find("env1_Midground_Start").gameObject.activeSelf);
		Assert.Equal(1, Scene1.groundFactory.indexPrefabGroup);
		Assert.Contains(tiles, t => t.name == "env1_MidgroundTransition_To2(Clone)");
		// The swap zone on the transition sent the background on to its new group.
		Assert.Contains(tiles, t => t.name.StartsWith("env2_Background"));
		Assert.DoesNotContain(tiles, t => t.name.StartsWith("env1_Background"));

		// A restart brings back the start tile at -12.
		AppManager.RestartGame();
		Do("wait 0.05");
		var start = Scene1.groundFactory.transform.Find("env1_Midground_Start");
		Assert.True(start.gameObject.activeSelf);
		Assert.Equal(-12, start.position.x);
	}

	[Fact]
	public void DistanceScoresEveryNewUnitAndPickupsAndKillsPopUp()
	{
		Do("click UI_Manager OnClickStartBt", "wait 5");
		var hud = Scene1.scoreHud;
		int distance = DistanceCounter.instance.maxDistance;
		// The best distance is the hero's x rounded up, so 41.2 gives 42; with no kills or pickups
		// it is the whole score.
		Assert.Equal(Mathf.CeilToInt(Scene1.hero.transform.position.x), distance);
		Assert.Equal(distance, hud.totalPoint);
		string text = hud.GetComponent<tk2dTextMesh>().text;
		Assert.Equal(4, text.Length);
		// The display shows 4 digits and trails the score by up to 3 as it counts up.
		Assert.InRange(int.Parse(text), distance - 3, distance);
		// One second later, the logged score has grown by between 1 and 5.
		Assert.InRange(int.Parse(Do("wait 1").Split("score=")[1].Split(' ')[0]), distance + 1, distance + 5);

		ScoreHUD.AddPoint(3, ScoreHUD.Type.pickup);
		ScoreHUD.AddPoint(15, ScoreHUD.Type.kill);
		var popups = Scene1.hudScore.transform.GetComponentsInChildren<ScoreAddition>();
		// The two popups show 30 and 2, and the total grows by their sum, 32.
		Assert.Equal(new[] { "30", "2" }, popups.Select(p => p.morePoint_txt.text));
		Assert.Equal(hud.point_distance + 32, hud.totalPoint);
		Do("wait 0.7");
		// The popups are gone after 0.7 s.
		Assert.Empty(Scene1.hudScore.transform.GetComponentsInChildren<ScoreAddition>());
	}

	[Fact]
	public void JumpsTwiceTheSecondWithTheSmallerForce()
	{
		Do("click UI_Manager OnClickStartBt", "wait 2");
		var c = Scene1.heroCharacter;
		var body = Body();
		// Starting from rest isolates the jump's own change to the velocity.
		body.velocity = Vector2.zero;
		c.Move(0, true, false);
		// First jump: 700 × 0.02 = 14.
		Assert.Equal(700 * 0.02f, body.velocity.y, 3);
		c.isCanJump = true;
		c.Move(0, true, false);
		// The second jump scales by 0.3: 700 × 0.3 × 0.02 = 4.2.
		Assert.Equal(700 * 0.3f * 0.02f, body.velocity.y, 3);
		c.isCanJump = true;
		body.velocity = new Vector2(0, -1);
		// A third jump, made while falling at -1, leaves the velocity unchanged.
		c.Move(0, true, false);
		Assert.Equal(-1, body.velocity.y);
	}

	[Fact]
	public void GroundCheckNeedsThreeStepsInARowOnGroundLayerSolids()
	{
		Do("click UI_Manager OnClickStartBt", "wait 2");
		var c = Scene1.heroCharacter;
		// FixedUpdate is private, so it is fetched by reflection and called to step the ground
		// check once for each position.
		var step = typeof(PlatformerCharacter2D).GetMethod("FixedUpdate", BindingFlags.Instance | BindingFlags.NonPublic);
		Func<float, bool> at = y => { c.transform.position = new Vector3(c.transform.position.x, y, 0); step.Invoke(c, null); return c.isGrounded; };
		Assert.False(at(3));
		// At 0.9 only the third step in a row counts as grounded, and 1.05 is still close enough
		// to stay grounded.
		Assert.Equal(new[] { false, false, true, true }, new[] { at(0.9f), at(0.9f), at(0.9f), at(1.05f) });
		// 1.2 is off the ground and resets the count, so the next 0.9 is not grounded.
		Assert.False(at(1.2f));
		Assert.False(at(0.9f));
		// A trigger, or a solid off the ground layer, is no ground.
		var tile = Scene1.groundFactory.GetComponentInChildren<BoxCollider2D>();
		tile.isTrigger = true;
		Assert.Equal(new[] { false, false, false }, new[] { at(0.9f), at(0.9f), at(0.9f) });
		tile.isTrigger = false;
		tile.gameObject.layer = 0;
		Assert.Equal(new[] { false, false, false }, new[] { at(0.9f), at(0.9f), at(0.9f) });
	}

	[Fact]
	public void GroupSwitchesAfterFourTilesThroughItsTransition()
	{
		Do("click UI_Manager OnClickStartBt", "wait 0.5");
		var f = Scene1.groundFactory;
		int same = 0, switches = 0;
		// Spawns 40 tiles directly and checks each one, with no run in between.
		for (int i = 0; i < 40; i++)
		{
			int group = f.indexPrefabGroup;
			string name = f.Spawn("", -1).name;
			if (f.indexPrefabGroup != group)
			{
				// A group keeps at least 4 plain tiles before it switches.
				Assert.True(same >= 4, "switched after " + same);
				// The switching tile is the transition; for example, group 0 to 1 gives
				// env1_MidgroundTransition_To2(Clone).
				Assert.Equal("env" + (group + 1) + "_MidgroundTransition_To" + (f.indexPrefabGroup + 1) + "(Clone)", name);
				// The swap zone is given the first sub factory and this one, and the sub factory
				// is moved to the new group.
				Assert.Equal(new GroundFactory[] { f.subChangeList[0], f }, GroundSwapZone.groundToSwap);
				Assert.Equal(f.indexPrefabGroup, f.subChangeList[0].indexPrefabGroup);
				switches++;
				same = 0;
			}
			else
			{
				Assert.StartsWith("env" + (group + 1) + "_Midground_", name);
				same++;
			}
		}
		Assert.True(switches >= 2);
	}

	[Fact]
	public void WithoutATransitionPoolTheSwitchTakesATileOfTheNewGroup()
	{
		// The pool name is cleared before the start, so the factory begins without a transition
		// pool.
		Scene1.groundFactory.pooltransitionName = "";
		Do("click UI_Manager OnClickStartBt", "wait 0.5");
		var f = Scene1.groundFactory;
		// The second group with one tile, fewer than the first's four.
		f.prefabGroupList[1].prefabNameList = new[] { "env2_Midground_A" };
		for (int i = 0; i < 40; i++)
		{
			string name = f.Spawn("", -1).name;
			// Every tile, including those at a switch, is a plain midground tile of the current
			// group.
			Assert.StartsWith("env" + (f.indexPrefabGroup + 1) + "_Midground_", name);
		}
	}

	[Fact]
	public void RestartsInPlaceBringBackTheFogSoundAndKeepOneAggressivityDecay()
	{
		Do("click UI_Manager OnClickStartBt", "wait 2");
		// Two restarts run back to back.
		AppManager.RestartGame();
		AppManager.RestartGame();
		string log = Do("wait 2");
		Assert.Contains("MAGIC_SPELL_Ghost_Metallic_Whoosh_stereo", log);
		// The fog whoosh plays again, and no coroutine fails to start.
		Assert.DoesNotContain("couldn't be started", log);
		// One chain halves at most twice a second: 8, 4, 2.
		Scene1.heroAnimator.aggressivity = 8;
		Do("wait 1");
		Assert.True(Scene1.heroAnimator.aggressivity >= 2);
	}

	[Fact]
	public void ScoreAddsItsPartsShowsFiveDigitsUnpaddedAndNothingOnceDead()
	{
		Do("click UI_Manager OnClickStartBt", "wait 2");
		// Distance counting is switched off, so only the 12345 below is added.
		UnityEngine.Object.FindObjectOfType<DistanceCounter>().enabled = false;
		var hud = Scene1.scoreHud;
		int before = hud.totalPoint;
		ScoreHUD.AddPoint(12345, ScoreHUD.Type.distance);
		Assert.Equal(before + 12345, hud.point_distance + hud.point_kill + hud.point_pickup);
		Assert.Equal(before + 12345, hud.totalPoint);
		Do("wait 0.6");
		// Padding to 4 digits does nothing to a 5-digit total, so the total shows unpadded.
		Assert.Equal((before + 12345).ToString().PadLeft(4, '0'), hud.GetComponent<tk2dTextMesh>().text);
		Scene1.hero.isDead = true;
		ScoreHUD.AddPoint(12345, ScoreHUD.Type.distance);
		// While the hero is dead, the second AddPoint changes nothing.
		Assert.Equal(before + 12345, hud.totalPoint);
	}

	[Fact]
	public void DistanceCountsOnlyGroundPastTheBestAndRestartsAtZero()
	{
		Do("click UI_Manager OnClickStartBt", "wait 2");
		// With a kinematic body and input off, the hero stays where it is placed, so each call
		// measures one position.
		Body().isKinematic = true;
		Scene1.hero.GetComponent<HeroController.Platformer2DUserControlSwipe>().enabled = false;
		var counter = DistanceCounter.instance;
		int best = counter.maxDistance, points = Scene1.scoreHud.point_distance;
		Func<float, int> at = x => { Scene1.hero.transform.position = new Vector3(x, 0.9f, 0); Body().velocity = Vector2.zero; Do("wait 0.02"); return counter.maxDistance; };
		// Behind the best or at it, the best is unchanged and no points are added.
		Assert.Equal(best, at(best - 5));
		Assert.Equal(best, at(best));
		Assert.Equal(points, Scene1.scoreHud.point_distance);
		// best + 10.2 rounds up to best + 11, and the 11 new units add 11 points.
		Assert.Equal(best + 11, at(best + 10.2f));
		Assert.Equal(points + 11, Scene1.scoreHud.point_distance);
		AppManager.RestartGame();
		// A restart sets both the best distance and the score back to zero.
		Assert.Equal(0, counter.maxDistance);
		Assert.Equal(0, Scene1.scoreHud.totalPoint);
	}
}
