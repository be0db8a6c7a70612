using UnityEngine;

/// <summary>
/// Shows an object on a screen through a texture: a camera of its own films the target (from in
/// front of it, looking at kLookAt, or at the target when that is null) into the texture of this
/// object's UITexture.
/// </summary>
public class RenderTextureVeiw : MonoBehaviour
{
	private static readonly Vector3 CAMERA_OFFSET = new Vector3( 0f, 1.1f, 3f );
	private static readonly Vector3 LOOK_OFFSET = new Vector3( 0f, 0.9f, 0f );

	private GameObject m_goTarget;
	private Transform m_kLookAt;
	private Camera m_kCamera;

	public void SetRenderTarget( GameObject goTarget, Transform kLookAt )
	{
		m_goTarget = goTarget;
		m_kLookAt = kLookAt;
		if( m_kCamera == null )
		{
			GameObject go = new GameObject( "RenderCamera" );
			go.transform.parent = transform;
			m_kCamera = go.AddComponent<Camera>();
			m_kCamera.targetTexture = new RenderTexture( 256, 256, 24 );
			UITexture kTexture = GetComponent<UITexture>();
			if( kTexture == null )
				kTexture = gameObject.AddComponent<UITexture>();
			kTexture.mainTexture = m_kCamera.targetTexture;
		}
		LateUpdate();
	}

	public void SetActive( bool bActive )
	{
		gameObject.SetActive( bActive );
		if( m_kCamera != null )
			m_kCamera.enabled = bActive;
	}

	void LateUpdate()
	{
		if( m_goTarget == null || m_kCamera == null )
			return;
		Transform kTarget = m_goTarget.transform;
		Vector3 vLookAt = m_kLookAt != null ? m_kLookAt.position : kTarget.position + LOOK_OFFSET;
		m_kCamera.transform.position = kTarget.position + kTarget.rotation * CAMERA_OFFSET;
		m_kCamera.transform.rotation = Quaternion.LookRotation( vLookAt - m_kCamera.transform.position );
	}
}
