// Stand-in for UnityEngine.Input and KeyCode: keys the host presses are down for one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		Menu = 319,
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> queued = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		/// <summary>
		/// Same as GetKeyDown in this stub, so a key reads as held for one frame only; in Unity
		/// GetKey stays true for as long as the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyDown(string name) { return down.Contains(Parse(name)); }

		// The engine's key names: "a", "1", "[+]", "up", "space"...
		static string Name(KeyCode k)
		{
			if (k >= KeyCode.A && k <= KeyCode.Z || k >= KeyCode.Alpha0 && k <= KeyCode.Alpha9) return ((char)k).ToString();
			if (k >= KeyCode.Keypad0 && k <= KeyCode.Keypad9) return "[" + (k - KeyCode.Keypad0) + "]";
			switch (k)
			{
			case KeyCode.KeypadPlus: return "[+]";
			case KeyCode.KeypadMinus: return "[-]";
			case KeyCode.KeypadMultiply: return "[*]";
			case KeyCode.KeypadDivide: return "[/]";
			case KeyCode.KeypadPeriod: return "[.]";
			case KeyCode.KeypadEquals: return "equals";
			case KeyCode.KeypadEnter: return "enter";
			case KeyCode.UpArrow: return "up";
			case KeyCode.DownArrow: return "down";
			case KeyCode.LeftArrow: return "left";
			case KeyCode.RightArrow: return "right";
			}
			return k.ToString().ToLowerInvariant();
		}

		static KeyCode Parse(string name)
		{
			foreach (KeyCode k in Enum.GetValues(typeof(KeyCode)))
				if (Name(k) == name) return k;
			throw new ArgumentException("Input Key named: " + name + " is unknown");
		}

		internal static void Press(KeyCode key) { queued.Add(key); }

		internal static void BeginFrame()
		{
			down.UnionWith(queued);
			queued.Clear();
		}

		internal static void EndFrame() { down.Clear(); }
		internal static void Clear() { queued.Clear(); down.Clear(); }
	}
}
