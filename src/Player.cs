/*
 * Handles the hero's health and death on top of LivingThing. DamageTarget ignores a hit under a
 * magic block, reduces it by heroBlockDamageMultiplicator under a normal block, and otherwise
 * raises it with the distance travelled. It then applies the damage through the base class and
 * dispatches "NC_PlayerDie" on the first fatal hit. The global "NC_AfterDeath" event calls
 * OnDeathComplete, which revives the hero at the start position while lifeNumber is positive, or
 * else dispatches "NC_GameEnd" after a configured delay.
 */
using UnityEngine;

public class Player : LivingThing
{
	public float heroBlockDamageMultiplicator;
	public int lifeNumber;
	public bool debug_isCannotDieLocal;

	/// <summary>
	/// Outside debug mode this reads false whatever debug_isCannotDieLocal holds. The serialized
	/// backing field is refreshed on each read.
	/// </summary>
	public  bool debug_isCannotDie
	{
		get {
			if(!AppManager.isDebugMode)
			{
				_debug_isCannotDieFinal = false;
			}
			else
			{
				_debug_isCannotDieFinal = debug_isCannotDieLocal;
			}
			return _debug_isCannotDieFinal;
		}
	}
	[SerializeField]
	[EasyEditor.ReadOnly]
	private bool _debug_isCannotDieFinal;

	public bool wasDead;
	public bool isBlocking;
	public bool isBlockingMagic;

	/////////////////////////////////////////
	public Vector3 initScale;
	protected override void Awake()
	{
		base.Awake();
		initScale = transform.localScale;
		// Registers itself as the player other scripts reach through AppManager.
		AppManager.player = this;

		GlobalEventManager.AddListener("NC_AfterDeath", OnDeathComplete, this);
	}
	public void OnDestroy()
	{
		GlobalEventManager.RemoveListenerOnDestroy("NC_AfterDeath",OnDeathComplete, this);
	}

	public void Update () {
		// The kill key is a debug tool, as debug_isCannotDie is.
		if (AppManager.isDebugMode && Input.GetKeyDown (KeyCode.A)) {
			DamageTarget(999999,null);
		}
	}

	public GameObject debug_Attacker;
	public override void DamageTarget (int damage, DamageZone damageZone = null,AttackTrigger attackTrigger=null)
	{

		bool cannotBlock = false;
		//////////////////////////////////////////////////////////
		if(damageZone != null)
		{
			if(damageZone.cannotBlock)
			{
				cannotBlock = true;
			}
		}

		// A zone with cannotBlock skips this branch even while the hero is blocking.
		if((isBlockingMagic || isBlocking) && !cannotBlock)//the hero is blocking and the attack can be blocked
		{
			AudioList.PlaySound("machete_loaderKNIFE04");

			if(isBlockingMagic)
			{
				return;
			}
			else
			{//standard block
				// With a multiplicator of 0.5, a 25-damage hit becomes 12 after flooring.
				damage = (int) Mathf.Floor(damage * heroBlockDamageMultiplicator);
			}
		}
		else
		{//unblocked hit, scaled by the distance covered
			// With maxDistance 100 and multiplIncreaseDamage 0.01, a 10-damage hit becomes 20.
			damage = Mathf.RoundToInt(damage * (1 + DistanceCounter.instance.maxDistance * GamePlayTuner.instance._enemy.multiplIncreaseDamage));
			CameraShaker.Shake1a();
		}
		///////////////// THEORYCAL DAMAGE //////////////////
		base.DamageTarget(damage,damageZone);

		///////////////////// DEBUG ///////////////////////
		if(debug_isCannotDie)
		{
			// Runs after the base class has applied the hit, so the death branch below never sees
			// zero health.
			if(stats.Health <= 0 )
			{
				stats.Health = stats.healthMax;
				isDead = false;
			}
		}
		///////////////////// DEATH END ///////////////////////


		if (stats.Health <= 0 )
		{
			// The event and sound fire only when isDead differs from wasDead. wasDead then catches
			// up, so further fatal hits don't repeat them.
			if(wasDead != isDead)
			{
				wasDead = isDead;
				Debug.Log ("*************** HERO DEATH");

				if(damageZone)
				{
					AnalyticsManager.DeathType(damageZone.deathType);
				}
				GlobalEventManager.DispatchGlobalEvent("NC_PlayerDie");

				AudioList.PlaySound("MONSTER_Hurt_mono");
			}
		}

		if(stats.Health > 0 )
		{

			// A mushroom zone hit plays three delayed coughs instead of the grunt.
			if(damageZone != null)
				if(damageZone.gameObject.name == "MushroomAttackZone")
				{
					AudioList.PlaySound("BODY_Cough_Short_mono",0.2f);
					AudioList.PlaySound("BODY_Cough_Short_mono",1f);
					AudioList.PlaySound("BODY_Cough_Short_mono",1.5f);
					return;
				}
			AudioList.PlaySound("GRUNT_Male_Hurt_03_mono");
		}
	}

	public void RestoreTarget (int life)
	{
		stats.Health += life;
		// Clamped so healing never exceeds healthMax.
		if(stats.Health > stats.healthMax )
		{
			stats.Health = stats.healthMax;
		}
	}

	protected void OnDeathComplete()
	{
		Debug.Log ("AfterDeath Player");

		if(lifeNumber > 0)
		{
			Revive();
		}
		else
		{
			Invoke("OnGameEnd",GamePlayTuner.general.ui_delayOnGameEnd);
		}
	}

	void OnGameEnd()
	{
		GlobalEventManager.DispatchGlobalEvent("NC_GameEnd");
	}
	/////////////////////////////////////

	/////////////////////////////////////////
	public void Revive()
	{
		// The hero comes back with healthMax, whatever health it had before.
		int lifeAtLvlStart = stats.healthMax;

		transform.localScale = initScale;
		transform.position = initPos;
		rigidbody.velocity = Vector3.zero;

		stats.Health = lifeAtLvlStart;
		wasDead = isDead = false;
		BlackFader.FadeTo(0,0.2f);
	}
}
