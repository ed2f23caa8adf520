/*
 * Drives scene 1 through scripted input and waits, then checks combat against the game state and
 * the log that each script returns. It covers zone hits scaled by run distance, blocking and the
 * shield, the bear trap and the mushroom, the three spells, death and the lives rule, fall deaths,
 * and enemy clip looping. Every timed test starts from the same start click, so all wait times
 * count from that click and shift if the intro changes. Some tests call game methods or send
 * trigger messages directly, so that one rule is checked apart from the timing of the run.
 */
using HeroController;
using UnityEngine;
using Xunit;

public class FightTests : Play
{
	/// <summary>
	/// Every timed test begins with this click, and all of its wait times are measured from it.
	/// </summary>
	const string Start = "click UI_Manager OnClickStartBt";

	[Fact]
	public void TakeDamage_TheSkeletonsZoneHitsScaledByDistancePushesBackAndHurts()
	{
		// At 4.9 s the hero is inside the skeleton's damage zone, with the run distance at 15.
		string log = Do(Start, "wait 4.9");
		// 10 at distance 15: 10 x 1.15 rounds to 12.
		Assert.Contains("health=88/100", log);
		Assert.Contains("GRUNT_Male_Hurt_03_mono", log);
		Assert.Contains("[fx] Hero/fx_hurt", log);
		// 14.56 is where the hero stood when hit, so any push back leaves it below 14.6.
		Assert.True(Scene1.hero.transform.position.x < 14.6f, "pushed back from 14.56");
		// Sprite frame 2 is the health bar frame this test expects for 88 of 100.
		Assert.Equal(2, Scene1.healthBar.GetComponent<tk2dSprite>().spriteId);
	}

	[Fact]
	public void FightEnemies_BlockedTenthAirHitAndDeath()
	{
		// The tap at 4.6 s lands on the skeleton, and its health drops to 15.
		string log = Do(Start, "wait 4.6", "tap", "wait 0.3");
		Assert.Equal(15, Scene1.skeleton.stats.Health);
		Assert.Contains("machete_loaderKNIFE04", log);
		// A jump and then a tap in the air hit the second enemy, which is left on 1 health.
		Do("wait 1.8", "swipe Up", "wait 0.1", "tap", "wait 1.3");
		Assert.Equal(1, Scene1.nito.stats.Health);
		Do("tap", "wait 0.5");
		Assert.True(Scene1.nito.isDead);
		// Each of the two hits pushes the enemy forward, which takes it past 26.2.
		Assert.True(Scene1.nito.transform.position.x > 26.2f, "knocked back twice");
		Do("wait 1.5");
		// The dead enemy stays in the scene for 1.5 s before it is switched off.
		Assert.False(Scene1.nito.gameObject.activeSelf);
	}

	[Fact]
	public void Traps_MushroomCoughsAndTheTrapArmsSnapsAndHoldsTheShieldedHero()
	{
		var anim = Scene1.bearTrap.GetComponent<SkeletonAnimation>();
		Do(Start, "wait 1");
		Assert.Equal("Open", anim.AnimationName);
		// The trap shows its open clip at 1 s but is not armed until later.
		Assert.False(Scene1.bearTrap.isReady);
		string log = Do("wait 11.5");
		Assert.True(Scene1.bearTrap.isReady);
		// The mushroom coughs six times over those 11.5 s, and its damaged-state objects swap: the
		// off list is hidden and the on list is shown.
		Assert.Equal(6, Count(log, "BODY_Cough_Short_mono"));
		Assert.Contains("SPLASH_Big_Noise_mono", log);
		Assert.False(Scene1.mushroom.OnDamage_OFF_list[0].activeSelf);
		Assert.True(Scene1.mushroom.OnDamage_ON_list[0].activeSelf);

		// Casting the blue shield just before the trap snaps lets the hero survive the snap.
		Do("click magicBt_blue OnTouchUp");
		int lethal = 0;
		bool closed = false;
		// Frames are run one at a time because the death zone is on for only 6 of these 60 frames,
		// and longer waits would miss both it and the close clip.
		for (int i = 0; i < 60; i++)
		{
			Host.RunFrames(1);
			if (Scene1.bearTrap.deathZone.activeSelf) lethal++;
			closed |= anim.AnimationName == "Close";
		}
		Assert.Equal(6, lethal);
		Assert.True(closed);
		// The trap holds the hero by setting freeze to 30, and freeze is back at 1 once the trap
		// reopens half a second later.
		Assert.Equal(30, Scene1.heroCharacter.freeze);
		// The hero is held within one unit of 46, where the trap is.
		Assert.Equal(46, Scene1.hero.transform.position.x, 0);
		// The shielded hero is left with 48 health.
		Assert.Equal(48, Scene1.hero.stats.Health);
		Do("wait 0.5");
		Assert.Equal("Open", anim.AnimationName);
		Assert.Equal(1, Scene1.heroCharacter.freeze);
	}

