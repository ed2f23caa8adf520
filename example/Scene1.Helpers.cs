using UnityEngine;

/// <summary>
/// Scene 1's small helpers: the sky scrolling on real time, the mist drifting over the ground, the
/// black ground under the view, the axe's glint kept unmirrored, props removed or put out behind the
/// hero, a rock put back on restart, a random decoration on a ground tile, the zoom, boss music and
/// enemy skin zones, the touch flash.
/// </summary>
public static partial class Scene1
{
	public static GameObject debris, torch, rock, bossZone;

	static partial void Helpers()
	{
		var cam = gameCam.gameObject;
		var sky = SceneKit.Go("skyScroll", cam, 0, 3);
		SceneKit.Add<Renderer>(sky);
		SceneKit.Add<TextureScroller>(sky);
		SceneKit.Add<MoveX_ground>(Sprite(SceneKit.Go("mistGround", cam, 0, -2), "mistGround", 40, 1).gameObject);
		SceneKit.Add<blackGroundBG>(Sprite(SceneKit.Go("blackGround", cam, 0, -6), "blackGround", 40, 4).gameObject);
		SceneKit.Add<ScalePositive>(Sprite(SceneKit.Go("axeGlint", heroSpine.Axe, 0.3f, 0.3f), "glint", 0.3f, 0.3f).gameObject);

		debris = Sprite(SceneKit.Go("debris", (Transform)null, 3, 0.3f), "debris", 1, 0.6f).gameObject;
		SceneKit.Add<WhenOutRemover>(debris);
		torch = SceneKit.Go("torch", (Transform)null, 6, 1);
		SceneKit.Add<ParticleSystem>(torch);
		SceneKit.Add<AudioFireCounter>(torch);
		SceneKit.Add<DisableAtDistance>(torch, d => { d.target = hero.transform; d.maxDistance = 12; });
		rock = Sprite(SceneKit.Go("rock", (Transform)null, 9, 5), "rock", 1, 1).gameObject;
		SceneKit.Add<Rigidbody2D>(rock);
		SceneKit.Add<BoxCollider2D>(rock, c => c.size = new Vector2(1, 1));
		SceneKit.Add<StateReseter>(rock);

		// The second group's tiles each show one of their decorations, picked on each spawn.
		foreach (var tile in groundFactory.prefabGroupList[1].spawnPool._perPrefabPoolOptions)
		{
			var deco = SceneKit.Go("deco", tile.prefab, 4, 0);
			foreach (var name in new[] { "grass", "stone", "bush" }) Sprite(SceneKit.Go(name, deco), name, 1, 0.5f);
			SceneKit.Add<RandomItem>(deco, r => r.itemList = new GameObject[0]);
		}

		SceneKit.Add<ZoomZone>(Area("zoomZone", 12), z => { z.zoomVal = 0.8f; z.time = 1; });
		bossZone = Area("bossZone", 20);
		SceneKit.Add<ZoneMusic>(bossZone, z => z.musicType = ZoneMusic.MusicType.MUSIC_BOSS_1);
		SceneKit.Add<BossMusicManager>(bossZone);
		SceneKit.Add<WhenOutRemover>(bossZone, w => w.maxDistance = 16);
		SceneKit.Add<Zone_enemySkin>(Area("enemySkinZone", 30), z => z.m_enemySkinType = SkinSetter.Type.Knight_Blue);

		var touchGFX = SceneKit.Go("touchGFX", uiRoot);
		var flash = Sprite(SceneKit.Go("flash", touchGFX), "flash", 20, 12).gameObject;
		SceneKit.Add<Readout>(touchGFX, r => r.watched = new[] { flash });
		hero.GetComponent<TouchInput>().touchGFX = SceneKit.Add<TouchGFX>(touchGFX);
	}

	/// <summary>A trigger across the run's height, the hero passing through it; x is along its parent, if any.</summary>
	static GameObject Area(string name, float x, GameObject parent = null)
	{
		var go = SceneKit.Go(name, parent, x, 3);
		SceneKit.Add<BoxCollider2D>(go, c => { c.isTrigger = true; c.size = new Vector2(1, 6); });
		return go;
	}
}
