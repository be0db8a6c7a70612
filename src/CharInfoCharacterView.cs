using UnityEngine;

/// <summary>
/// A picture of an actor on a screen: a camera of its own films the actor into a texture that a
/// UITexture of this object shows. The camera stands at an offset from the actor (in the actor's
/// space) and looks at a point of it; a click on the picture calls OnClickCB.
/// </summary>
public class CharInfoCharacterView : MonoBehaviour
{
	public System.Action OnClickCB;

	private DnActor m_kActor;
	private Camera m_kCamera;
	private UITexture m_kTexture;
	private Vector3 m_vCameraPos = new Vector3( 0f, 1.1f, 3f );
	private Vector3 m_vLookAtOffset = new Vector3( 0f, 0.9f, 0f );

	// Makes the camera and its texture of nWidth by nHeight pixels, with the field of view.
	public void InitWithTextureSize( int nWidth, int nHeight, float fFieldOfView )
	{
		if( m_kCamera == null )
		{
			GameObject go = new GameObject( "ViewCamera" );
			go.transform.parent = transform;
			m_kCamera = go.AddComponent<Camera>();
		}
		m_kCamera.fieldOfView = fFieldOfView;
		m_kCamera.targetTexture = new RenderTexture( nWidth, nHeight, 24 );

		m_kTexture = GetComponent<UITexture>();
		if( m_kTexture == null )
			m_kTexture = gameObject.AddComponent<UITexture>();
		m_kTexture.mainTexture = m_kCamera.targetTexture;
	}

	public void SetActor( DnActor kActor )
	{
		if( m_kCamera == null )
			InitWithTextureSize( 256, 256, 30f );
		m_kActor = kActor;
		UpdateCamera();
	}

	public void SetCameraPosLookAtOffset( Vector3 vCameraPos, Vector3 vLookAtOffset )
	{
		m_vCameraPos = vCameraPos;
		m_vLookAtOffset = vLookAtOffset;
		UpdateCamera();
	}

	// Turns the actor to face the view's camera.
	public void LookCamera()
	{
		if( m_kActor == null || m_kCamera == null )
			return;
		Vector3 vTo = m_kCamera.transform.position - m_kActor.trans.position;
		vTo.y = 0f;
		if( vTo.sqrMagnitude > 0.0001f )
			m_kActor.trans.forward = vTo.normalized;
	}

	void LateUpdate()
	{
		UpdateCamera();
	}

	private void UpdateCamera()
	{
		if( m_kActor == null || m_kCamera == null )
			return;
		Transform kActorTrans = m_kActor.trans;
		Vector3 vLookAt = kActorTrans.position + kActorTrans.rotation * m_vLookAtOffset;
		m_kCamera.transform.position = kActorTrans.position + kActorTrans.rotation * m_vCameraPos;
		m_kCamera.transform.rotation = Quaternion.LookRotation( vLookAt - m_kCamera.transform.position );
	}

	void OnClick()
	{
		if( OnClickCB != null )
			OnClickCB();
	}
}
