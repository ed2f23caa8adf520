/*
 * Moves a fog object right at accelerationMin times the hero's top speed, snapping it forward
 * whenever it falls more than maxDiff behind the player on x. A RESTART event puts it back at its
 * stored start position and hides it. While it is shown, it plays a whoosh sound every 0.2 to 0.8
 * seconds until the player dies.
 */
using UnityEngine;
using System.Collections;
using HeroController;

public class DarkFog : MonoBehaviour {

	public static DarkFog instance;
	
	float maxSpeed;
	public float maxDiff = 5f;
	public float accelerationMin = 0.1f;
	
	
	[SerializeField][ReadOnly]float diff;
	
	Vector3 originalPosition;
	void Start()
	{
		maxSpeed = AppManager.player.gameObject.GetComponent<PlatformerCharacter2D>().m_MaxSpeed;
		// The start position is stored 999 units to the left, so after the fog is shown again it
		// is far behind and the next FixedUpdate snaps it to maxDiff behind the player.
		originalPosition = transform.position + new Vector3(-999,0,0);
		
		GlobalEventManager.AddListener("RESTART",OnRestart , this);
	}
	public void OnDestroy()
	{
		StopAllCoroutines();
		GlobalEventManager.RemoveListenerOnDestroy("RESTART",OnRestart , this);
	}

	void OnRestart()
	{
		Debug.Log("////////////////////// FOG OnRestart_");
		transform.position = originalPosition;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// The sound loop starts each time the fog is shown again, since OnRestart hides it.
	/// </summary>
	public void OnEnable()
	{
		StartCoroutine(RandomSound());
	}
	IEnumerator RandomSound()
	{
		yield return new	WaitForSeconds(Random.Range(0.2f,0.8f));
		if(!AppManager.player.isDead)
		{
			AudioList.PlaySound("MAGIC_SPELL_Ghost_Metallic_Whoosh_stereo", transform);
			StartCoroutine(RandomSound());
		}
	}
	public void FixedUpdate()
	{
		diff = AppManager.player.transform.position.x - transform.position.x;
		if(diff > maxDiff)
		{
			transform.position = new Vector3(AppManager.player.transform.position.x - maxDiff, transform.position.y, transform.position.z);
		}
		
		transform.Translate(new Vector3(1,0,0) *accelerationMin * maxSpeed*  Time.deltaTime);
	}

	/// <summary>
	/// Disabling stops the sound loop, which OnEnable starts again.
	/// </summary>
	public void OnDisable()
	{
		StopAllCoroutines();
	}
	
}
