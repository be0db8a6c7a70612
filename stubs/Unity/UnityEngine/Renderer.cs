// Stand-in for UnityEngine.Renderer (Unity 4 API): a plain holder of its enabled flag and materials;
// it draws nothing. Reading material or materials gives this renderer its own copies, as Unity does.
namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField]
		bool m_Enabled = true;
		[SerializeField]
		Material[] m_Materials = new Material[0];
		bool m_Instanced;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set
			{
				Material[] materials = m_Materials.Length > 0 ? (Material[])m_Materials.Clone() : new Material[1];
				materials[0] = value;
				m_Materials = materials;
				m_Instanced = false;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set
			{
				m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
				m_Instanced = false;
			}
		}

		// With no material set, a blank one is made so that callers always get one to change.
		public Material material
		{
			get
			{
				if (m_Materials.Length == 0)
				{
					m_Materials = new Material[] { new Material((Shader)null) };
					m_Instanced = true;
				}
				Instance();
				return m_Materials[0];
			}
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get
			{
				Instance();
				return (Material[])m_Materials.Clone();
			}
			set { sharedMaterials = value; }
		}

		void Instance()
		{
			if (m_Instanced)
				return;
			Material[] copies = new Material[m_Materials.Length];
			for (int i = 0; i < copies.Length; ++i)
			{
				Material shared = m_Materials[i];
				if (shared != null)
				{
					copies[i] = new Material(shared);
					copies[i].name = shared.name + " (Instance)";
				}
			}
			m_Materials = copies;
			m_Instanced = true;
		}

		// The world box around the mesh of the object's MeshFilter, or an empty box at its position.
		public Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				Mesh mesh = filter == null ? null : filter.sharedMesh;
				if (mesh == null)
					return new Bounds(transform.position, Vector3.zero);
				Bounds local = mesh.bounds;
				return Collider.WorldBounds(transform, local.center, local.size);
			}
		}

		public Matrix4x4 localToWorldMatrix
		{
			get { return transform.localToWorldMatrix; }
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get { return transform.worldToLocalMatrix; }
		}
	}
}
