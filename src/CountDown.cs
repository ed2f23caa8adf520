/*
 * Shows a tally that grows by one "I" per tick with a sound, then deactivates itself after
 * maxIndex ticks. Each interval is the previous one times countSecMultiSpeed.
 */
using UnityEngine;
using DarkTonic.MasterAudio;


public class CountDown : MonoBehaviour {

	public tk2dTextMesh text;

	[SoundGroup]
	public string countAudio;

	public int index =1;
	public int maxIndex =3;
	public float countSecMultiSpeed =0.8f;

	[SerializeField, ReadOnlyAttribute]
	float countSecModif  =1;

	void Awake(){
		text = GetComponent<tk2dTextMesh>();
	}
		
	void PlayIntroMusic(){
		AudioList.playListMusic.TriggerPlaylistClip("Souls_music_Intro-Hit-01");

		AudioList.PlayMusicGamePlay();
	}

	void OnEnable(){
		if(text != null){
			index = 1;
			text.text = "I";

			MasterAudio.PlaySound(countAudio);

			PlayIntroMusic();

			Invoke("Next", countSecModif);
		}
	}

	public void OnDisable(){
		CancelInvoke();
	}

	void Next(){
		if(index >= maxIndex){
			gameObject.SetActive(false);
		}else{
			// With the defaults, ticks come at 1 s, 0.8 s and 0.64 s, and the third hides the
			// object. countSecModif is never reset, so later runs are faster.
			countSecModif *= countSecMultiSpeed;

			index++;
			text.text+= "I";

			MasterAudio.PlaySound(countAudio);
			Invoke("Next", countSecModif);
		}


	}

	void AddOne(){
		
	}
}
