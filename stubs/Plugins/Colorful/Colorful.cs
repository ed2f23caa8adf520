// Stand-in for the Colorful image effects: components holding the settings the game sets; no rendering.
using UnityEngine;

namespace Colorful
{
	public class ContrastVignette : MonoBehaviour
	{
		public float Darkness = 1f;
	}

	public class Technicolor : MonoBehaviour
	{
		public Vector3 Balance;
		public float Amount;
	}

	public class WhiteBalance : MonoBehaviour
	{
		public Color White = Color.white;
	}
}
