// Stand-in for UnityEngine.Gizmos (Unity 4 API): there is no editor to draw in, so the drawing calls do
// nothing; the matrix and colour are kept.
namespace UnityEngine
{
	public static class Gizmos
	{
		static Matrix4x4 s_Matrix = Matrix4x4.identity;
		static Color s_Color = Color.white;

		public static Matrix4x4 matrix
		{
			get { return s_Matrix; }
			set { s_Matrix = value; }
		}

		public static Color color
		{
			get { return s_Color; }
			set { s_Color = value; }
		}

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}

		public static void DrawWireSphere(Vector3 center, float radius)
		{
		}
	}
}
