/*
 * Inspector button that calls SocNetShareManager.instance.ShareImg2 with a 100 by 100 rect at the
 * origin.
 */
using UnityEngine;

public class tk2dSpriteToTextureConvertor  : MonoBehaviour
{
	public tk2dSprite sourceSprite;
	public Texture2D tex;
	
	void Start()
	{
		
	}
	
	[EasyEditor.Inspector]
	public void SpriteToTexture()
	{
		SocNetShareManager.instance.ShareImg2 (new Rect(0, 0, 100, 100));
	}
	
}