	[Fact]
	public void Spells_FireBlueYellowAndARefusedBusyOne()
	{
		var burn = Scene1.gameCam.GetComponent<Colorful.WhiteBalance>();
		Do(Start, "wait 1");
		Assert.False(burn.enabled);
		// The second click of the same spell is refused, so only one shot sound is logged.
		string log = Do("click magicBt_fire OnTouchUp", "click magicBt_fire OnTouchUp", "wait 1");
		Assert.Equal(1, Count(log, "Souls_sfx_fireball-shot-01"));
		Assert.Equal(1, GlobalData.magicVal);
		// The fire effect has moved forward past 1, and the white balance effect is on while the
		// fire burns.
		Assert.True(Scene1.magic.magicFX_Fire.transform.localPosition.x > 1);
		Assert.True(burn.enabled);
		Assert.False(MagicBt.fireBt.gameObject.activeSelf);

		Do("click magicBt_blue OnTouchUp", "wait 1");
		// Blue turns on the magic block and the technicolor tint with the manager's blue balance,
		// and both last just over 5 s.
		Assert.True(Scene1.hero.isBlockingMagic);
		var tint = Scene1.gameCam.GetComponent<Colorful.Technicolor>();
		Assert.True(tint.enabled);
		Assert.Equal(TechnicolorManager.instance.blueVal, tint.Balance);
		Do("wait 5.1");
		Assert.False(Scene1.hero.isBlockingMagic);

		// The 40 damage comes first so that the yellow spell's heal back to 100 can be seen.
		Scene1.hero.DamageTarget(40);
		Do("click magicBt_yellow OnTouchUp");
		Assert.Equal(100, Scene1.hero.stats.Health);
		Assert.Equal(3, GlobalData.magicVal);
		// A flash cast while the last one fades stays on after that fade's end.
		Do("wait 2");
		// Blue is cast 2 s into yellow's flash, while that flash is fading.
		Scene1.magic.StartMagic(SimplePickup.MagicType.magicBlue);
		Do("wait 1.5");
		Assert.True(tint.enabled);
		Assert.Equal(TechnicolorManager.instance.blueVal, tint.Balance);
	}

	[Fact]
	public void DieAndEnd_TheTrapKillsThenDieScreenMusicFadeAndGameEnd()
	{
		string log = Do(Start, "wait 13.2");
		Assert.True(Scene1.hero.isDead);
		Assert.Contains("death_type {type=death_trap}", log);
		Assert.Contains("GamePlay_end {", log);
		Assert.Contains("PlaySound death ", log);
		Assert.True(Scene1.heroSpine.IsPlaying(Animator2.hero_die));
		Assert.Equal(2, Scene1.hero.GetComponent<Rigidbody2D>().velocity.x, 1);
		Assert.NotNull(Scene1.gameCam.GetComponent<CameraShaker>());
		log = Do("wait 0.7");
		Assert.InRange(ZoomFactorManager.instance.ZoomFactorInGame, 0.7f, 0.999f);
		Assert.DoesNotContain("screen=dieScreen", log);
		Assert.Contains("BlackFader: fade to 0.5 in 1 s", log);
		Assert.Contains("screen=dieScreen", Do("wait 0.1"));
		Assert.Contains("Souls_music_Menu-03", Do("wait 0.8"));
		log = Do("wait 1.8");
		Assert.Contains("timeScale=0", log);
		Assert.Contains("BlackFader: fade to 1 in 2 s", log);
	}

