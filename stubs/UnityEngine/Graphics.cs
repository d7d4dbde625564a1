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

	/// <summary>
	/// A texture read from an image file: its size from the header and, for an 8-bit RGB or RGBA PNG,
	/// its pixels; any other image (or a size given) is blank, every pixel opaque white.
	/// </summary>
	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		/// <summary>Reads the width and height of a PNG, GIF or JPEG; false for anything else.</summary>
		public bool LoadImage(byte[] data)
		{
			pixels = null;
			if (data == null || data.Length < 24)
				return false;
			if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = BigEndian(data, 16);
				height = BigEndian(data, 20);
				pixels = PngPixels(data);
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

		/// <summary>The pixels of a non-interlaced 8-bit RGB or RGBA PNG, bottom row first; null for other PNGs.</summary>
		Color[] PngPixels(byte[] data)
		{
			int bitDepth = data[24], colorType = data[25], interlace = data[28];
			if (bitDepth != 8 || (colorType != 2 && colorType != 6) || interlace != 0)
				return null;
			var idat = new MemoryStream();
			for (int at = 8; at + 8 <= data.Length; )
			{
				int length = BigEndian(data, at);
				string type = System.Text.Encoding.ASCII.GetString(data, at + 4, 4);
				if (type == "IDAT")
					idat.Write(data, at + 8, length);
				at += 12 + length;
			}
			int channels = colorType == 6 ? 4 : 3, stride = width * channels;
			var raw = new MemoryStream();
			try
			{
				idat.Position = 0;
				using (var z = new System.IO.Compression.ZLibStream(idat, System.IO.Compression.CompressionMode.Decompress))
					z.CopyTo(raw);
			}
			catch (InvalidDataException)
			{
				return null;
			}
			var bytes = raw.ToArray();
			if (bytes.Length < height * (stride + 1))
				return null;
			var rows = new byte[height * stride];
			for (int y = 0; y < height; y++)
			{
				int filter = bytes[y * (stride + 1)];
				for (int x = 0; x < stride; x++)
				{
					int value = bytes[y * (stride + 1) + 1 + x];
					int a = x >= channels ? rows[y * stride + x - channels] : 0;
					int b = y > 0 ? rows[(y - 1) * stride + x] : 0;
					int c = x >= channels && y > 0 ? rows[(y - 1) * stride + x - channels] : 0;
					int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
					int predictor = filter == 1 ? a : filter == 2 ? b : filter == 3 ? (a + b) / 2
						: filter == 4 ? (pa <= pb && pa <= pc ? a : pb <= pc ? b : c) : 0;
					rows[y * stride + x] = (byte)(value + predictor);
				}
			}
			var result = new Color[width * height];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					int at = (height - 1 - y) * stride + x * channels;
					result[y * width + x] = new Color(rows[at] / 255f, rows[at + 1] / 255f, rows[at + 2] / 255f, channels == 4 ? rows[at + 3] / 255f : 1f);
				}
			return result;
		}

		/// <summary>The pixel at x from the left and y from the bottom, clamped to the edges.</summary>
		public Color GetPixel(int x, int y)
		{
			if (pixels == null)
				return Color.white;
			x = Math.Max(0, Math.Min(width - 1, x));
			y = Math.Max(0, Math.Min(height - 1, y));
			return pixels[y * width + x];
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
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { name = texture.name };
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

		/// <summary>Empty while the collider is off or its object inactive, as the engine's.</summary>
		public override Bounds bounds
		{
			get
			{
				if (!enabled || !gameObject.activeInHierarchy)
					return new Bounds(new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 0f));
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
					hitInfo = new RaycastHit { point = new Vector3(ray.origin.x, ray.origin.y, c.transform.position.z) };
					return true;
				}
			}
			hitInfo = new RaycastHit();
			return false;
		}
	}
}
