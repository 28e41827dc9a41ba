// Stand-in for UnityEngine.Texture, Texture2D and TextureFormat: size and pixel state only, nothing is drawn.
using System;

namespace UnityEngine
{
	public enum TextureFormat
	{
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5,
		RGB565 = 7,
		DXT1 = 10,
		DXT5 = 12,
		BGRA32 = 14
	}

	public class Texture : Object
	{
		protected int m_Width;
		protected int m_Height;

		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
	}

	public class Texture2D : Texture
	{
		TextureFormat m_Format = TextureFormat.RGBA32;
		Color[] m_Pixels;
		byte[] m_Data;

		public Texture2D()
			: this(2, 2)
		{
		}

		public Texture2D(int width, int height)
		{
			m_Width = width;
			m_Height = height;
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_Width = width;
			m_Height = height;
			m_Format = format;
		}

		public TextureFormat format { get { return m_Format; } }

		Color[] Pixels
		{
			get
			{
				if (m_Pixels == null || m_Pixels.Length != m_Width * m_Height)
				{
					m_Pixels = new Color[Math.Max(0, m_Width * m_Height)];
				}
				return m_Pixels;
			}
		}

		public Color GetPixel(int x, int y)
		{
			if (x < 0 || y < 0 || x >= m_Width || y >= m_Height)
			{
				// Out-of-range coordinates give clear here, while Unity clamps or repeats them
				// according to the wrap mode.
				return Color.clear;
			}
			return Pixels[y * m_Width + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_Width || y >= m_Height)
			{
				return;
			}
			Pixels[y * m_Width + x] = color;
		}

		public Color[] GetPixels()
		{
			return (Color[])Pixels.Clone();
		}

		public void SetPixels(Color[] colors)
		{
			Color[] p = Pixels;
			Array.Copy(colors, p, Math.Min(colors.Length, p.Length));
		}

		public bool Resize(int width, int height)
		{
			m_Width = width;
			m_Height = height;
			m_Pixels = null;
			return true;
		}

		// Nothing is rendered here, so a screen read leaves the pixels as they are.
		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		public void Apply()
		{
		}

		public void Apply(bool updateMipmaps)
		{
		}

		// Keeps the bytes and takes the size from a PNG, GIF or JPEG header; anything else gives an 8x8 texture.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0)
			{
				return false;
			}
			m_Data = data;
			int w, h;
			if (!ReadImageSize(data, out w, out h))
			{
				w = 8;
				h = 8;
			}
			m_Width = w;
			m_Height = h;
			// The pixels are not decoded, so they all read as clear after a load, unlike in Unity.
			m_Pixels = null;
			return true;
		}

		public byte[] EncodeToPNG()
		{
			// Gives back the loaded bytes unchanged, whatever their format and whatever SetPixel
			// wrote, or an empty array if nothing was loaded; Unity encodes the current pixels.
			return m_Data != null ? (byte[])m_Data.Clone() : new byte[0];
		}

		static bool ReadImageSize(byte[] d, out int w, out int h)
		{
			w = 0;
			h = 0;
			if (d.Length >= 24 && d[0] == 0x89 && d[1] == (byte)'P' && d[2] == (byte)'N' && d[3] == (byte)'G')
			{
				w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
				h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
				return w > 0 && h > 0;
			}
			if (d.Length >= 10 && d[0] == (byte)'G' && d[1] == (byte)'I' && d[2] == (byte)'F')
			{
				w = d[6] | (d[7] << 8);
				h = d[8] | (d[9] << 8);
				return w > 0 && h > 0;
			}
			if (d.Length >= 4 && d[0] == 0xFF && d[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < d.Length)
				{
					if (d[i] != 0xFF)
					{
						i++;
						continue;
					}
					byte marker = d[i + 1];
					int len = (d[i + 2] << 8) | d[i + 3];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						h = (d[i + 5] << 8) | d[i + 6];
						w = (d[i + 7] << 8) | d[i + 8];
						return w > 0 && h > 0;
					}
					i += 2 + len;
				}
			}
			return false;
		}
	}
}