	[Theory]
	[InlineData(true, false, false, 5)]
	[InlineData(false, true, false, 0)]
	[InlineData(true, true, true, 15)]
	public void PlayerDamageTarget_BlockHalvesShieldCancelsCannotBlockIgnoresBoth(bool block, bool shield, bool cannotBlock, int lost)
	{
		// The mushroom's zone is used only for its cannotBlock flag; no trigger message is sent to
		// it.
		var zone = Scene1.mushroom.GetComponentInChildren<DamageZone>();
		zone.cannotBlock = cannotBlock;
		Scene1.hero.isBlocking = block;
		Scene1.hero.isBlockingMagic = shield;
		// An unblocked hit grows with the distance: 10 at 50 is 15.
		DistanceCounter.instance.maxDistance = 50;
		Scene1.hero.DamageTarget(10, zone);
		// The rows lose 5, 0 and 15: a block loses half of the base 10, the shield loses nothing,
		// and cannotBlock takes the full scaled 15 despite both.
		Assert.Equal(100 - lost, Scene1.hero.stats.Health);
	}

	[Fact]
	public void PlayerDamageTarget_DiesOnce()
	{
		int deaths = 0;
		Do("wait 0.1");
		GlobalEventManager.AddListener("NC_PlayerDie", () => deaths++, Scene1.hero);
		// The first 150 takes 100 down to -50 and kills the hero; the second leaves health at -50,
		// and the die event fires only once.
		Scene1.hero.DamageTarget(150);
		Scene1.hero.DamageTarget(150);
		Assert.Equal(1, deaths);
		Assert.Equal(-50, Scene1.hero.stats.Health);
	}

	[Theory]
	[InlineData(-9.5f, false)]
	[InlineData(-10f, true)]
	public void LivingThing_DiesAtTheFallBoundary(float y, bool dead)
	{
		Do(Start, "wait 1");
		// -9.5 is above the fall boundary and -10 is on it, so only the second row kills, and the
		// hero and the enemy must both obey it.
		Scene1.hero.transform.position = new Vector3(4, y, 0);
		Scene1.nito.transform.position = new Vector3(30, y, 0);
		Do("wait 0.6");
		Assert.Equal(dead, Scene1.hero.isDead);
		Assert.Equal(dead, Scene1.nito.isDead);
	}

	[Fact]
	public void EnemyIdleLoopsAndOtherClipsEnd()
	{
		Do(Start, "wait 1");
		var anim = Scene1.nito.GetComponentInChildren<AnimSpine_Interface_Enemy>();
		// The attack clip ends within 0.7 s; idle, played after it, must still be the clip 1.5 s
		// later, so idle loops.
		anim.Play("attack");
		Do("wait 0.7");
		anim.Play("idle");
		Do("wait 1.5");
		Assert.Equal("idle", Scene1.nito.GetComponentInChildren<SkeletonAnimation>().AnimationName);
	}

	[Fact]
	public void LivingThing_TheHeroRolledBackOffTheGroundFallsPastTheBoundaryAndDies()
	{
		// Past the first tile's left edge; below -5 its body turns kinematic and keeps falling.
		Do(Start, "wait 2.3", "swipe Left", "wait 0.6", "swipe Left", "wait 1.7");
		Assert.True(Scene1.hero.transform.position.y < -10);
		Assert.True(Scene1.hero.isDead);
	}

