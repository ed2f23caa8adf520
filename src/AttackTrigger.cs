/*
 * Turns a trigger collider into a melee hit on objects tagged "enemy". Its damage tier is mapped
 * to a value from DamageZone at Start and each time the object is enabled. A hit waits until the
 * end of the frame, then scales that value for air attacks, the weapon group multiplier and
 * blocking, and passes the whole-number result to the target's LivingThing. The blocked flag is
 * cleared whenever the object is disabled.
 */
using UnityEngine;
using System.Collections;
using System;

public class AttackTrigger : MonoBehaviour {


	public enum DamageType{low, medium, high, deadly}
	
    #region Setters and Getters
	[ReadOnlyAttribute]
	[SerializeField]
	private bool _isBlocked;
    public bool isBlocked
	{
		get
		{
			return _isBlocked;
		}
		set
		{
			_isBlocked = value;
		}
	}
	#endregion
    
	public DamageType damageType;

	public GameObject targetTemp;


	public LivingThing targetHealth;
	[Range(0,1.5f)]
	public float pushFactor = 0.8f;
	[ReadOnlyAttribute]
	[SerializeField]
	public int damageVal = 1; 
	
	public bool autoDisableOnAwake = true;
	public float airAttackMultiplicator = 1.5f;
	/// <summary>
	/// By default the attack starts inactive, so it deals no damage until something enables it;
	/// OnEnable then refreshes damageVal.
	/// </summary>
	void Awake()
	{
		if(autoDisableOnAwake)
		{
			this.gameObject.SetActive(false);
		}
	}
    void Start()
    {
        UpdateDamageVal();
    }
	void OnEnable()
	{
		UpdateDamageVal();
	}
	public void OnDisable()
	{
		isBlocked = false;
	}
	private void UpdateDamageVal()
	{
		switch(damageType)
		{
		case DamageType.low:
			damageVal = DamageZone.lowDamageVal;
			break;
		case DamageType.medium:
			damageVal = DamageZone.mediumDamageVal;
			break;
		case DamageType.high:
			damageVal = DamageZone.highDamageVal;
			break;
		case DamageType.deadly:
			damageVal = DamageZone.deadlyDamageVal;
			break;
		}
	}
	void OnTriggerEnter2D (Collider2D other)
	{
		if(other.gameObject.tag == "enemy")
		{
			targetTemp = other.gameObject;
			base.StartCoroutine("DamageEnemy");
			
		}
	}

  	IEnumerator DamageEnemy()
	{
		// The target is copied before yielding because another enemy entering during the same
		// frame would overwrite targetTemp.
		GameObject  target = targetTemp;
		yield return new WaitForEndOfFrame();        
		DamageEnemy2(target);
	}

	void DamageEnemy2(GameObject target)
	{
		targetHealth = target.GetComponent<LivingThing>();

		if(targetHealth !=null)
		{
			float damageVal_temp = damageVal;

			if(HeroController.Animator2.instance.isAirAttack)
			{
				damageVal_temp *= airAttackMultiplicator;
			}

            damageVal_temp *= WeaponGroup.instance.damageMultiplicator;
			// Example: damageVal 4 in an air attack gives 6 with a weapon multiplier of 1, and
			// blocking then leaves floor(0.6) = 0.
			if(isBlocked)
			{
				damageVal_temp = Mathf.Floor(damageVal_temp / 10); 
                DarkTonic.MasterAudio.MasterAudio.PlaySound("machete_loaderKNIFE04");
			}
			// The cast drops any fraction, so 2.7 deals 2.
			targetHealth.DamageTarget((int)damageVal_temp, null, this);
		}
	}
}
