using UnityEngine;

/// <summary>The build list: 1 is the game, 2 the test and debug tools.</summary>
public static class Scenes
{
	public static void Register()
	{
		Host.RegisterScene(1, Scene1.Build);
	}
}
