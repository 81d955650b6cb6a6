// A stand-in for Unity: textures with real pixels (kept with Unity's bottom-left origin; PNG
// through BigGustave), sprites and text assets.
using System;
using BigGustave;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3 }

	public class Texture : Object
	{
		internal Color32[] pixels;

		public int width { get; private set; }

		public int height { get; private set; }

		internal void Resize(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color32[width * height];
		}

		internal Color32 GetPixel(int x, int y) { return pixels[y * width + x]; }

		internal void SetPixel(int x, int y, Color32 color) { pixels[y * width + x] = color; }

		internal override void OnDestroyed() { pixels = null; }
	}

	internal struct Color32
	{
		public byte r, g, b, a;

		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;

		public RenderTexture(int width, int height, int depth) { Resize(width, height); }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { Resize(width, height); }

		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

		/// <summary>Copies the source rectangle of the active render texture to (destX, destY).</summary>
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
		{
			// A null active render texture throws here, unlike Unity, which then reads the screen.
			RenderTexture from = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++)
			{
				for (int x = 0; x < (int)source.width; x++)
				{
					int sx = (int)source.x + x, sy = (int)source.y + y;
					if (sx < from.width && sy < from.height && destX + x < width && destY + y < height)
						SetPixel(destX + x, destY + y, from.GetPixel(sx, sy));
				}
			}
		}

		/// <summary>
		/// Empty here, as pixels are stored at once; in Unity it uploads them to the GPU.
		/// </summary>
		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			PngBuilder builder = PngBuilder.Create(width, height, false);
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					Color32 c = GetPixel(x, y);
					builder.SetPixel(c.r, c.g, c.b, x, height - 1 - y);
				}
			}
			return builder.Save();
		}

		/// <summary>Takes the size and pixels of the PNG.</summary>
		public bool LoadImage(byte[] data)
		{
			Png png = Png.Open(data);
			Resize(png.Width, png.Height);
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					Pixel p = png.GetPixel(x, height - 1 - y);
					SetPixel(x, y, new Color32(p.R, p.G, p.B, p.A));
				}
			}
			return true;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			// Rect, pivot and pixelsPerUnit are ignored here; the sprite always covers the whole
			// texture.
			return new Sprite { texture = texture, name = texture.name };
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}
}
