/*
 * Fades a set of objects together by tweening one alpha percentage and applying it to each
 * object's original alpha. Start wraps each entry of gameObjectList in a FadingItem that records
 * the colour-bearing component it found and its starting alpha. Fade tweens alphaPerc with DOTween
 * and pushes the value to every item on start, on each update and on completion. An item whose
 * object has its own GroupFader passes the percentage down, so groups can nest.
 */
using UnityEngine;
using System;
using DG.Tweening;


public class GroupFader : MonoBehaviour {

	public GameObject[] gameObjectList;

	[SerializeField]
	[EasyEditor.ReadOnly]
	public FadingItem[] fadingItemList;
	
	private tk2dSprite sprite;
	

	[SerializeField]
	[EasyEditor.ReadOnly]
	public float alphaPerc = 1;
	void Start () {
		sprite = GetComponent<tk2dSprite>();

		// Rebuilt in Start from gameObjectList, one item per entry in the same order.
		fadingItemList = new FadingItem[gameObjectList.Length];

		for (int i = 0; i < gameObjectList.Length; i++) {
			fadingItemList[i]  = new FadingItem();
			fadingItemList[i].Init(gameObjectList[i]);
		}
	}

	public void Fade(float to,float duration)
	{
		DOTween.To(()=>alphaPerc, x=> alphaPerc = x, to, duration).OnStart(UpdateFadingItemList).OnUpdate(UpdateFadingItemList).OnComplete(UpdateFadingItemList);
	}

	void UpdateFadingItemList()
	{
		for (int i = 0; i < fadingItemList.Length; i++) {
			fadingItemList[i].UpdateAlpha(alphaPerc);
		}
	}
	public void UpdateFade()
	{
		// Reads the percentage from the tk2dSprite on this object, so one must be present.
		alphaPerc = sprite.color.a;
		UpdateFadingItemList();
	}
	
	public void UpdateFade(float perc)
	{
		alphaPerc = perc;
		UpdateFadingItemList();
	}
	[System.Serializable]
	public class FadingItem
	{
		GameObject go;
		public GroupFader groupFader;
		public SpriteRenderer spriteRenderer;
		public Material material;
		public tk2dBaseSprite sprite2dtk;
		public tk2dTextMesh textMesh2dtk;
		public float initAlpha;
		Color initColor;
		Color currentColor;

		public void Init (GameObject p_go) {
			go = p_go;
			if(go == null)
				return;
			// Found independently of the colour component below, so an item can both recolour
			// itself and drive a nested fader.
			groupFader = go.GetComponent<GroupFader> ();
			
			spriteRenderer = go.GetComponent<SpriteRenderer> ();
			// Only the first match is used, in this order: SpriteRenderer, tk2d sprite, tk2d text
			// mesh, then any Renderer's material.
			if (spriteRenderer != null) {
				InitColor (spriteRenderer.color);
				return;
			}

			sprite2dtk = go.GetComponent<tk2dBaseSprite>();
			if (sprite2dtk != null) {
				InitColor (sprite2dtk.color);
				return;
			}

			textMesh2dtk = go.GetComponent<tk2dTextMesh>();
			if (textMesh2dtk != null) {
				InitColor (textMesh2dtk.color);
				return;
			}

			Renderer r = go.GetComponent<Renderer>();
			if (r != null) {
				// Renderer.material gives this renderer its own material instance, so fading it
				// leaves other objects sharing the material unchanged.
				material = r.material;
	
				InitColor (material.color);
				return;
			}
		}

		void InitColor(Color color)
		{
			initAlpha = color.a;
			initColor = currentColor = color;
		}
		
		public  void UpdateAlpha (float perc) {
			// Alpha stays relative to the starting alpha: with initAlpha 0.8 and perc 0.5 the
			// object gets 0.4, while RGB stays as captured at Init.
			currentColor.a = initAlpha * perc;

			if(groupFader != null)
			{
				groupFader.UpdateFade(perc);
			}
			if(spriteRenderer != null)
			{
				spriteRenderer.color = currentColor;
				return;
			}
			if(material != null)
			{
				material.color = currentColor;
				return;
			}
			if(sprite2dtk != null)
			{
				sprite2dtk.color = currentColor;
				return;
			}
			if(textMesh2dtk != null)
			{
				textMesh2dtk.color = currentColor;
				return;
			}
		}
	}
}
