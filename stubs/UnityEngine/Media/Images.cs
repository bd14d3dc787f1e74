// Stand-in for UnityEngine.Texture, Texture2D, ImageConversion and the screen capture behind
// Application.CaptureScreenshot: textures hold pixels; the screen is blank (opaque black), so ReadPixels and captures
// give black pixels; EncodeToPNG writes a real PNG (zlib-compressed, CRC-checked chunks).
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3
	}

	public class Texture : Object
	{
		internal int width, height;
	}

	public sealed class Texture2D : Texture
	{
		internal readonly bool alpha;
		internal byte[] pixels;

		public Texture2D(int width, int height) : this(width, height, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format != TextureFormat.RGB24) { }

		internal Texture2D(int width, int height, bool alpha)
		{
			this.width = width;
			this.height = height;
			this.alpha = alpha;
			pixels = new byte[Math.Max(0, width * height * 4)];
		}

		public void Apply()
		{
		}

		// Copies the screen's rectangle (bottom-left origin) into the texture at (destX, destY).
		public void ReadPixels(Rect source, int destX, int destY)
		{
			int x0 = (int)Math.Max(0f, source.x), y0 = (int)Math.Max(0f, source.y);
			int x1 = (int)Math.Min(Screen.width, source.x + source.width), y1 = (int)Math.Min(Screen.height, source.y + source.height);
			for (int y = y0; y < y1; y++)
				for (int x = x0; x < x1; x++)
				{
					int tx = destX + x - x0, ty = destY + y - y0;
					if (tx < 0 || ty < 0 || tx >= width || ty >= height)
						continue;
					int i = (ty * width + tx) * 4;
					pixels[i] = pixels[i + 1] = pixels[i + 2] = 0;
					pixels[i + 3] = 255;
				}
		}

		// A texture from image bytes: a PNG's size from its header (pixels left blank); other data gives Unity's 8x8.
		internal static Texture2D FromImage(byte[] data)
		{
			if (data.Length >= 26 && BinaryPrimitives.ReadUInt64BigEndian(data) == 0x89504E470D0A1A0AUL && Encoding.ASCII.GetString(data, 12, 4) == "IHDR")
				return new Texture2D(BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20)), (data[25] & 4) != 0);
			return new Texture2D(8, 8, true);
		}
	}

	public static class ImageConversion
	{
		static readonly byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };

		// PNG of the texture: 8-bit RGB, or RGBA when the format has alpha; rows top to bottom.
		public static byte[] EncodeToPNG(this Texture2D tex)
		{
			int channels = tex.alpha ? 4 : 3;
			var data = new MemoryStream();
			using (var z = new ZLibStream(data, CompressionLevel.Optimal, true))
			{
				var row = new byte[1 + tex.width * channels];
				for (int y = tex.height - 1; y >= 0; y--)
				{
					for (int x = 0; x < tex.width; x++)
						Buffer.BlockCopy(tex.pixels, (y * tex.width + x) * 4, row, 1 + x * channels, channels);
					z.Write(row, 0, row.Length);
				}
			}
			var header = new byte[13];
			BinaryPrimitives.WriteInt32BigEndian(header, tex.width);
			BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), tex.height);
			header[8] = 8;
			header[9] = (byte)(tex.alpha ? 6 : 2);
			var png = new MemoryStream();
			png.Write(signature, 0, signature.Length);
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", data.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream png, string type, byte[] data)
		{
			var head = new byte[8];
			BinaryPrimitives.WriteInt32BigEndian(head, data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			png.Write(head, 0, 8);
			png.Write(data, 0, data.Length);
			var crc = new byte[4];
			BinaryPrimitives.WriteUInt32BigEndian(crc, ~Crc(Crc(0xFFFFFFFFu, head, 4, 4), data, 0, data.Length));
			png.Write(crc, 0, 4);
		}

		static uint Crc(uint c, byte[] bytes, int offset, int count)
		{
			for (int i = offset; i < offset + count; i++)
			{
				c ^= bytes[i];
				for (int k = 0; k < 8; k++)
					c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
			}
			return c;
		}
	}

	// Application.CaptureScreenshot: a PNG of the blank screen; a relative name is relative to the working folder.
	static class ScreenImage
	{
		internal static void Capture(string filename)
		{
			var screen = new Texture2D(Screen.width, Screen.height, false);
			screen.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
			try
			{
				File.WriteAllBytes(Path.GetFullPath(filename), screen.EncodeToPNG());
			}
			catch (IOException e)
			{
				Debug.LogError("Failed to store screen shot (" + filename + "): " + e.Message);
			}
		}
	}
}
