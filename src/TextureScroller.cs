/*
 * While the object is enabled, a coroutine moves the main texture offset sideways by scrollSpeed
 * every 1/fps seconds, and disabling stops it. At the defaults, that is 30 steps of 0.1 a second,
 * so the offset grows by 3 each second.
 */
using System.Collections;
using UnityEngine;

public class TextureScroller : MonoBehaviour
{
	public void OnEnable()
	{
		this.rend = base.GetComponent<Renderer>();
		base.StartCoroutine("ScrollTexture");
	}

	public void OnDisable()
	{
		base.StopAllCoroutines();
	}

	private IEnumerator ScrollTexture()
	{
		for (;;)
		{
			if (this.isIgnoreTimeScale)
			{
				// Waiting in real time keeps the scrolling going while timeScale is zero.
				yield return base.StartCoroutine(CoroutineUtil.WaitForRealSeconds(1f / this.fps));
			}
			else
			{
				// Scaled-time mode steps at the same rate, but stops while paused.
				yield return new WaitForSeconds(1f / this.fps);
			}
			this.scrollVal += this.scrollSpeed;
			this.rend.material.SetTextureOffset("_MainTex", new Vector2(this.scrollVal, 0f));
		}
	}

	private float scrollVal;

	public float fps = 30f;

	public float scrollSpeed = 0.1f;

	public bool isIgnoreTimeScale = true;

	private Renderer rend;
}
