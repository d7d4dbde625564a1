// Stand-in for the engine's textures, sprites, materials, cameras, renderers, colliders and physics
// ray casts. Nothing is drawn: sizes and positions are kept so that the scripts' hit tests work.
using System;
using System.IO;

namespace UnityEngine
{
	public enum FilterMode { Point, Bilinear, Trilinear }

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
		public FilterMode filterMode { get; set; }
		public int anisoLevel { get; set; }
	}

	/// <summary>A blank texture: its size is read from an image file's header; every pixel is opaque white.</summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>Reads the width and height of a PNG, GIF or JPEG; false for anything else.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24)
				return false;
			if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = BigEndian(data, 16);
				height = BigEndian(data, 20);
				return true;
			}
			if (data[0] == 'G' && data[1] == 'I' && data[2] == 'F')
			{
				width = data[6] | data[7] << 8;
				height = data[8] | data[9] << 8;
				return true;
			}
			for (int i = 2; data[0] == 0xFF && data[1] == 0xD8 && i + 8 < data.Length; )
			{
				int marker = data[i + 1], length = data[i + 2] << 8 | data[i + 3];
				if (marker >= 0xC0 && marker <= 0xC3)
				{
					height = data[i + 5] << 8 | data[i + 6];
					width = data[i + 7] << 8 | data[i + 8];
					return true;
				}
				i += 2 + length;
			}
			return false;
		}

		static int BigEndian(byte[] d, int at)
		{
			return d[at] << 24 | d[at + 1] << 16 | d[at + 2] << 8 | d[at + 3];
		}

		public Color GetPixel(int x, int y)
		{
			return Color.white;
		}
	}

	public class MovieTexture : Texture
	{
		public bool isPlaying { get; private set; }

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect };
		}
	}

	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			return new Shader { name = name };
		}
	}

	public class Material : Object
	{
		public Material(Shader shader)
		{
		}

		public Texture mainTexture { get; set; }
	}

	/// <summary>A bundle file opened by path; null when the file is missing.</summary>
	public class AssetBundle : Object
	{
		public static AssetBundle LoadFromFile(string path)
		{
			return File.Exists(path) ? new AssetBundle { name = Path.GetFileName(path) } : null;
		}
	}

	/// <summary>An orthographic camera at the origin: one world unit is one screen pixel.</summary>
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				var go = GameObject.Find("MainCamera") ?? GameObject.Find("Main Camera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return position;
		}

		public Ray ScreenPointToRay(Vector3 pos)
		{
			return new Ray { origin = pos };
		}
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;

		/// <summary>The world box of the object's sprite, or an empty box at its position.</summary>
		public Bounds bounds
		{
			get
			{
				var sprite = gameObject.GetComponent<tk2dBaseSprite>();
				var size = sprite == null ? new Vector3(0f, 0f, 0f) : sprite.GetBounds().size;
				var s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(size.x * s.x, size.y * s.y, size.z * s.z));
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, new Vector3(0f, 0f, 0f)); }
		}
	}

	/// <summary>A box around the object; until a size is set, the size of the object's sprite.</summary>
	public class BoxCollider : Collider
	{
		Vector3? sizeField;

		public Vector3 size
		{
			get
			{
				if (sizeField.HasValue)
					return sizeField.Value;
				var sprite = gameObject.GetComponent<tk2dBaseSprite>();
				return sprite == null ? new Vector3(0f, 0f, 0f) : sprite.GetUntrimmedBounds().size;
			}
			set { sizeField = value; }
		}

		public Vector3 extents
		{
			get { return size * 0.5f; }
			set { size = value * 2f; }
		}

		public override Bounds bounds
		{
			get
			{
				var s = transform.lossyScale;
				var z = size;
				return new Bounds(transform.position, new Vector3(Math.Abs(z.x * s.x), Math.Abs(z.y * s.y), Math.Abs(z.z * s.z)));
			}
		}
	}

	public struct Bounds
	{
		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}

		public Vector3 center { get; set; }
		public Vector3 size { get; set; }

		/// <summary>In x and y; a box of no depth holds every z.</summary>
		public bool Contains(Vector3 point)
		{
			return Math.Abs(point.x - center.x) <= size.x / 2f && Math.Abs(point.y - center.y) <= size.y / 2f
				&& (size.z == 0f || Math.Abs(point.z - center.z) <= size.z / 2f);
		}
	}

	public struct Ray
	{
		public Vector3 origin;
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Collider collider { get; set; }
	}

	public static class Physics
	{
		/// <summary>Straight into the screen: the first active collider whose box holds the point.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			foreach (var go in Engine.Objects)
			{
				var c = go.GetComponent<Collider>();
				if (c != null && c.enabled && go.activeInHierarchy && c.bounds.Contains(new Vector3(ray.origin.x, ray.origin.y, c.transform.position.z)))
				{
					hitInfo = new RaycastHit { point = new Vector3(ray.origin.x, ray.origin.y, c.transform.position.z), collider = c };
					return true;
				}
			}
			hitInfo = new RaycastHit();
			return false;
		}
	}
}
