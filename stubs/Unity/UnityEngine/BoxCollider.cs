// Stand-in for UnityEngine.BoxCollider (Unity 4 API): a plain holder of its box (center and size in
// local space), which Collider's bounds and ray test use.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		[SerializeField]
		Vector3 m_Center = Vector3.zero;
		[SerializeField]
		Vector3 m_Size = Vector3.one;

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public Vector3 size
		{
			get { return m_Size; }
			set { m_Size = value; }
		}

		// Unity's older name for half the size.
		public Vector3 extents
		{
			get { return m_Size * 0.5f; }
			set { m_Size = value * 2f; }
		}

		internal override bool GetLocalBox(out Vector3 center, out Vector3 size)
		{
			center = m_Center;
			size = m_Size;
			return true;
		}
	}
}
