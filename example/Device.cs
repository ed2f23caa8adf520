using UnityEngine;

/// <summary>The player's and the device's acts that go past the keyboard: touch, buttons, text and the options panel.</summary>
public static class Device
{
	public static bool Run(string[] w, string line)
	{
		switch (w[0])
		{
		default:
			return false;
		}
	}
}
