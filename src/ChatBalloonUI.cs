using UnityEngine;

/// <summary>
/// A speech balloon over a character: the view "UI/ChatBalloonUI" (its label "Label"), kept over
/// the target at the offset above it and taken away after the time given (or kept with bStay).
/// </summary>
public class ChatBalloonUI : MonoBehaviour
{
	private GameObject m_goTarget;
	private Vector3 m_vOffset;
	private float m_fRemainTime;
	private bool m_bStay;
	private System.Action m_kOnEnd;

	// Shows the text in the colour (Color.clear keeps the view's) over goTarget for fTime seconds.
	// nBalloonType is the kind of balloon (the view has one look); onEnd is called when it goes.
	public static ChatBalloonUI ShowMessage( GameObject goTarget, Vector3 vOffset, float fTime, string szText, Color color, int nBalloonType, bool bStay, System.Action onEnd )
	{
		if( goTarget == null )
			return null;

		GameObject goPrefab = Singleton<EtResMng>.Instance.Load<GameObject>( "UI/ChatBalloonUI" );
		GameObject go = goPrefab != null ? SundriesFunc.Instantiate( goPrefab ) : new GameObject( "ChatBalloonUI" );
		Camera kUICamera = MonoSingleton<UIManager>.instance.UICamera;
		if( kUICamera != null )
		{
			go.transform.parent = kUICamera.transform;
			go.transform.localScale = Vector3.one;
		}

		ChatBalloonUI kBalloon = go.GetComponent<ChatBalloonUI>();
		if( kBalloon == null )
			kBalloon = go.AddComponent<ChatBalloonUI>();
		kBalloon.m_goTarget = goTarget;
		kBalloon.m_vOffset = vOffset;
		kBalloon.m_fRemainTime = fTime;
		kBalloon.m_bStay = bStay;
		kBalloon.m_kOnEnd = onEnd;

		UILabel kLabel = SundriesFunc.GetComponentInChildren<UILabel>( go, "Label" );
		if( kLabel == null )
			kLabel = go.AddComponent<UILabel>();
		kLabel.text = szText;
		if( color != Color.clear )
			kLabel.color = color;

		kBalloon.FollowTarget();
		return kBalloon;
	}

	void LateUpdate()
	{
		if( m_goTarget == null )
		{
			End();
			return;
		}
		FollowTarget();
		if( m_bStay )
			return;
		m_fRemainTime -= Time.deltaTime;
		if( m_fRemainTime <= 0f )
			End();
	}

	private void FollowTarget()
	{
		Camera kWorldCamera = Camera.main;
		Camera kUICamera = MonoSingleton<UIManager>.instance.UICamera;
		if( kWorldCamera == null || kUICamera == null )
			return;
		Vector3 vScreen = kWorldCamera.WorldToScreenPoint( m_goTarget.transform.position + m_vOffset );
		Vector3 vPos = kUICamera.ScreenToWorldPoint( vScreen );
		transform.position = new Vector3( vPos.x, vPos.y, 0f );
	}

	private void End()
	{
		System.Action onEnd = m_kOnEnd;
		m_kOnEnd = null;
		Destroy( gameObject );
		if( onEnd != null )
			onEnd();
	}
}
