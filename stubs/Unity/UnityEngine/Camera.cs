// Stand-in for UnityEngine.Camera (Unity 4 API): a plain holder of what is set on it; it draws
// nothing, but maps between screen, viewport and world through its transform (position and rotation)
// with a real perspective or orthographic projection over the Screen size or its target texture.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		[SerializeField]
		float m_FieldOfView = 60f;
		[SerializeField]
		float m_NearClipPlane = 0.3f;
		[SerializeField]
		float m_FarClipPlane = 1000f;
		[SerializeField]
		bool m_Orthographic;
		[SerializeField]
		float m_OrthographicSize = 5f;
		[SerializeField]
		float m_Depth;
		[SerializeField]
		int m_CullingMask = -1;
		[SerializeField]
		CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
		[SerializeField]
		Color m_BackgroundColor = new Color(0.192f, 0.302f, 0.475f, 0.02f);
		[SerializeField]
		RenderTexture m_TargetTexture;

		// The first enabled camera on an active object tagged "MainCamera".
		// Every camera made, oldest first (a camera of a loaded view is made too, and left out below);
		// destroyed ones leave the list as main meets them.
		static readonly System.Collections.Generic.List<Camera> s_Cameras = new System.Collections.Generic.List<Camera>();

		public Camera()
		{
			lock (s_Cameras)
				s_Cameras.Add(this);
		}

		public static Camera main
		{
			get
			{
				lock (s_Cameras)
				{
					s_Cameras.RemoveAll(c => c.m_Destroyed);
					foreach (Camera c in s_Cameras)
					{
						GameObject go = c.gameObject;
						if (go != null && !go.m_IsAsset && !go.m_Destroyed && go.activeInHierarchy && c.enabled && go.tag == "MainCamera")
							return c;
					}
				}
				return null;
			}
		}

		public float fieldOfView
		{
			get { return m_FieldOfView; }
			set { m_FieldOfView = value; }
		}

		// Unity's older name for fieldOfView.
		public float fov
		{
			get { return m_FieldOfView; }
			set { m_FieldOfView = value; }
		}

		public float nearClipPlane
		{
			get { return m_NearClipPlane; }
			set { m_NearClipPlane = value; }
		}

		public float farClipPlane
		{
			get { return m_FarClipPlane; }
			set { m_FarClipPlane = value; }
		}

		public bool orthographic
		{
			get { return m_Orthographic; }
			set { m_Orthographic = value; }
		}

		public float orthographicSize
		{
			get { return m_OrthographicSize; }
			set { m_OrthographicSize = value; }
		}

		public float depth
		{
			get { return m_Depth; }
			set { m_Depth = value; }
		}

		public int cullingMask
		{
			get { return m_CullingMask; }
			set { m_CullingMask = value; }
		}

		public CameraClearFlags clearFlags
		{
			get { return m_ClearFlags; }
			set { m_ClearFlags = value; }
		}

		public Color backgroundColor
		{
			get { return m_BackgroundColor; }
			set { m_BackgroundColor = value; }
		}

		public RenderTexture targetTexture
		{
			get { return m_TargetTexture; }
			set { m_TargetTexture = value; }
		}

		public int pixelWidth
		{
			get { return m_TargetTexture != null ? m_TargetTexture.width : Screen.width; }
		}

		public int pixelHeight
		{
			get { return m_TargetTexture != null ? m_TargetTexture.height : Screen.height; }
		}

		public float aspect
		{
			get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; }
		}

		// Nothing is drawn here.
		public void Render()
		{
		}

		// Half the height of the view at the given distance in front of the camera.
		float HalfHeight(float z)
		{
			return m_Orthographic ? m_OrthographicSize : Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad) * z;
		}

		// Viewport (0..1 across the view, z the distance in front of the camera) to world.
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfHeight = HalfHeight(position.z);
			Vector3 local = new Vector3((position.x * 2f - 1f) * halfHeight * aspect, (position.y * 2f - 1f) * halfHeight, position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfHeight = HalfHeight(local.z);
			if (Mathf.Abs(halfHeight) < 1e-6f)
				return new Vector3(0.5f, 0.5f, local.z);
			return new Vector3(local.x / (halfHeight * aspect) * 0.5f + 0.5f, local.y / halfHeight * 0.5f + 0.5f, local.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		// From the near plane: along the view direction for an orthographic camera, away from the
		// camera's position for a perspective one.
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 start = ViewportToWorldPoint(new Vector3(position.x, position.y, m_NearClipPlane));
			Vector3 direction = m_Orthographic ? transform.forward : start - transform.position;
			return new Ray(start, direction);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}
	}
}
