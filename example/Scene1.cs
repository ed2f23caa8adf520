using UnityEngine;

/// <summary>The game scene, with placeholder art: objects, components, sizes and the references the scripts read.</summary>
public static class Scene1
{
	public static void Build()
	{
		SceneKit.Wake();
	}
}
