/*
 * Marks the player's attack trigger as blocked while it overlaps this zone, and clears the flag
 * when it leaves or the zone is disabled.
 */
using UnityEngine;

public class BlockZone : MonoBehaviour {
	/// <summary>
	/// Static, so all BlockZones share the first "playerAttack" AttackTrigger that entered any of
	/// them. attackTrigger2 only mirrors it in an instance field.
	/// </summary>
	public static AttackTrigger attackTrigger;
	public AttackTrigger attackTrigger2;
	// Use this for initialization
	void Start () {
	
	}

	public void OnDisable () {
		
		if(attackTrigger != null)
		{
			attackTrigger.isBlocked = false;
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		if(AppManager.player.isDead)
		{
			return;
		}
		if(other.gameObject.tag == "playerAttack")
		{
			if(attackTrigger == null)
			{
				attackTrigger = other.gameObject.GetComponent<AttackTrigger>();
				attackTrigger2 = attackTrigger;
			}

			// Only that first trigger's object is flagged; other playerAttack colliders are
			// ignored here and in the exit and stay handlers.
			if(other.gameObject == attackTrigger.gameObject)
			{
				attackTrigger.isBlocked = true;
			}
		}
	}
	void OnTriggerExit2D(Collider2D other) {
		if(AppManager.player.isDead)
		{
			return;
		}
		if(other.gameObject.tag == "playerAttack")
		if(other.gameObject == attackTrigger.gameObject)
		{
			attackTrigger.isBlocked = false;
		}
	}
	void OnTriggerStay2D(Collider2D other) {
		if(AppManager.player.isDead)
		{
			return;
		}
		if(other.gameObject.tag == "playerAttack")
		if(other.gameObject == attackTrigger.gameObject)
		{
			attackTrigger.isBlocked = true;
		}
	}
}
