// Stand-in for UnityEngine.Texture (Unity 4 API): the base of textures, a plain holder of its size;
// a blank one (the resource loader's placeholder for missing art) is 0 by 0.
namespace UnityEngine
{
	public class Texture : Object
	{
		[SerializeField]
		internal int m_Width;
		[SerializeField]
		internal int m_Height;

		protected Texture()
		{
		}

		public virtual int width
		{
			get { return m_Width; }
		}

		public virtual int height
		{
			get { return m_Height; }
		}
	}
}
