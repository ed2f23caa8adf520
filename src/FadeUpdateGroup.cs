/*
 * Copies the alpha of this object's tk2dSprite onto each fadeGroup object's text mesh or sprite
 * when UpdateFade is called, keeping their RGB; the sprite is cached in Awake, so UpdateFade
 * relies on Awake having run.
 */
using UnityEngine;

public class FadeUpdateGroup : MonoBehaviour
{

    public GameObject[] fadeGroup;
    private tk2dSprite sprite;

	// Use this for initialization
	void Awake ()
    {
        sprite = GetComponent<tk2dSprite>();
	}

    public void UpdateFade()
    {
        for (int i = 0; i < fadeGroup.Length; i++)
        {
            GameObject Curr = fadeGroup[i];
            tk2dTextMesh textMesh = Curr.GetComponent<tk2dTextMesh>();
            tk2dBaseSprite baseSprite = Curr.GetComponent<tk2dBaseSprite>();

            // A text mesh is used over a sprite; objects with neither are skipped.
            if(textMesh != null)
            {
                Color col = textMesh.color;
                col.a = sprite.color.a;
                textMesh.color = col;
            }
            else if (baseSprite != null)
            {
                Color col = baseSprite.color;
                col.a = sprite.color.a;
                baseSprite.color = col;
            }
        }
    }
}