	[Theory]
	[InlineData(false, 1, false, 10)]
	[InlineData(true, 2, false, 30)]
	[InlineData(true, 2, true, 3)]
	public void AttackTrigger_DamageValue(bool air, float weapon, bool blocked, int damage)
	{
		// The trigger is driven by hand: it is enabled, flagged and sent an enter message with the
		// enemy's collider, then one frame is run so the damage applies.
		var trigger = Scene1.heroCharacter.attackTrigger;
		trigger.gameObject.SetActive(true);
		trigger.isBlocked = blocked;
		Scene1.heroAnimator.isAirAttack = air;
		WeaponGroup.instance.damageMultiplicator = weapon;
		trigger.gameObject.SendMessage("OnTriggerEnter2D", Scene1.nito.GetComponent<Collider2D>());
		Host.RunFrames(1);
		// The enemy starts with 16, so the rows give 10 for a ground hit at multiplier 1, 30 for
		// an air hit at 2, and 3, a tenth of 30, when that hit is blocked.
		Assert.Equal(16 - damage, Scene1.nito.stats.Health);
	}

	[Theory]
	[InlineData(false, 3, 3)]
	[InlineData(true, 1, 2)]
	public void DamageZone_ReArmsWhileInsideUnlessToggledThenOnExit(bool toggle, int hitsInside, int hitsAfterReentry)
	{
		Do(Start, "wait 1");
		var zone = Scene1.mushroom.GetComponentInChildren<DamageZone>();
		var hero = Scene1.hero.transform.Find("colliderNormal").GetComponent<Collider2D>();
		int hits = 0;
		zone.OnDamage.AddListener(() => hits++);
		zone.isToggle = toggle;
		// Enter and exit messages are sent by hand with the hero's normal collider, so the zone
		// sees a stay of exactly 0.9 s.
		zone.gameObject.SendMessage("OnTriggerEnter2D", hero);
		Do("wait 0.9");
		// Without toggle the zone hits 3 times in 0.9 s while the hero stays inside; with toggle
		// it hits once.
		Assert.Equal(hitsInside, hits);
		zone.gameObject.SendMessage("OnTriggerExit2D", hero);
		zone.gameObject.SendMessage("OnTriggerEnter2D", hero);
		// Re-entering at once adds a hit only for the toggled zone, which the exit re-armed.
		Assert.Equal(hitsAfterReentry, hits);
	}

	[Theory]
	[InlineData(SimplePickup.MagicType.magicFire, "wait 5.5")]
	[InlineData(SimplePickup.MagicType.magicBlue, "wait 6.1")]
	[InlineData(SimplePickup.MagicType.magicYellow, "wait 1.6")]
	public void MagicBtManager_RefusesASpellWhileItsEffectIsOn(SimplePickup.MagicType type, string untilOff)
	{
		Do(Start, "wait 1");
		// The first cast is accepted, and a second cast of the same type is refused while the
		// effect runs.
		Assert.True(Scene1.magic.StartMagic(type));
		Assert.False(Scene1.magic.StartMagic(type));
		// Each row waits just past its spell's duration: 5.5 s for fire, 6.1 s for blue and 1.6 s
		// for yellow.
		Do(untilOff);
		Assert.True(Scene1.magic.StartMagic(type));
	}

	[Theory]
	[InlineData(1, false, 0, 1)]
	[InlineData(0, true, 1, 0)]
	public void Player_RevivesWithALifeLeftElseEndsTheGame(int lives, bool dead, int ends, float timeScale)
	{
		int gameEnds = 0;
		// The listener is registered before the start so that no end event is missed.
		GlobalEventManager.AddListener("NC_GameEnd", () => gameEnds++, Scene1.hero);
		Do(Start, "wait 1");
		Scene1.hero.lifeNumber = lives;
		// 999 damage kills at once, and the lives count decides what follows.
		Scene1.hero.DamageTarget(999);
		Do("wait 3.5");
		Assert.Equal(dead, Scene1.hero.isDead);
		Assert.Equal(ends, gameEnds);
		// With one life left the hero is revived, the game does not end and time runs; with none,
		// the game ends once and time stops.
		Assert.Equal(timeScale, Time.timeScale);
	}
}
