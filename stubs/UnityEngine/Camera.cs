// Stand-in for the engine's Camera (orthographic), Screen and QualitySettings.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		// The viewport, normalised to the screen.
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled && c.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
		}

		public float aspect { get { Rect p = pixelRect; return p.width / p.height; } }

		// World units across the view.
		Vector2 View() { return new Vector2(2 * orthographicSize * aspect, 2 * orthographicSize); }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Rect r = pixelRect;
			Vector2 v = View();
			Vector3 c = transform.position;
			return new Vector3(r.x + ((p.x - c.x) / v.x + 0.5f) * r.width, r.y + ((p.y - c.y) / v.y + 0.5f) * r.height, p.z - c.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Rect r = pixelRect;
			Vector2 v = View();
			Vector3 c = transform.position;
			return new Vector3(c.x + ((p.x - r.x) / r.width - 0.5f) * v.x, c.y + ((p.y - r.y) / r.height - 0.5f) * v.y, c.z + p.z);
		}
	}

	public static class Screen
	{
		public static int width { get; private set; }
		public static int height { get; private set; }

		static Screen()
		{
			// Fixed at 1280 by 720 in this stub, unlike Unity, which reports the real window size.
			SetSize(1280, 720);
			Host.onReset += () => SetSize(1280, 720);
		}

		internal static void SetSize(int w, int h) { width = w; height = h; }
	}

	public static class QualitySettings
	{
		public static readonly string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		static int level = names.Length - 1;

		static QualitySettings() { Host.onReset += () => level = names.Length - 1; }

		public static int GetQualityLevel() { return level; }

		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) { level = Mathf.Clamp(index, 0, names.Length - 1); }
	}
}
