/*
 * On player entry, writes this zone's skin into a static shared by all zones, so the last zone
 * entered wins.
 */
using UnityEngine;

public class Zone_enemySkin : MonoBehaviour {


	public static SkinSetter.Type enemySkinType;
	public SkinSetter.Type m_enemySkinType;


	public bool isActive_debug;


	void Start () {
		
	}

	void OnTriggerEnter2D (Collider2D target){
		if(target.CompareTag("Player")){
			
			enemySkinType = m_enemySkinType;
			isActive_debug = true;
		}
	}
}
