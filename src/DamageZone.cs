/*
 * Damages the player on entering this trigger, with the amount taken from the static table
 * according to damageType on enable. After a hit, canDamage blocks further hits. A non-toggle zone
 * reopens after delayOnDamage and hits again while the player stays inside. A toggle zone reopens
 * only when the player leaves, dies, or the zone is disabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class DamageZone : MonoBehaviour {


	public static int lowDamageVal =10;
	public static int mediumDamageVal =30;
	public static int highDamageVal =60;
	public static int deadlyDamageVal =150;



	public enum DamageType{
		low,
		medium,
		high,
		deadly
	}

	public DamageType damageType;

	public bool isPush;

	[SerializeField, ReadOnlyAttribute]
	bool isInZone;
	

	public bool cannotBlock;
	public bool isToggle;
	public AnalyticsManager.DEATH_TYPE_enum deathType;
	public GameObject bloodFX;
	public float pushVal = 0.5f;

	public UnityEvent OnDamage = new UnityEvent();

	[ReadOnlyAttribute]
	[SerializeField]
	int damageVal = 10;

	public float delayOnDamage =0.33f;
	bool canDamage =true;


	void OnEnable(){
		isInZone = false;

		switch (damageType) {
		case DamageType.low:
			damageVal = lowDamageVal;
			break;
		case DamageType.medium:
			damageVal = mediumDamageVal;
			break;
		case DamageType.high:
			damageVal = highDamageVal;
			break;
		case DamageType.deadly:
			damageVal = deadlyDamageVal;
			break;
		default:
			break;
		}
	}

	public void Start(){
		GlobalEventManager.AddListener("NC_PlayerDie", StopDamagePlayer, this);
	}

	public void OnDestroy() {
		StopDamagePlayer();
		GlobalEventManager.RemoveListenerOnDestroy("NC_PlayerDie", StopDamagePlayer, this);
	}


	void OnTriggerEnter2D(Collider2D other){
		DamagePlayer(other.gameObject);
	}

	public void OnDisable(){
		StopDamagePlayer();
	}

	void StopDamagePlayer(){
		isInZone = false;
		if (bloodFX) {
			bloodFX.SetActive(false);
		}
		if (isToggle) {
			// For toggle zones this is the only reset path. isInZone is already false, so the
			// reset deals no hit.
			ResetCanDamage();
		}
	}

	void OnTriggerExit2D(Collider2D target){
		if(target.gameObject.tag == "Player" ){
			StopDamagePlayer();
		}
	}


	void DamagePlayer(GameObject target){

		if(!canDamage )return;

		

		if(target.gameObject.tag == "Player" ){

			if(AppManager.isDebugMode){
				// In debug mode this needs the zone to have a parent transform.
				AppManager.player.debug_Attacker = gameObject.transform.parent.gameObject;
			}
			
			isInZone = true;

			AppManager.player.DamageTarget(damageVal, this, null);


			// Drops any pending reset so that only one timer runs.
			CancelInvoke();
			canDamage = false;

			if(!isToggle){
				Invoke("ResetCanDamage", delayOnDamage);
			}

			OnDamage.Invoke();
		}
	}


	public void ShowBlood(){
		bloodFX.SetActive(true);
	}

	void ResetCanDamage(){
		canDamage = true;
		CancelInvoke();

		// isInZone stays true until exit or player death. This re-entry repeats the damage, for
		// example every 0.33 s.
		if(isInZone){
			DamagePlayer(AppManager.player.gameObject);
		}
	}

}
