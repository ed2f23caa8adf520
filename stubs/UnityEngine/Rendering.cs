// Stand-in for the engine's rendering types: they keep what they are told and draw nothing.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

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

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture2D : Texture
	{
		readonly TextureFormat format;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			this.format = format;
		}

		// Takes the size from the PNG header (IHDR's width and height, big-endian, at bytes 16 and 20).
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}

		// Nothing is drawn, so what is read is blank.
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		// A blank image of the texture's size.
		public byte[] EncodeToPNG()
		{
			int channels = format == TextureFormat.RGB24 ? 3 : 4;
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				var row = new byte[1 + width * channels];
				for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
			}
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var ihdr = new byte[13];
			Put(ihdr, 0, width);
			Put(ihdr, 4, height);
			ihdr[8] = 8;
			ihdr[9] = (byte)(channels == 3 ? 2 : 6);
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Put(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			var body = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
			data.CopyTo(body, 4);
			var n = new byte[4];
			Put(n, 0, data.Length);
			s.Write(n, 0, 4);
			s.Write(body, 0, body.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			Put(n, 0, (int)~crc);
			s.Write(n, 0, 4);
		}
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

		public bool IsAlive(bool withChildren = true)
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
