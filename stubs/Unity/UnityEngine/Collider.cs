// Stand-in for UnityEngine.Collider (Unity 4 API): a holder of the enabled flag with a box shape that
// the kinds of collider give, used for bounds and for a real ray test against that box.
namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField]
		bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		// The collider's shape as a box in the object's local space; a plain Collider has none.
		internal virtual bool GetLocalBox(out Vector3 center, out Vector3 size)
		{
			center = Vector3.zero;
			size = Vector3.zero;
			return false;
		}

		// The world-space box around the shape.
		public Bounds bounds
		{
			get
			{
				Vector3 center;
				Vector3 size;
				if (!GetLocalBox(out center, out size))
					return new Bounds(transform.position, Vector3.zero);
				return WorldBounds(transform, center, size);
			}
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Vector3 center;
			Vector3 size;
			if (!m_Enabled || gameObject == null || !gameObject.activeInHierarchy || !GetLocalBox(out center, out size))
				return false;

			// The ray goes into local space as an affine map, so its parameter t stays the world
			// distance along the normalized direction.
			Transform t = transform;
			Vector3 worldDir = ray.direction.normalized;
			Vector3 origin = t.InverseTransformPoint(ray.origin);
			Vector3 dir = t.InverseTransformPoint(ray.origin + worldDir) - origin;
			Vector3 min = center - Abs(size) * 0.5f;
			Vector3 max = center + Abs(size) * 0.5f;
			float enter = float.NegativeInfinity;
			float exit = float.PositiveInfinity;
			int axis = 0;
			float sign = 1f;
			for (int i = 0; i < 3; ++i)
			{
				if (Mathf.Abs(dir[i]) < 1e-8f)
				{
					if (origin[i] < min[i] || origin[i] > max[i])
						return false;
					continue;
				}
				float t0 = (min[i] - origin[i]) / dir[i];
				float t1 = (max[i] - origin[i]) / dir[i];
				float s = -1f;
				if (t0 > t1)
				{
					float swap = t0;
					t0 = t1;
					t1 = swap;
					s = 1f;
				}
				if (t0 > enter)
				{
					enter = t0;
					axis = i;
					sign = s;
				}
				if (t1 < exit)
					exit = t1;
			}
			// A ray that starts inside the box does not hit it, as in Unity.
			if (enter > exit || enter < 0f || enter > distance)
				return false;

			Vector3 normal = Vector3.zero;
			normal[axis] = sign;
			hitInfo.m_Collider = this;
			hitInfo.m_Distance = enter;
			hitInfo.m_Point = ray.origin + worldDir * enter;
			hitInfo.m_Normal = (t.rotation * normal).normalized;
			return true;
		}

		static Vector3 Abs(Vector3 v)
		{
			return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
		}

		// The axis-aligned world box around a local box of the transform.
		internal static Bounds WorldBounds(Transform t, Vector3 center, Vector3 size)
		{
			Vector3 half = size * 0.5f;
			Bounds b = new Bounds(t.TransformPoint(center - half), Vector3.zero);
			for (int i = 1; i < 8; ++i)
			{
				Vector3 corner = new Vector3((i & 1) != 0 ? half.x : -half.x, (i & 2) != 0 ? half.y : -half.y, (i & 4) != 0 ? half.z : -half.z);
				b.Encapsulate(t.TransformPoint(center + corner));
			}
			return b;
		}
	}
}
