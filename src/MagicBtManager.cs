/*
 * Starts one of three spell effects chosen by a SimplePickup magic type; each effect is shown by
 * activating its object, and Awake hides all three. A spell whose effect is already active is
 * refused with false. The blue spell sets the player's magic-blocking flag, and
 * OnMagicBlueComplete clears it together with the effect six seconds later. The yellow spell calls
 * the player's stats Resetore.
 */
using UnityEngine;

public class MagicBtManager : MonoBehaviour {
	public static MagicBtManager instance;

	public GameObject magicFX_Fire;
	public GameObject magicFX_blue;
	public GameObject magicFX_yellow;

	private void Awake ()
	{
		instance = this;

		magicFX_blue.SetActive(false);
		magicFX_Fire.SetActive(false);
		magicFX_yellow.SetActive(false);
	}
	public bool StartMagic(SimplePickup.MagicType magicType)
	{
		Debug.Log("MagicBtManager=============== StartMagic : " + magicFX_Fire);
		switch(magicType)
		{
		case(SimplePickup.MagicType.NA):
			break;
		case(SimplePickup.MagicType.magicFire):
			if(magicFX_Fire.activeInHierarchy)
			{
				return false;
			}

			magicFX_Fire.SetActive(false);
			magicFX_Fire.SetActive(true);
			AudioList.PlaySound("Souls_sfx_fireball-shot-01");
			Debug.Log("MagicBtManager=============== StartMagic 222222222222222: " + magicFX_Fire);
			break;
		case(SimplePickup.MagicType.magicBlue):
			if(magicFX_blue.activeInHierarchy)
			{
				return false;
			}
			magicFX_blue.SetActive(false);
			magicFX_blue.SetActive(true);
			AppManager.player.isBlockingMagic = true;
			AudioList.PlaySound("Souls_sfx_magic-shield-loop-01");
			// Cancelling first leaves at most one pending OnMagicBlueComplete, so the six-second
			// timer restarts rather than stacking.
			CancelInvoke("OnMagicBlueComplete");
			Invoke("OnMagicBlueComplete", 6);
			TechnicolorManager.instance.ShowBlue();
			break;
		case(SimplePickup.MagicType.magicYellow):
			if(magicFX_yellow.activeInHierarchy)
			{
				return false;
			}
			magicFX_yellow.SetActive(false);
			magicFX_yellow.SetActive(true);

			AppManager.player.stats.Resetore();
			AudioList.PlaySound("MAGIC_SPELL_Distinct_Thrust_Bright_Pad_stereo");
			TechnicolorManager.instance.ShowBYellow();
			break;
		}
		// NA also returns true even though nothing starts.
		return true;
	}
	public void OnMagicFireComplete()
	{
	}

	/// <summary>
	/// Clears both blocking flags, not only the magic one, and hides the blue effect.
	/// </summary>
	public void OnMagicBlueComplete()
	{
		AppManager.player.isBlockingMagic = false;
		AppManager.player.isBlocking = false;
		magicFX_blue.SetActive(false);
	}

	public void OnMagicGreenComplete()
	{
	}
}
