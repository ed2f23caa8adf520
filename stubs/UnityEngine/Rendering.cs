// Stand-in for the engine's rendering types: they keep what they are told and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		Material shared;

		// As the engine does: the first use gives this renderer its own copy, so copies made by
		// Instantiate that still share one material each get theirs.
		public Material material
		{
			get
			{
				if (shared == null || shared.owner != this) shared = new Material(shared) { owner = this };
				return shared;
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class Material : Object
	{
		public Color color = Color.white;
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		internal Renderer owner;

		internal Material(Material source)
		{
			if (source == null) return;
			color = source.color;
			foreach (var e in source.offsets) offsets[e.Key] = e.Value;
		}

		public Vector2 mainTextureOffset
		{
			get { Vector2 v; return offsets.TryGetValue("_MainTex", out v) ? v : Vector2.zero; }
		}

		public void SetTextureOffset(string name, Vector2 offset) { offsets[name] = offset; }
	}

	public enum TextureFormat { RGB24 = 3 }

	public class Texture2D : Object
	{
		public int width { get; private set; }
		public int height { get; private set; }

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		// Takes the size from the PNG header (IHDR's width and height, big-endian, at bytes 16 and 20).
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}

		// Nothing is drawn, so what is read is blank; as on a device, the screen is there to read only at the frame's end.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			if (!Engine.inEndOfFrame) Debug.LogError("ReadPixels called outside the frame's end");
		}
		public void Apply() { }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	// Plays from the moment its GameObject is enabled (the engine's play on awake) for duration
	// seconds of scaled time, or forever when it loops. A MonoBehaviour here only to hear OnEnable.
	public class ParticleSystem : MonoBehaviour
	{
		public float duration = 5;
		public bool loop = true;
		public bool enableEmission = true;
		float started;

		void OnEnable() { started = Time.time; }

		public bool IsAlive(bool withChildren)
		{
			if (withChildren)
			{
				foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
					if (p.IsAlive(false)) return true;
				return false;
			}
			return gameObject.activeInHierarchy && (loop || Time.time - started < duration);
		}
	}
}
