using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puts a scene together the way the engine loads one: every object is made and its fields set while
/// its root is inactive, then the roots wake together, so Awake sees a whole scene.
/// </summary>
public static class SceneKit
{
	static readonly List<GameObject> roots = new List<GameObject>();

	public static GameObject Go(string name, Transform parent = null, float x = 0, float y = 0)
	{
		var go = new GameObject(name);
		if (parent == null)
		{
			go.SetActive(false);
			roots.Add(go);
		}
		else
		{
			go.transform.parent = parent;
		}
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	public static GameObject Go(string name, GameObject parent, float x = 0, float y = 0)
	{
		return Go(name, parent ? parent.transform : null, x, y);
	}

	public static T Add<T>(GameObject go, Action<T> setup = null) where T : Component
	{
		var c = go.AddComponent<T>();
		if (setup != null) setup(c);
		return c;
	}

	/// <summary>A root left out of the wake-up stays inactive, as one saved inactive in the scene.</summary>
	public static void KeepInactive(GameObject root)
	{
		roots.Remove(root);
	}

	/// <summary>
	/// The roots wake under one parent, so every object of the scene is active, and found, before the
	/// first Awake runs; then they stand at the scene's root again.
	/// </summary>
	public static void Wake()
	{
		var list = new List<GameObject>(roots);
		roots.Clear();
		var loading = new GameObject("loading");
		loading.SetActive(false);
		foreach (var go in list)
		{
			go.transform.parent = loading.transform;
			go.SetActive(true);
		}
		loading.SetActive(true);
		foreach (var go in list) go.transform.parent = null;
		UnityEngine.Object.Destroy(loading);
	}
}
