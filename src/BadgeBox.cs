/*
 * Displays one badge: Init2 fills its title and description texts and picks its sprite, and Hide
 * deactivates it.
 */
using UnityEngine;

public class BadgeBox : MonoBehaviour {
	public tk2dTextMesh title;
	public tk2dTextMesh description;
	public tk2dSprite gfx;
	public string badgeNameID;
	
	private void Awake(){
	
	}	
	
	private void Start(){
	
	}	

	public void Init2(string p_nameID, string p_title, string p_description){
		badgeNameID = p_nameID;
		title.text = p_title;
		description.text = p_description;
		// The sprite is chosen by the badge ID string itself, not by the title.
		gfx.SetSprite(p_nameID);
	}
	
	public void Hide(){
		this.gameObject.SetActive(false);
	}
}
