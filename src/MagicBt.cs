/*
 * Registers itself in one of three static slots according to magicType, and hides itself outside
 * debug mode. A touch asks MagicBtManager to start that magic. On success it increments
 * GlobalData.magicVal and hides the button half a second later.
 */
using UnityEngine;

public class MagicBt : MonoBehaviour {


	public static MagicBt fireBt;
	public static MagicBt blueBt;
	public static MagicBt yellowBt;

	[SerializeField, ReadOnlyAttribute]
	public bool isInit;

	public SimplePickup.MagicType magicType = SimplePickup.MagicType.magicBlue;

	void Awake(){
		switch (magicType) {
		case SimplePickup.MagicType.NA:
			break;
		case SimplePickup.MagicType.magicFire:
			fireBt = this;
			break;
		case SimplePickup.MagicType.magicBlue:
			blueBt = this;
			break;
		case SimplePickup.MagicType.magicYellow:
			yellowBt = this;
			break;
		default:
			break;
		}

		isInit = true;


		// hide if not in debug mode
		if(! AppManager.isDebugMode){
			gameObject.SetActive(false);
		}

	}

	void Start () {
	
	}


	void OnMouseUp(){
		Debug.Log("XXXXXXXXXXXXXXXXXX OnMouseUp : " );
	}


	public void OnTouchUp(){
		// Touches do nothing while the player is dead.
		if(AppManager.player.isDead)return;

		Debug.Log("XXXXXXXXXXXXXXXXXX OnTouchUp : " );
		bool success = MagicBtManager.instance.StartMagic(magicType);

		if(success){
			GlobalData.magicVal++;

			Invoke("Hide", 0.5f);

		}
	}

	void Hide(){
		gameObject.SetActive(false);
	}
	
}
