/*
 * Publishes itself as the static instance and, each time it is enabled, clears the zoom manager's
 * tween.
 */
using UnityEngine;

public class SkipOrEnter : MonoBehaviour
{
	public void Awake()
	{
		SkipOrEnter.instance = this;
	}

	private void OnEnable()
	{
		if (ZoomFactorManager.instance)
		{
			ZoomFactorManager.instance.ClearTween();
		}
	}

	public static SkipOrEnter instance;

	public string skip = "SKIP";

	public string enter = "ENTER";
}
