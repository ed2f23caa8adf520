/*
 * Plays the level intro each time the global "RESTART" event fires. Awake first sets the scene to
 * a pre-intro state: the black overlay and vignette are on, fog, light and countdown are off, and
 * the HUD objects are hidden. OnStartIntro then freezes the hero and eases the camera zoom. It
 * also starts the countdown, fades the overlay and vignette, and schedules fog, light and hero
 * control by method name with Invoke. Giving control back to the hero schedules the HUD to
 * reappear after delayShowHUD.
 */
using UnityEngine;
using DG.Tweening;
using Colorful;
using HeroController;

public class Cinematic : MonoBehaviour {


	public static Cinematic instance;

	public ContrastVignette fxVignette;

	public GameObject fog;
	public float showFog_delay =0.8f;

	public GameObject lightFX;
	public float showLight_delay =0.8f;

	public GameObject maskAnimatedFX;
	public Vector3 maskAnimatedFX_start;
	public Vector3 maskAnimatedFX_end;
	public float maskAnimatedFX_time =4;

	public Platformer2DUserControlSwipe userControl;

	public float userControlEnable_delay = 0.5f;

	public CountDown countDown;

	public tk2dSprite black;

	public bool isIntroRunning = true;

	public GameObject[] goListToEnable;
	public float delayShowHUD =1;

	void Awake(){
		instance = this;

		black.gameObject.SetActive(true);

		fxVignette.enabled= true;
		fog.SetActive(false);

		lightFX.SetActive(false);


		countDown.gameObject.SetActive(false);

		HideHUD();
	}


	void Start() {
		GlobalEventManager.AddListener("RESTART", OnStartIntro, this);
	}

	public void OnDestroy() {
		GlobalEventManager.RemoveListenerOnDestroy("RESTART", OnStartIntro,  this);
	}


	void OnStartIntro(){
		EnableHeroMotion(false);

		// A zero-duration fade snaps the zoom to 4, then the second call eases it back to 1 over 5
		// seconds.
		ZoomFactorManager.instance.Fade(4, 0, Ease.Linear);
		ZoomFactorManager.instance.Fade(1, 5, Ease.OutQuad);

		countDown.gameObject.SetActive(true);
		Invoke("ShowFog", showFog_delay);
		Invoke("ShowLightFX", showLight_delay);

		// Invoke only calls by name and cannot pass an argument, so this wrapper supplies true.
		Invoke("EnableHeroMotion_True", userControlEnable_delay);


		black.gameObject.SetActive(true);
		// The zero-duration fade sets alpha to 0.3 at once, so the next fade always starts there.
		// With maskAnimatedFX_time 4, it runs for 2 seconds.
		black.DOFade(0.3f,0);
		black.DOFade(0, maskAnimatedFX_time-2).SetEase(Ease.InQuint);

		// Tweens the vignette darkness to 0 over 9 seconds, then disables the component.
		DOTween.To(()=> fxVignette.Darkness, x=> fxVignette.Darkness = x, 0, 9)
			.OnComplete(StopVignette);

		AudioList.PlaySound("MAGIC_SPELL_Distinct_Thrust_Bright_Pad_stereo", 0.1f);
	}

	void StopVignette(){
		fxVignette.enabled = false;
	}


	void ShowLightFX(){
		// Switching it off first makes the object go through disable and enable again, so its
		// effects replay on every restart.
		lightFX.SetActive(false);
		lightFX.SetActive(true);
	}
	void ShowFog(){
		fog.SetActive(false);
		fog.SetActive(true);
	}



	void ShowMask(){
		maskAnimatedFX.SetActive(true);
		maskAnimatedFX.transform.DOLocalMove(maskAnimatedFX_start, 0, false);
		maskAnimatedFX.transform.DOLocalMove(maskAnimatedFX_end, maskAnimatedFX_time, false).SetEase(Ease.InQuint);
	}

	public void HideHUD(){
		for (int i = 0; i < goListToEnable.Length; i++) {
			goListToEnable[i].SetActive(false);	
		}
	}

	void EnableHeroMotion_True(){
		EnableHeroMotion(true);
	}
	void EnableHeroMotion(bool val =true){
		userControl.enabled = val;
		// The body is kinematic while control is off, so physics does not move the hero.
		userControl.gameObject.GetComponent<Rigidbody2D>().isKinematic = !val;

		if(val){
			Invoke("ShowHUD", delayShowHUD);
		}
	}

	void ShowHUD(){
		for (int i = 0; i < goListToEnable.Length; i++) {
			goListToEnable[i].SetActive(true);	
		}
	}

}
