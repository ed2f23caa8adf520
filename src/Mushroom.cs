/*
 * Spawning shows the OFF group and hides the ON group; damage hides the OFF group, restarts the ON
 * group and plays a splash sound.
 */
using UnityEngine;
public class Mushroom: MonoBehaviour {




	public GameObject [] OnDamage_ON_list;
	public GameObject [] OnDamage_OFF_list;

	void OnSpawned() {
		for(int i=0;i<OnDamage_ON_list.Length;i++){
			OnDamage_ON_list[i].SetActive(false);
		}
		for(int i=0;i<OnDamage_OFF_list.Length;i++){
			OnDamage_OFF_list[i].SetActive(true);
		}
	}

	void Start () {
		OnSpawned();
	}

	public void OnDamage(){

		for(int i=0;i<OnDamage_ON_list.Length;i++){
			// Deactivating first lets an already active object be enabled again.
			OnDamage_ON_list[i].SetActive(false);
			OnDamage_ON_list[i].SetActive(true);
		}
		for(int i=0;i<OnDamage_OFF_list.Length;i++){
			OnDamage_OFF_list[i].SetActive(false);
		}

		AudioList.PlaySound("SPLASH_Big_Noise_mono",0f);
	}
}
