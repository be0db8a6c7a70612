// Stand-in for UnityEngine.CharacterController (Unity 4 API): a plain holder of its capsule (center,
// radius, height); bounds and ray tests use the box around the capsule.
namespace UnityEngine
{
	public class CharacterController : Collider
	{
		[SerializeField]
		Vector3 m_Center = Vector3.zero;
		[SerializeField]
		float m_Radius = 0.5f;
		[SerializeField]
		float m_Height = 2f;

		public Vector3 center
		{
			get { return m_Center; }
			set { m_Center = value; }
		}

		public float radius
		{
			get { return m_Radius; }
			set { m_Radius = value; }
		}

		public float height
		{
			get { return m_Height; }
			set { m_Height = value; }
		}

		internal override bool GetLocalBox(out Vector3 center, out Vector3 size)
		{
			float diameter = m_Radius * 2f;
			center = m_Center;
			size = new Vector3(diameter, Mathf.Max(m_Height, diameter), diameter);
			return true;
		}
	}
}
