using System.Collections;
using Colorful;
using Spine.Unity;
using UnityEngine;

/// <summary>Scene 1's fight: damage zones, enemies, the trap, the mushroom, the fog, the health bar, the spells and death.</summary>
public static partial class Scene1
{
	public static Enemy skeleton;
	public static Enemy nito;
	public static BearTrap bearTrap;
	public static Mushroom mushroom;
	public static CustomProgressBar healthBar;
	public static MagicBtManager magic;

	static partial void Fight()
	{
		hero.stats.healthMax = hero.stats._Health = 100;
		hero.lifeNumber = 0;
		// No faster upward than a jump: the cap applies whenever a trap has set freeze, even to 1.
		heroCharacter.maxVelocityY = 14;
		hero.stats.fx_hurt = Fx("fx_hurt", hero.gameObject, 0.4f);
		hero.stats.fx_block = Fx("fx_block", hero.gameObject, 0.4f);
		hero.stats.fx_hurtFog = Fx("fx_hurtFog", hero.gameObject, 0.4f);
		hero.stats.fx_die = Fx("fx_die", hero.gameObject, 1);

		skeleton = Foe("Skeleton", 16, true);
		nito = Foe("Nito", 26, false);

		var shroom = SceneKit.Go("Mushroom", (Transform)null, 36, 0);
		var cap = Sprite(SceneKit.Go("cap", shroom, 0, 0.6f), "mushroom_cap", 1.2f, 1.2f).gameObject;
		var spores = Fx("spores", shroom, 1.5f);
		mushroom = SceneKit.Add<Mushroom>(shroom, m => { m.OnDamage_ON_list = new[] { spores }; m.OnDamage_OFF_list = new[] { cap }; });
		Zone("MushroomAttackZone", shroom, 0, 1, 1.6f, 2, DamageZone.DamageType.low, AnalyticsManager.DEATH_TYPE_enum.DEATH_OTHER).OnDamage.AddListener(mushroom.OnDamage);

		var trap = SceneKit.Go("BearTrap", (Transform)null, 46, 0);
		SceneKit.Add<SkeletonAnimation>(trap, s => s.skeletonDataAsset = new SkeletonDataAsset().Clip(BearTrap.OPEN, 1).Clip(BearTrap.CLOSE, 0.3f));
		var plate = Zone("trapPlate", trap, 0, 0.3f, 0.6f, 0.6f, DamageZone.DamageType.low, AnalyticsManager.DEATH_TYPE_enum.DEATH_TRAP);
		var deathZone = Zone("deathZone", trap, 0, 1, 2.4f, 2, DamageZone.DamageType.deadly, AnalyticsManager.DEATH_TYPE_enum.DEATH_TRAP);
		bearTrap = SceneKit.Add<BearTrap>(trap, b => { b.deathZone = deathZone.gameObject; b.animEndFX = Fx("animEndFX", trap, 0.5f); });
		plate.OnDamage.AddListener(bearTrap.StartAttack);
		deathZone.OnDamage.AddListener(bearTrap.OnDamage);

		SceneKit.Add<DarkFog>(fog, f => f.accelerationMin = 0.05f);
		var fogZone = Zone("fogZone", fog, 0, 0, 4, 8, DamageZone.DamageType.low, AnalyticsManager.DEATH_TYPE_enum.DEATH_FOG);
		fogZone.gameObject.tag = "fog";
		fogZone.cannotBlock = true;

		HealthBar();
		Spells();
		SceneKit.Add<DeathManager>(SceneKit.Go("DeathManager"));
		var dieText = Text(ui.dieScreen.gameObject, "dieText", "YOU DIED");
		ui.dieScreen.GetComponent<GroupFader>().gameObjectList = new[] { dieText.gameObject };
	}

	/// <summary>
	/// An enemy on the ground: its body tagged enemy, its Spine character and interface, the block zone
	/// at its front (lowered for one that does not block) and its attack zone, which pushes and bleeds.
	/// Its death effect hides it once played.
	/// </summary>
	static Enemy Foe(string name, float x, bool blocking)
	{
		var go = SceneKit.Go(name, (Transform)null, x, 1);
		go.tag = "enemy";
		SceneKit.Add<BoxCollider2D>(go, c => { c.isTrigger = true; c.size = new Vector2(1, 2); });
		var character = SceneKit.Go("Character", go);
		SceneKit.Add<SkeletonAnimation>(character, s =>
		{
			s.skeletonDataAsset = new SkeletonDataAsset().Clip("idle", 1).Clip("attack", 0.6f).Clip("block", 0.5f).Clip("die", 1);
			s.loop = true;
			s.AnimationName = "idle";
		});
		var enemy = SceneKit.Add<Enemy>(go, e =>
		{
			e.stats.healthMax = e.stats._Health = 16;
			e.stats.fx_hurt = Fx("fx_hurt", go, 0.4f);
			e.stats.fx_block = Fx("fx_block", go, 0.4f);
			e.stats.fx_die = Fx("fx_die", go, 0.6f);
		});
		SceneKit.Add<ShurikenEvent>(enemy.stats.fx_die).OnFXComplete.AddListener(() => go.SetActive(false));
		SceneKit.Add<AnimSpine_Interface_Enemy>(SceneKit.Go("AnimInterface", SceneKit.Go("Anim", go)), a => { a.Character = character; a.enemy = enemy; });

		var block = SceneKit.Go("BlockZone", go, -0.5f, -0.2f);
		SceneKit.Add<BoxCollider2D>(block, c => { c.isTrigger = true; c.size = new Vector2(0.6f, 1.6f); });
		SceneKit.Add<BlockZone>(block);
		block.SetActive(blocking);

		var attack = Zone("AttackZone", go, -0.3f, 0, 1.2f, 2, DamageZone.DamageType.low, AnalyticsManager.DEATH_TYPE_enum.DEATH_ENEMY);
		attack.isPush = true;
		attack.pushVal = 3;
		attack.bloodFX = Fx("blood", attack.gameObject, 0.5f);
		attack.OnDamage.AddListener(attack.ShowBlood);
		return enemy;
	}

