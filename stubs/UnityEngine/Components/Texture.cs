// Stand-in for Unity's UnityEngine.Texture and Texture2D: a size with blank pixels; PNG out, PNG/JPEG size in.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public class Texture : Object
	{
		internal int m_Width = 2;
		internal int m_Height = 2;

		public int width
		{
			get { return m_Width; }
		}

		public int height
		{
			get { return m_Height; }
		}
	}

	public class Texture2D : Texture
	{
		private TextureFormat m_Format = TextureFormat.RGBA32;

		public Texture2D()
			: this(2, 2)
		{
		}

		public Texture2D(int width, int height)
			: this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			m_Width = Math.Max(0, width);
			m_Height = Math.Max(0, height);
			m_Format = format;
		}

		// Nothing is drawn here, so the read pixels stay blank.
		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		/// <summary>
		/// Apply does nothing here, unlike Unity, which uploads the texture's changed pixels to the
		/// graphics card.
		/// </summary>
		public void Apply()
		{
		}

		// A real PNG of this size; every pixel blank (black, transparent where there is alpha).
		public byte[] EncodeToPNG()
		{
			// The texture's own content never reaches the file, unlike Unity, which encodes the
			// texture's pixels.
			return PngWriter.Blank(Math.Max(1, m_Width), Math.Max(1, m_Height), HasAlpha(m_Format));
		}

		// Takes the size from the image header; returns false (and leaves an 8x8 texture) for unknown data.
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (ImageHeader.TryReadSize(data, out w, out h))
			{
				// Only the size is taken and no pixels are decoded, unlike Unity, which loads the
				// image's pixels into the texture.
				m_Width = w;
				m_Height = h;
				return true;
			}
			m_Width = 8;
			m_Height = 8;
			return false;
		}

		private static bool HasAlpha(TextureFormat format)
		{
			return format != TextureFormat.RGB24 && format != TextureFormat.RGB565;
		}
	}

	internal static class ImageHeader
	{
		internal static readonly byte[] PngSignature = { 137, 80, 78, 71, 13, 10, 26, 10 };

		public static bool TryReadSize(byte[] data, out int width, out int height)
		{
			width = 0;
			height = 0;
			if (data == null)
			{
				return false;
			}
			if (data.Length >= 24 && StartsWith(data, PngSignature)
				&& data[12] == (byte)'I' && data[13] == (byte)'H' && data[14] == (byte)'D' && data[15] == (byte)'R')
			{
				width = ReadInt32BE(data, 16);
				height = ReadInt32BE(data, 20);
				return width > 0 && height > 0;
			}
			if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
			{
				return TryReadJpegSize(data, out width, out height);
			}
			return false;
		}

		// Walks the JPEG segments to a start-of-frame marker, which holds the size.
		private static bool TryReadJpegSize(byte[] data, out int width, out int height)
		{
			width = 0;
			height = 0;
			int i = 2;
			while (i + 9 < data.Length)
			{
				if (data[i] != 0xFF)
				{
					i++;
					continue;
				}
				byte marker = data[i + 1];
				if (marker == 0xFF)
				{
					i++;
					continue;
				}
				if (marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7))
				{
					i += 2;
					continue;
				}
				int length = (data[i + 2] << 8) | data[i + 3];
				bool isFrame = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
				if (isFrame)
				{
					height = (data[i + 5] << 8) | data[i + 6];
					width = (data[i + 7] << 8) | data[i + 8];
					return width > 0 && height > 0;
				}
				i += 2 + length;
			}
			return false;
		}

		private static bool StartsWith(byte[] data, byte[] prefix)
		{
			for (int i = 0; i < prefix.Length; i++)
			{
				if (data[i] != prefix[i])
				{
					return false;
				}
			}
			return true;
		}

		private static int ReadInt32BE(byte[] data, int offset)
		{
			return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
		}
	}

	// Writes PNG files: signature, IHDR, one zlib IDAT of filter-0 rows, IEND, each chunk with its CRC-32.
	internal static class PngWriter
	{
		private static readonly uint[] CrcTable = BuildCrcTable();

		public static byte[] Blank(int width, int height, bool alpha)
		{
			int bytesPerPixel = alpha ? 4 : 3;
			int rowLength = 1 + width * bytesPerPixel;

			byte[] compressed;
			using (MemoryStream raw = new MemoryStream())
			{
				using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
				{
					byte[] row = new byte[rowLength];
					for (int y = 0; y < height; y++)
					{
						z.Write(row, 0, row.Length);
					}
				}
				compressed = raw.ToArray();
			}

			byte[] header = new byte[13];
			WriteInt32BE(header, 0, width);
			WriteInt32BE(header, 4, height);
			header[8] = 8;
			header[9] = (byte)(alpha ? 6 : 2);
			header[10] = 0;
			header[11] = 0;
			header[12] = 0;

			using (MemoryStream png = new MemoryStream())
			{
				png.Write(ImageHeader.PngSignature, 0, 8);
				WriteChunk(png, "IHDR", header);
				WriteChunk(png, "IDAT", compressed);
				WriteChunk(png, "IEND", Array.Empty<byte>());
				return png.ToArray();
			}
		}

		private static void WriteChunk(Stream output, string type, byte[] data)
		{
			byte[] typeBytes = new byte[] { (byte)type[0], (byte)type[1], (byte)type[2], (byte)type[3] };
			byte[] length = new byte[4];
			WriteInt32BE(length, 0, data.Length);
			output.Write(length, 0, 4);
			output.Write(typeBytes, 0, 4);
			output.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFFu;
			crc = Update(crc, typeBytes);
			crc = Update(crc, data);
			crc ^= 0xFFFFFFFFu;
			byte[] crcBytes = new byte[4];
			WriteInt32BE(crcBytes, 0, (int)crc);
			output.Write(crcBytes, 0, 4);
		}

		private static uint Update(uint crc, byte[] data)
		{
			for (int i = 0; i < data.Length; i++)
			{
				crc = CrcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
			}
			return crc;
		}

		private static uint[] BuildCrcTable()
		{
			uint[] table = new uint[256];
			for (uint n = 0; n < 256; n++)
			{
				uint c = n;
				for (int k = 0; k < 8; k++)
				{
					c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
				}
				table[n] = c;
			}
			return table;
		}

		private static void WriteInt32BE(byte[] buffer, int offset, int value)
		{
			buffer[offset] = (byte)(value >> 24);
			buffer[offset + 1] = (byte)(value >> 16);
			buffer[offset + 2] = (byte)(value >> 8);
			buffer[offset + 3] = (byte)value;
		}
	}
}
