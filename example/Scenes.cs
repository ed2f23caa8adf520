using UnityEngine;

/// <summary>The build list: 1 is the game, 2 the test and debug tools, 3 those tools with time stopped and debug mode off.</summary>
public static class Scenes
{
	public static void Register()
	{
		Host.RegisterScene(1, Scene1.Build);
		Host.RegisterScene(2, Scene2.Build);
		Host.RegisterScene(3, Scene2.BuildTimeStopped);
	}
}