	static DamageZone Zone(string name, GameObject parent, float x, float y, float w, float h, DamageZone.DamageType type, AnalyticsManager.DEATH_TYPE_enum death)
	{
		var go = SceneKit.Go(name, parent, x, y);
		SceneKit.Add<BoxCollider2D>(go, c => { c.isTrigger = true; c.size = new Vector2(w, h); });
		return SceneKit.Add<DamageZone>(go, z => { z.damageType = type; z.deathType = death; });
	}

	/// <summary>A one-shot particle effect, inactive until shown; the example prints it when shown.</summary>
	static GameObject Fx(string name, GameObject parent, float seconds)
	{
		var go = SceneKit.Go(name, parent);
		SceneKit.Add<ParticleSystem>(go, p => { p.loop = false; p.duration = seconds; });
		SceneKit.Add<FxShown>(go);
		go.SetActive(false);
		return go;
	}

	/// <summary>The hero's health bar in the HUD: one animator clip of eleven frames, full to empty.</summary>
	static void HealthBar()
	{
		var go = SceneKit.Go("healthBar", hudScore, 0, -1.5f);
		var animator = AnimatedSprite(go, "healthBar", 11, new Vector2(4, 0.5f), 1);
		healthBar = SceneKit.Add<CustomProgressBar>(go, b => b.animator = animator);
		hero.stats.customBar = healthBar;
	}

	/// <summary>
	/// The three magic buttons and their effects: the fireball leaving the hero and burning the view,
	/// the blue shield and the yellow glow on the hero, the tint flash on the game camera.
	/// </summary>
	static void Spells()
	{
		var cam = gameCam.gameObject;
		SceneKit.Add<Technicolor>(cam, t => t.enabled = false);
		SceneKit.Add<TechnicolorManager>(cam);
		var burn = SceneKit.Add<BurnPostFX>(cam, b => b.fx = SceneKit.Add<WhiteBalance>(cam, w => w.enabled = false));

		var fire = SceneKit.Go("fireBall", hero.gameObject);
		Sprite(fire, "fireBall", 1, 1);
		SceneKit.Add<ParticleSystem>(fire);
		SceneKit.Add<fireBall_Magic>(fire, f => f.burnPostFX = burn);
		SceneKit.Add<FxShown>(fire);
		fire.SetActive(false);
		var blue = Sprite(SceneKit.Go("magicFX_blue", hero.gameObject), "shield", 2, 2.4f).gameObject;
		SceneKit.Add<FxShown>(blue);
		blue.SetActive(false);
		var yellow = Fx("magicFX_yellow", hero.gameObject, 1);
		SceneKit.Add<ShurikenEvent>(yellow).OnFXComplete.AddListener(() => yellow.SetActive(false));
		magic = SceneKit.Add<MagicBtManager>(SceneKit.Go("MagicBtManager"), m => { m.magicFX_Fire = fire; m.magicFX_blue = blue; m.magicFX_yellow = yellow; });

		string[] names = { "magicBt_fire", "magicBt_blue", "magicBt_yellow" };
		// A root of its own, woken after AppManager: MagicBt's Awake reads AppManager's instance.
		var list = SceneKit.Go("magicBtList");
		for (int i = 0; i < names.Length; i++)
		{
			var type = (SimplePickup.MagicType)(i + 1);
			SceneKit.Add<MagicBt>(Sprite(SceneKit.Go(names[i], list, -2 + 2 * i, -4), names[i], 1.5f, 1.5f).gameObject, b => b.magicType = type);
		}
	}
}

/// <summary>Stands for seeing an effect play: prints it, and the health of its living thing once the hit is dealt.</summary>
public class FxShown : MonoBehaviour
{
	void OnEnable()
	{
		StartCoroutine(Print());
	}

	IEnumerator Print()
	{
		yield return null;
		var owner = transform.parent.GetComponent<LivingThing>();
		Debug.Log("[fx] " + transform.parent.name + "/" + name + (owner ? " health=" + owner.stats.Health + "/" + owner.stats.healthMax : ""));
	}
}
