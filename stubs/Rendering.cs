// Stand-in for Unity's engine (not Unity's code): drawing, sound and UI keep their state but
// neither draw nor play. Textures hold real pixels; PNG files go through BigGustave.
using System;
using System.IO;
using BigGustave;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material own;
		/// <summary>
		/// The first read creates a new white Material, since this stub keeps no shared material;
		/// in Unity this is an instance copied from the renderer's shared material.
		/// </summary>
		public Material material => own ?? (own = new Material());
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer { }

	public class Mesh : Object
	{
		Vector3[] points = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector3[] normals { get; private set; } = new Vector3[0];
		public Bounds bounds { get; private set; }
		public Vector3[] vertices { get => (Vector3[])points.Clone(); set => points = (Vector3[])value.Clone(); }

		public void RecalculateBounds()
		{
			if (points.Length == 0) return;
			Vector3 min = points[0], max = points[0];
			foreach (Vector3 p in points)
			{
				min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
				max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
			}
			bounds = new Bounds((min + max) / 2, max - min);
		}

		/// <summary>Each vertex's normal: the sum of the normals of the triangles it belongs to.</summary>
		public void RecalculateNormals()
		{
			var n = new Vector3[points.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
				Vector3 face = Vector3.Cross(points[b] - points[a], points[c] - points[a]);
				n[a] += face;
				n[b] += face;
				n[c] += face;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			normals = n;
		}

		internal Mesh Copy() => new Mesh { name = name, points = (Vector3[])points.Clone(), triangles = triangles, normals = normals, bounds = bounds };
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		Mesh own;
		/// <summary>As in Unity, this filter's own copy of the shared mesh.</summary>
		public Mesh mesh => own ?? (own = sharedMesh?.Copy() ?? new Mesh());
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
	}

	public class AudioSource : Behaviour
	{
		public bool playOnAwake = true;
		public bool mute;
		public bool isPlaying { get; private set; }

		internal override void Begin()
		{
			if (playOnAwake) Play();
		}

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void Pause() => isPlaying = false;
	}

	public class Canvas : Behaviour { }

	public enum TextureFormat { RGB24, ARGB32 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	/// <summary>Pixels row by row from the bottom, as in Unity.</summary>
	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }

		/// <summary>
		/// The format and mipChain arguments are ignored: every texture stores one full Color per
		/// pixel, and mip levels come from GetPixels on demand.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		/// <summary>The renderer is not rebuilt: the screen is blank (black).</summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					if (destX + x < width && destY + y < height) pixels[(destY + y) * width + destX + x] = Color.black;
		}

		public void Apply() { }

		/// <summary>Each mip level is half the size of the one above, box-filtered.</summary>
		public Color[] GetPixels(int miplevel)
		{
			Color[] level = (Color[])pixels.Clone();
			int w = width, h = height;
			for (int m = 0; m < miplevel; m++)
			{
				int nw = Math.Max(1, w / 2), nh = Math.Max(1, h / 2);
				var next = new Color[nw * nh];
				for (int y = 0; y < nh; y++)
					for (int x = 0; x < nw; x++)
					{
						Color s = new Color(0, 0, 0, 0);
						int count = 0;
						for (int dy = 0; dy < 2; dy++)
							for (int dx = 0; dx < 2; dx++)
							{
								int sx = Math.Min(w - 1, x * 2 + dx), sy = Math.Min(h - 1, y * 2 + dy);
								Color c = level[sy * w + sx];
								s = new Color(s.r + c.r, s.g + c.g, s.b + c.b, s.a + c.a);
								count++;
							}
						next[y * nw + x] = new Color(s.r / count, s.g / count, s.b / count, s.a / count);
					}
				level = next;
				w = nw;
				h = nh;
			}
			return level;
		}

		public void SetPixels(Color[] colors)
		{
			if (colors.Length != pixels.Length) throw new ArgumentException("SetPixels: " + colors.Length + " colours for " + pixels.Length + " pixels");
			pixels = (Color[])colors.Clone();
		}

		static byte Byte(float f) => (byte)Math.Round(Math.Clamp(f, 0, 1) * 255);

		public byte[] EncodeToPNG()
		{
			PngBuilder builder = PngBuilder.Create(width, height, true);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[y * width + x];
					builder.SetPixel(new Pixel(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a), false), x, height - 1 - y);
				}
			using (var memory = new MemoryStream())
			{
				builder.Save(memory);
				return memory.ToArray();
			}
		}

		public bool LoadImage(byte[] data)
		{
			// Only PNG data is read, through BigGustave; Unity's LoadImage also takes JPG.
			Png png = Png.Open(data);
			width = png.Width;
			height = png.Height;
			pixels = new Color[width * height];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Pixel p = png.GetPixel(x, height - 1 - y);
					pixels[y * width + x] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f);
				}
			// This stub always returns true, whereas Unity returns false when the data cannot be
			// read as an image.
			return true;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		/// <summary>
		/// The pivot is ignored and not stored.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect };
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Toggle : Behaviour
	{
		public bool isOn;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}
}

// The scripts name these namespaces without using a type of them.
namespace UnityEngine.SceneManagement { static class Namespace { } }

namespace UnityEngine.EventSystems { static class Namespace { } }
