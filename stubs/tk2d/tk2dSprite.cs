// Stand-in for 2D Toolkit's sprites, sprite collections and text meshes: the chosen sprite, its
// colour, scale and order, and bounds from the size of the sprite's image. Nothing is drawn.
using System;
using UnityEngine;

/// <summary>One sprite of a collection: its name and its image's size in pixels.</summary>
public class tk2dSpriteDefinition
{
	public string name;
	public Vector2 size;
	public Texture texture;

	public Bounds GetUntrimmedBounds()
	{
		return new Bounds(new Vector3(0f, 0f, 0f), new Vector3(size.x, size.y, 0f));
	}
}

/// <summary>The sprites a sprite can show, by id (the index) or by name.</summary>
public class tk2dSpriteCollectionData : MonoBehaviour
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
	public Material material;
	public Material[] materials;
	public bool premultipliedAlpha;

	public int GetSpriteIdByName(string name)
	{
		for (int i = 0; i < spriteDefinitions.Length; i++)
			if (spriteDefinitions[i].name == name)
				return i;
		return -1;
	}
}

public class tk2dSpriteCollectionSize
{
	public static tk2dSpriteCollectionSize ForTk2dCamera()
	{
		return new tk2dSpriteCollectionSize();
	}
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dBaseSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData Collection { get; set; }

	public int spriteId { get; set; }

	public Color color { get; set; } = Color.white;

	public Vector3 scale { get; set; } = new Vector3(1f, 1f, 1f);

	public int SortingOrder { get; set; }

	public tk2dSpriteDefinition CurrentSprite
	{
		get { return Collection != null && spriteId >= 0 && spriteId < Collection.spriteDefinitions.Length ? Collection.spriteDefinitions[spriteId] : null; }
	}

	public void SetSprite(int newSpriteId)
	{
		spriteId = newSpriteId;
	}

	public bool SetSprite(string spriteName)
	{
		return SetSprite(Collection, spriteName);
	}

	public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
	{
		Collection = newCollection;
		spriteId = newSpriteId;
	}

	/// <summary>False, and the sprite unchanged, when the collection has no sprite of that name.</summary>
	public bool SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
	{
		int id = newCollection == null ? -1 : newCollection.GetSpriteIdByName(spriteName);
		if (id < 0)
		{
			Debug.LogError("SetSprite - Sprite not found in collection: " + spriteName);
			return false;
		}
		SetSprite(newCollection, id);
		return true;
	}

	public int GetSpriteIdByName(string name)
	{
		return Collection == null ? -1 : Collection.GetSpriteIdByName(name);
	}

	/// <summary>The drawn size: the image's (or the set dimensions') times the sprite's scale.</summary>
	public Bounds GetBounds()
	{
		var size = Size;
		return new Bounds(new Vector3(0f, 0f, 0f), new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), 0f));
	}

	public Bounds GetUntrimmedBounds()
	{
		return GetBounds();
	}

	protected virtual Vector2 Size
	{
		get { return CurrentSprite == null ? new Vector2(0f, 0f) : CurrentSprite.size; }
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

/// <summary>A sprite stretched to its dimensions.</summary>
public class tk2dSlicedSprite : tk2dBaseSprite
{
	public Vector2 dimensions { get; set; }

	public void SetBorder(float left, float bottom, float right, float top)
	{
	}

	protected override Vector2 Size
	{
		get { return dimensions; }
	}
}

/// <summary>A sprite repeated over its dimensions.</summary>
public class tk2dTiledSprite : tk2dBaseSprite
{
	public Vector2 dimensions { get; set; }

	protected override Vector2 Size
	{
		get { return dimensions; }
	}
}

/// <summary>A text: its string, anchor, colour and order.</summary>
[RequireComponent(typeof(MeshRenderer))]
public class tk2dTextMesh : MonoBehaviour
{
	public string text { get; set; } = "";

	public TextAnchor anchor { get; set; }

	public int SortingOrder { get; set; }

	public Color color { get; set; } = Color.white;

	/// <summary>An estimate: half the font's height a character, the font's height tall (a 32-pixel font).</summary>
	public Bounds GetEstimatedMeshBoundsForString(string str)
	{
		return new Bounds(new Vector3(0f, 0f, 0f), new Vector3((str ?? "").Length * 16f, 32f, 0f));
	}
}

namespace tk2dRuntime
{
	public static class SpriteCollectionGenerator
	{
		/// <summary>A collection of one sprite: the region of the texture.</summary>
		public static tk2dSpriteCollectionData CreateFromTexture(Texture texture, tk2dSpriteCollectionSize size, Rect region, Vector2 anchor)
		{
			var data = new GameObject("SpriteCollection").AddComponent<tk2dSpriteCollectionData>();
			data.spriteDefinitions = new[] { new tk2dSpriteDefinition { name = texture.name, size = new Vector2(region.width, region.height), texture = texture } };
			data.materials = new Material[1];
			return data;
		}
	}
}
