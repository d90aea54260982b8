// Stand-in for the Unity engine's Texture, Texture2D and Sprite (UnityEngine), for the .NET build: a texture
// keeps RGBA pixels (row 0 at the bottom, as in Unity); EncodeToPNG and LoadImage write and read real PNGs.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		byte[] rgba;

		public Texture2D(int width, int height)
		{
			Resize(width, height);
			for (int i = 0; i < rgba.Length; i++) rgba[i] = 255;
		}

		void Resize(int w, int h)
		{
			width = w;
			height = h;
			rgba = new byte[w * h * 4];
		}

		/// <summary>
		/// Coordinates are not checked here, so an x past the width reads into the next row and
		/// anything outside the texture throws, where Unity clamps or repeats them by the texture's
		/// wrap mode; SetPixel below indexes the same way.
		/// </summary>
		public Color GetPixel(int x, int y)
		{
			int i = (y * width + x) * 4;
			return new Color(rgba[i] / 255f, rgba[i + 1] / 255f, rgba[i + 2] / 255f, rgba[i + 3] / 255f);
		}

		public void SetPixel(int x, int y, Color c)
		{
			int i = (y * width + x) * 4;
			rgba[i] = B(c.r); rgba[i + 1] = B(c.g); rgba[i + 2] = B(c.b); rgba[i + 3] = B(c.a);
		}

		static byte B(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255); }

		/// <summary>
		/// Does nothing in this stub, where Unity's Apply uploads the changed pixels to the GPU;
		/// SetPixel already writes the array that GetPixel and EncodeToPNG read.
		/// </summary>
		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
				for (int y = height - 1; y >= 0; y--)
				{
					z.WriteByte(0);
					z.Write(rgba, y * width * 4, width * 4);
				}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] ihdr = new byte[13];
			Put(ihdr, 0, width); Put(ihdr, 4, height);
			ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		// Reads a PNG (8-bit grey, grey+alpha, RGB, RGBA or palette, not interlaced); false when it cannot.
		public bool LoadImage(byte[] data)
		{
			try
			{
				// Only PNG data is read here, where Unity's LoadImage also accepts JPG.
				if (data == null || data.Length < 8 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
				int w = 0, h = 0, type = 0;
				byte[] palette = null, trns = null;
				MemoryStream idat = new MemoryStream();
				for (int p = 8; p + 8 <= data.Length;)
				{
					int len = Get(data, p);
					string name = System.Text.Encoding.ASCII.GetString(data, p + 4, 4);
					if (name == "IHDR")
					{
						w = Get(data, p + 8); h = Get(data, p + 12); type = data[p + 17];
						if (data[p + 16] != 8 || data[p + 20] != 0) return false;
					}
					else if (name == "PLTE") palette = Slice(data, p + 8, len);
					else if (name == "tRNS") trns = Slice(data, p + 8, len);
					else if (name == "IDAT") idat.Write(data, p + 8, len);
					else if (name == "IEND") break;
					p += len + 12;
				}
				int channels = type == 0 ? 1 : type == 2 ? 3 : type == 3 ? 1 : type == 4 ? 2 : type == 6 ? 4 : 0;
				if (channels == 0 || w <= 0 || h <= 0) return false;
				idat.Position = 0;
				MemoryStream raw = new MemoryStream();
				using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress)) z.CopyTo(raw);
				byte[] bytes = raw.ToArray();
				int stride = w * channels;
				byte[] prev = new byte[stride], cur = new byte[stride];
				byte[] pixels = new byte[w * h * 4];
				for (int row = 0; row < h; row++)
				{
					int filter = bytes[row * (stride + 1)];
					Array.Copy(bytes, row * (stride + 1) + 1, cur, 0, stride);
					for (int i = 0; i < stride; i++)
					{
						int a = i >= channels ? cur[i - channels] : 0, b = prev[i], c = i >= channels ? prev[i - channels] : 0;
						int add = filter == 1 ? a : filter == 2 ? b : filter == 3 ? (a + b) / 2 : filter == 4 ? Paeth(a, b, c) : 0;
						cur[i] = (byte)(cur[i] + add);
					}
					int y = h - 1 - row;
					for (int x = 0; x < w; x++)
					{
						int o = (y * w + x) * 4, s = x * channels;
						byte r, g, bl, al = 255;
						if (type == 3)
						{
							int k = cur[s];
							r = palette[k * 3]; g = palette[k * 3 + 1]; bl = palette[k * 3 + 2];
							if (trns != null && k < trns.Length) al = trns[k];
						}
						else if (channels <= 2) { r = g = bl = cur[s]; if (channels == 2) al = cur[s + 1]; }
						else { r = cur[s]; g = cur[s + 1]; bl = cur[s + 2]; if (channels == 4) al = cur[s + 3]; }
						pixels[o] = r; pixels[o + 1] = g; pixels[o + 2] = bl; pixels[o + 3] = al;
					}
					byte[] t = prev; prev = cur; cur = t;
				}
				width = w;
				height = h;
				rgba = pixels;
				return true;
			}
			catch (Exception) { return false; }
		}

		static int Paeth(int a, int b, int c)
		{
			int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
			return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
		}

		static byte[] Slice(byte[] d, int start, int len) { byte[] r = new byte[len]; Array.Copy(d, start, r, 0, len); return r; }
		static int Get(byte[] d, int i) { return d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3]; }
		static void Put(byte[] d, int i, int v) { d[i] = (byte)(v >> 24); d[i + 1] = (byte)(v >> 16); d[i + 2] = (byte)(v >> 8); d[i + 3] = (byte)v; }

		static void Chunk(Stream s, string name, byte[] body)
		{
			byte[] buf = new byte[body.Length + 12];
			Put(buf, 0, body.Length);
			System.Text.Encoding.ASCII.GetBytes(name, 0, 4, buf, 4);
			Array.Copy(body, 0, buf, 8, body.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < body.Length + 8; i++)
			{
				crc ^= buf[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			Put(buf, body.Length + 8, (int)~crc);
			s.Write(buf, 0, buf.Length);
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height) };
		}
	}
}
