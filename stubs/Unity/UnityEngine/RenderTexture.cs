// Stand-in for UnityEngine.RenderTexture (Unity 4 API): a plain holder of its size, depth and format;
// no camera draws into it.
namespace UnityEngine
{
	public class RenderTexture : Texture
	{
		[SerializeField]
		int m_Depth;
		[SerializeField]
		RenderTextureFormat m_Format;

		// A blank render texture, as the resource loader hands out for missing art.
		RenderTexture()
		{
		}

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default)
		{
		}

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			m_Width = width;
			m_Height = height;
			m_Depth = depth;
			m_Format = format;
		}

		public int depth
		{
			get { return m_Depth; }
			set { m_Depth = value; }
		}

		public RenderTextureFormat format
		{
			get { return m_Format; }
			set { m_Format = value; }
		}

		// No camera draws into it, so there is no drawn copy to free.
		public void Release()
		{
		}
	}
}
