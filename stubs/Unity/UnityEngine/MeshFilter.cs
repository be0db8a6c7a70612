// Stand-in for UnityEngine.MeshFilter (Unity 4 API): a plain holder of the object's mesh. Reading mesh
// gives this filter its own copy of the shared mesh, as Unity does.
namespace UnityEngine
{
	public class MeshFilter : Component
	{
		[SerializeField]
		Mesh m_Mesh;
		bool m_Instanced;

		public Mesh sharedMesh
		{
			get { return m_Mesh; }
			set
			{
				m_Mesh = value;
				m_Instanced = false;
			}
		}

		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null)
					m_Mesh = new Mesh();
				else if (!m_Instanced)
				{
					Mesh copy = new Mesh(m_Mesh);
					copy.name = m_Mesh.name + " Instance";
					m_Mesh = copy;
				}
				m_Instanced = true;
				return m_Mesh;
			}
			set { sharedMesh = value; }
		}
	}
}
