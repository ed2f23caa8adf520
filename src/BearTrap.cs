/*
 * Drives a trap through a repeating cycle on its skeleton animation: it opens, arms two seconds
 * later, and on StartAttack snaps shut while a death-zone object is briefly active, then reopens a
 * second later. OnDamage moves the hero to the trap's x position.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class BearTrap: MonoBehaviour {
	public GameObject deathZone;
	[SerializeField,ReadOnly]
	public SkeletonAnimation anim;

	public static string OPEN="Open";
	public static string CLOSE="Close";


	public GameObject animEndFX;
	public bool isReady=false;

	public float animTimeScale=1f;


	void OnSpawned() {
		Start ();
	}



	void Start () {
		GetReady ();
	}

	void GetReady () {
		anim= GetComponent<SkeletonAnimation> ();
		deathZone.SetActive (false);

		// Open plays at half the configured speed, and IsReady arms the trap two seconds later.
		anim.state.SetAnimation (0, OPEN, false).timeScale=animTimeScale/2;
		HeroController.PlatformerCharacter2D.instance.freeze=1;
		Invoke("IsReady",2f);
	}

	void Hide_deathZone() {
		deathZone.SetActive(false);
		
	}
	
	void IsReady() {
		isReady=true;

	}

	public void StartAttack () {
		if(!isReady) {
			return;
		}
		// The zone is active only from 0.2 to 0.3 seconds after the call, a 0.1-second hit window.
		Invoke("ShowDeathZone",0.2f);
		Invoke("Hide_deathZone",0.3f);
		StartCloseAnim() ;
		
	}
	
	void ShowDeathZone(){
		deathZone.SetActive(true);	
		
		if (animEndFX) {
			animEndFX.SetActive(false);
			animEndFX.SetActive(true);
		}
	}

	public void StartCloseAnim () {
		if(!isReady) {
			return;
		}
		AudioList.PlaySound("machete_loaderKNIFE03",0 );
		AudioList.PlaySound("machete_loaderKNIFE04",0.2f );
		// Clearing isReady blocks repeat attacks: GetReady runs one second later and rearms after
		// two more, so three seconds in all.
		isReady=false;
		anim.state.SetAnimation (0, CLOSE, false).timeScale=animTimeScale;
		Invoke("GetReady",1f);
	}

	public void OnDamage(){
		Vector3 heroPosition=HeroController.PlatformerCharacter2D.instance.transform.position;
		heroPosition.x=this.transform.position.x;
		HeroController.PlatformerCharacter2D.instance.transform.position=heroPosition;
		HeroController.PlatformerCharacter2D.instance.freeze=30;
	}
}
