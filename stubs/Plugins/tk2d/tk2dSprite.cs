// Stand-in for tk2d's sprites: a sprite shows one named definition of a collection the scene gives.
using UnityEngine;

public class tk2dSpriteDefinition {
	public string name;
	// World units at scale 1.
	public Vector2 size;
}

public class tk2dSpriteCollectionData {
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
}

public class tk2dSpriteCollectionSize {
	public float pixelsPerMeter;

	// One world unit a pixel, as the tk2d camera shows it.
	public static tk2dSpriteCollectionSize ForTk2dCamera() {
		return new tk2dSpriteCollectionSize { pixelsPerMeter = 1 };
	}
}

public abstract class tk2dBaseSprite : MonoBehaviour {
	public enum Anchor { LowerLeft, LowerCenter, LowerRight, MiddleLeft, MiddleCenter, MiddleRight, UpperLeft, UpperCenter, UpperRight }

	public tk2dSpriteCollectionData Collection;
	public int spriteId;
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public int SortingOrder { get; set; }

	public tk2dSpriteDefinition CurrentSprite {
		get { return Collection != null && spriteId >= 0 && spriteId < Collection.spriteDefinitions.Length ? Collection.spriteDefinitions[spriteId] : null; }
	}

	public int GetSpriteIdByName(string name) {
		return System.Array.FindIndex(Collection.spriteDefinitions, d => d.name == name);
	}

	public void SetSprite(int newSpriteId) {
		spriteId = newSpriteId;
	}

	public void SetSprite(string spriteName) {
		SetSprite(GetSpriteIdByName(spriteName));
	}

	// Local bounds: the definition's size times the sprite's own scale, centred on the sprite.
	public Bounds GetBounds() {
		tk2dSpriteDefinition def = CurrentSprite;
		Vector2 size = def != null ? def.size : Vector2.zero;
		return new Bounds(Vector3.zero, new Vector3(size.x * scale.x, size.y * scale.y, 0));
	}
}

public class tk2dSprite : tk2dBaseSprite {
	public static GameObject CreateFromTexture(Texture2D texture, tk2dSpriteCollectionSize size, Rect region, Vector2 anchor) {
		GameObject go = new GameObject("Sprite");
		go.AddComponent<Renderer>();
		tk2dSprite sprite = go.AddComponent<tk2dSprite>();
		tk2dSpriteDefinition def = new tk2dSpriteDefinition { name = texture.name, size = new Vector2(region.width, region.height) / size.pixelsPerMeter };
		sprite.Collection = new tk2dSpriteCollectionData { spriteDefinitions = new[] { def } };
		return go;
	}
}
