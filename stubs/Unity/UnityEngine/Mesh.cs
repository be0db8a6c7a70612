// Stand-in for UnityEngine.Mesh (Unity 4 API): a plain holder of vertices, triangles, uvs and normals,
// with bounds and normals computed from them. The arrays are copied in and out, as Unity does.
namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		[SerializeField]
		Vector3[] m_Vertices = new Vector3[0];
		[SerializeField]
		int[] m_Triangles = new int[0];
		[SerializeField]
		Vector2[] m_UV = new Vector2[0];
		[SerializeField]
		Vector3[] m_Normals = new Vector3[0];
		[SerializeField]
		Bounds m_Bounds;

		public Mesh()
		{
		}

		internal Mesh(Mesh source)
		{
			m_Vertices = (Vector3[])source.m_Vertices.Clone();
			m_Triangles = (int[])source.m_Triangles.Clone();
			m_UV = (Vector2[])source.m_UV.Clone();
			m_Normals = (Vector3[])source.m_Normals.Clone();
			m_Bounds = source.m_Bounds;
		}

		public Vector3[] vertices
		{
			get { return (Vector3[])m_Vertices.Clone(); }
			set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
		}

		public int vertexCount
		{
			get { return m_Vertices.Length; }
		}

		// Setting the triangles recalculates the bounds, as in Unity.
		public int[] triangles
		{
			get { return (int[])m_Triangles.Clone(); }
			set
			{
				m_Triangles = value == null ? new int[0] : (int[])value.Clone();
				RecalculateBounds();
			}
		}

		public Vector2[] uv
		{
			get { return (Vector2[])m_UV.Clone(); }
			set { m_UV = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
		}

		public Vector3[] normals
		{
			get { return (Vector3[])m_Normals.Clone(); }
			set { m_Normals = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
		}

		public Bounds bounds
		{
			get { return m_Bounds; }
			set { m_Bounds = value; }
		}

		public void Clear()
		{
			m_Vertices = new Vector3[0];
			m_Triangles = new int[0];
			m_UV = new Vector2[0];
			m_Normals = new Vector3[0];
			m_Bounds = new Bounds();
		}

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0)
			{
				m_Bounds = new Bounds();
				return;
			}
			Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
			foreach (Vector3 v in m_Vertices)
				b.Encapsulate(v);
			m_Bounds = b;
		}

		// Each vertex gets the normalized sum of the (area-weighted) normals of its triangles.
		public void RecalculateNormals()
		{
			Vector3[] normals = new Vector3[m_Vertices.Length];
			for (int i = 0; i + 2 < m_Triangles.Length; i += 3)
			{
				int a = m_Triangles[i];
				int b = m_Triangles[i + 1];
				int c = m_Triangles[i + 2];
				if (a >= normals.Length || b >= normals.Length || c >= normals.Length)
					continue;
				Vector3 n = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
				normals[a] += n;
				normals[b] += n;
				normals[c] += n;
			}
			for (int i = 0; i < normals.Length; ++i)
				normals[i] = normals[i].normalized;
			m_Normals = normals;
		}
	}
}
