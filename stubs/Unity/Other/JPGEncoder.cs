// Stand-in for the JPGEncoder script (a C# port of the AS3 JPEG encoder): DnPropertyFrame hands it a
// texture and a quality, waits for isDone, and uploads GetBytes(). It encodes the texture's pixels as
// a baseline JFIF JPEG (YCbCr, no subsampling, the standard tables scaled to the quality) through the
// JpegLibrary package. The encoding is done in the constructor, so isDone is already true when it
// returns.
using System;
using System.Buffers;
using System.Runtime.CompilerServices;
using JpegLibrary;
using UnityEngine;

public class JPGEncoder
{
	// SOI is followed by this JFIF APP0 segment: version 1.01, no density unit, 1:1 aspect, no
	// thumbnail. It tells decoders that the three components are Y, Cb and Cr.
	private static readonly byte[] s_JfifHeader =
	{
		0xFF, 0xE0, 0x00, 0x10, (byte)'J', (byte)'F', (byte)'I', (byte)'F', 0x00,
		0x01, 0x01, 0x00, 0x00, 0x01, 0x00, 0x01, 0x00, 0x00
	};

	private byte[] m_Bytes;
	private bool m_bDone;

	/// <summary>
	/// The texture's pixels are read here. GetPixels lists the rows from the bottom up and a JPEG
	/// stores them from the top down, so the rows are turned over and the picture stays upright;
	/// alpha is dropped. Quality runs from 1 (smallest) to 100 (best) and is clamped into that range.
	/// </summary>
	public JPGEncoder(Texture2D texture, float quality)
	{
		if (texture == null)
		{
			throw new ArgumentNullException("texture");
		}

		int nQuality = (int)Math.Round(quality);
		if (nQuality < 1)
		{
			nQuality = 1;
		}
		else if (nQuality > 100)
		{
			nQuality = 100;
		}

		m_Bytes = Encode(new TextureBlockReader(texture), nQuality);
		m_bDone = true;
	}

	public bool isDone
	{
		get { return m_bDone; }
	}

	/// <summary>
	/// The whole JPEG file, from SOI to EOI.
	/// </summary>
	public byte[] GetBytes()
	{
		return m_Bytes;
	}

	private static byte[] Encode(TextureBlockReader reader, int quality)
	{
		JpegEncoder encoder = new JpegEncoder();
		encoder.SetQuantizationTable(JpegStandardQuantizationTable.ScaleByQuality(
			JpegStandardQuantizationTable.GetLuminanceTable(JpegElementPrecision.Precision8Bit, 0), quality));
		encoder.SetQuantizationTable(JpegStandardQuantizationTable.ScaleByQuality(
			JpegStandardQuantizationTable.GetChrominanceTable(JpegElementPrecision.Precision8Bit, 1), quality));
		encoder.SetHuffmanTable(true, 0, JpegStandardHuffmanEncodingTable.GetLuminanceDCTable());
		encoder.SetHuffmanTable(false, 0, JpegStandardHuffmanEncodingTable.GetLuminanceACTable());
		encoder.SetHuffmanTable(true, 1, JpegStandardHuffmanEncodingTable.GetChrominanceDCTable());
		encoder.SetHuffmanTable(false, 1, JpegStandardHuffmanEncodingTable.GetChrominanceACTable());

		// Components 1, 2 and 3 are Y, Cb and Cr, as JFIF numbers them; Y takes the luminance tables.
		encoder.AddComponent(1, 0, 0, 0, 1, 1);
		encoder.AddComponent(2, 1, 1, 1, 1, 1);
		encoder.AddComponent(3, 1, 1, 1, 1, 1);

		encoder.SetInputReader(reader);
		ArrayBufferWriter<byte> output = new ArrayBufferWriter<byte>();
		encoder.SetOutput(output);
		encoder.Encode();

		ReadOnlySpan<byte> written = output.WrittenSpan;
		byte[] result = new byte[written.Length + s_JfifHeader.Length];
		// SOI (two bytes), then the JFIF segment, then everything the encoder wrote after its SOI.
		written.Slice(0, 2).CopyTo(result);
		s_JfifHeader.CopyTo(result, 2);
		written.Slice(2).CopyTo(new Span<byte>(result, 2 + s_JfifHeader.Length, written.Length - 2));
		return result;
	}

	/// <summary>
	/// Hands the encoder 8x8 blocks of one component at a time, from Y, Cb and Cr planes made once
	/// from the texture (top row first, full-range BT.601 as JFIF defines it). Blocks that run past
	/// the right or bottom edge repeat the edge pixels.
	/// </summary>
	private class TextureBlockReader : JpegBlockInputReader
	{
		private int m_nWidth;
		private int m_nHeight;
		private byte[][] m_Planes;

		/// <summary>
		/// A JPEG holds at least one pixel, so an empty texture (the blank placeholder that missing
		/// art loads as) is written as one black pixel.
		/// </summary>
		public TextureBlockReader(Texture2D texture)
		{
			int nTextureWidth = texture.width;
			int nTextureHeight = texture.height;
			Color[] pixels = texture.GetPixels();
			if (nTextureWidth < 1 || nTextureHeight < 1)
			{
				nTextureWidth = 1;
				nTextureHeight = 1;
				pixels = new Color[] { new Color(0f, 0f, 0f, 0f) };
			}

			m_nWidth = nTextureWidth;
			m_nHeight = nTextureHeight;

			int size = m_nWidth * m_nHeight;
			m_Planes = new byte[][] { new byte[size], new byte[size], new byte[size] };

			for (int row = 0; row < m_nHeight; row++)
			{
				// Unity's row 0 is the bottom of the picture, JPEG's is the top.
				int source = (m_nHeight - 1 - row) * m_nWidth;
				int target = row * m_nWidth;
				for (int col = 0; col < m_nWidth; col++)
				{
					Color c = pixels[source + col];
					float r = Channel(c.r);
					float g = Channel(c.g);
					float b = Channel(c.b);

					m_Planes[0][target + col] = ToByte(0.299f * r + 0.587f * g + 0.114f * b);
					m_Planes[1][target + col] = ToByte(128f - 0.168736f * r - 0.331264f * g + 0.5f * b);
					m_Planes[2][target + col] = ToByte(128f + 0.5f * r - 0.418688f * g - 0.081312f * b);
				}
			}
		}

		public override int Width
		{
			get { return m_nWidth; }
		}

		public override int Height
		{
			get { return m_nHeight; }
		}

		/// <summary>
		/// x and y are the pixel position of the block's top-left corner; the block is 64 samples,
		/// row by row, each 0 to 255.
		/// </summary>
		public override void ReadBlock(ref short blockRef, int componentIndex, int x, int y)
		{
			byte[] plane = m_Planes[componentIndex];
			for (int j = 0; j < 8; j++)
			{
				int py = y + j;
				if (py >= m_nHeight)
				{
					py = m_nHeight - 1;
				}

				for (int i = 0; i < 8; i++)
				{
					int px = x + i;
					if (px >= m_nWidth)
					{
						px = m_nWidth - 1;
					}

					Unsafe.Add(ref blockRef, j * 8 + i) = plane[py * m_nWidth + px];
				}
			}
		}

		private static float Channel(float value)
		{
			if (value < 0f)
			{
				return 0f;
			}

			if (value > 1f)
			{
				return 255f;
			}

			return value * 255f;
		}

		private static byte ToByte(float value)
		{
			int n = (int)Math.Round(value);
			if (n < 0)
			{
				return 0;
			}

			if (n > 255)
			{
				return 255;
			}

			return (byte)n;
		}
	}
}
