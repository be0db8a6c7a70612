using UnityEngine;

/// <summary>
/// A one-line message over the screen (the view UI/LineMessage under the UI root) that goes away
/// by itself after a few seconds of real time; a new message takes the place of the one shown.
/// </summary>
public static class LineMessage
{
	const string VIEW_PATH = "UI/LineMessage";

	static Banner s_Banner;

	/// <summary>
	/// Shows strMessage for fShowTime seconds; onHide, where given, is called as it goes away.
	/// </summary>
	public static void Show( string strMessage, float fShowTime = 3f, Callback onHide = null )
	{
		Debug.Log( "LineMessage : " + strMessage );

		Banner banner = _GetBanner();
		if( banner == null )
			return;

		banner.Show( strMessage, fShowTime, onHide );
	}

	static Banner _GetBanner()
	{
		if( s_Banner != null )
			return s_Banner;

		GameObject root = Singleton<UIMng>.Instance.UserRoot;
		GameObject prefab = Singleton<EtResMng>.Instance.Load<GameObject>( VIEW_PATH );
		GameObject go = root != null ? NGUITools.AddChild( root, prefab ) : SundriesFunc.Instantiate( prefab );
		if( go == null )
			return null;

		go.name = "LineMessage";
		s_Banner = go.GetComponent<Banner>();
		if( s_Banner == null )
			s_Banner = go.AddComponent<Banner>();
		return s_Banner;
	}

	/// <summary>
	/// The shown message: its label and how long it stays.
	/// </summary>
	public class Banner : MonoBehaviour
	{
		UILabel m_lblMessage;
		float m_fHideTime = 0f;
		Callback m_kOnHide;

		void Awake()
		{
			m_lblMessage = SundriesFunc.GetComponentInChildren<UILabel>( gameObject, null, true );
			if( m_lblMessage == null )
				m_lblMessage = NGUITools.AddWidget<UILabel>( gameObject );
		}

		public void Show( string strMessage, float fShowTime, Callback onHide )
		{
			m_lblMessage.text = XMLString.Parse( strMessage );
			m_fHideTime = Time.realtimeSinceStartup + fShowTime;
			m_kOnHide = onHide;
			gameObject.SetActive( true );
		}

		void Update()
		{
			if( Time.realtimeSinceStartup < m_fHideTime )
				return;

			gameObject.SetActive( false );

			Callback onHide = m_kOnHide;
			m_kOnHide = null;
			if( onHide != null )
				onHide();
		}
	}
}
