// Stand-in for UnityEngine.Texture2D (Unity 4 API): a real pixel buffer (rows from the bottom, as in
// Unity) that GetPixels and SetPixels read and write; Apply uploads nothing.
using System;

namespace UnityEngine
{
	public class Texture2D : Texture
	{
		Color[] m_Pixels = new Color[0];

		// A blank texture, as the resource loader hands out for missing art.
		Texture2D() : this(0, 0)
		{
		}

		public Texture2D(int width, int height)
		{
			if (width < 0 || height < 0)
				throw new ArgumentException("Texture size must not be negative.");
			m_Width = width;
			m_Height = height;
			m_Pixels = new Color[width * height];
		}

		public Color GetPixel(int x, int y)
		{
			if (m_Pixels.Length == 0)
				return Color.clear;
			x = Mathf.Clamp(x, 0, m_Width - 1);
			y = Mathf.Clamp(y, 0, m_Height - 1);
			return m_Pixels[y * m_Width + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= m_Width || y >= m_Height)
				return;
			m_Pixels[y * m_Width + x] = color;
		}

		public Color[] GetPixels()
		{
			return (Color[])m_Pixels.Clone();
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			CheckBlock(x, y, blockWidth, blockHeight);
			Color[] block = new Color[blockWidth * blockHeight];
			for (int row = 0; row < blockHeight; ++row)
				Array.Copy(m_Pixels, (y + row) * m_Width + x, block, row * blockWidth, blockWidth);
			return block;
		}

		public void SetPixels(Color[] colors)
		{
			SetPixels(0, 0, m_Width, m_Height, colors);
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			CheckBlock(x, y, blockWidth, blockHeight);
			if (colors == null || colors.Length < blockWidth * blockHeight)
				throw new ArgumentException("SetPixels: the array holds fewer colours than the block has pixels.");
			for (int row = 0; row < blockHeight; ++row)
				Array.Copy(colors, row * blockWidth, m_Pixels, (y + row) * m_Width + x, blockWidth);
		}

		void CheckBlock(int x, int y, int blockWidth, int blockHeight)
		{
			if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > m_Width || y + blockHeight > m_Height)
				throw new ArgumentException("Texture rectangle is out of bounds (" + x + " + " + blockWidth + " > " + m_Width + " or " + y + " + " + blockHeight + " > " + m_Height + ")");
		}

		// There is no GPU copy to update.
		public void Apply()
		{
		}

		public void Apply(bool updateMipmaps)
		{
		}

		/// <summary>
		/// makeNoLongerReadable is ignored in this stub, so the pixels can still be read and
		/// written afterwards, unlike Unity, which frees its readable copy and makes later
		/// GetPixels calls fail.
		/// </summary>
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
		{
		}
	}
}
