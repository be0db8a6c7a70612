using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The login screen, one panel a state that LoginTask sets: the ID and password (Login), the wait
/// while LoginTask logs in (DoingLogin), the nickname of a new account (CreateNick) and the choice
/// of world server (ServerSelect). An ID is checked here before anything is sent.
/// </summary>
public class New_LoginUI : GeneralUI
{
	public enum eState
	{
		Login,
		DoingLogin,
		CreateNick,
		ServerSelect,
	}

	// Texts this screen shows itself.
	const int STR_ENTER_ID = 99001;
	const int STR_BAD_NICK = 99002;

	public UIInput m_inputID;
	public UIInput m_inputPassword;
	public UIInput m_inputNick;
	public GameObject m_goLogin;
	public GameObject m_goDoingLogin;
	public GameObject m_goCreateNick;
	public GameObject m_goServerSelect;
	public UIGrid m_gridServer;
	public GameObject m_prefServerItem;

	private eState m_eState = eState.Login;
	private List<WorldServerInfo> m_listServer = new List<WorldServerInfo>();

	public eState State
	{
		get { return m_eState; }
	}

	public void Set( eState state )
	{
		m_eState = state;
		m_goLogin.SetActive( state == eState.Login );
		m_goDoingLogin.SetActive( state == eState.DoingLogin );
		m_goCreateNick.SetActive( state == eState.CreateNick );
		m_goServerSelect.SetActive( state == eState.ServerSelect );
		if( state == eState.ServerSelect )
			ShowServerList();
	}

	// A refused login shows LoginTask's box and leaves the wait on; the ID and password come back
	// for another try. A login that is taken goes on to the village or character creation.
	void Update()
	{
		if( m_eState == eState.DoingLogin && MessageBox._IS_INSTANCED && MessageBox.Instance.gameObject.activeSelf && !Singleton<PmNetworkManager>.Instance.IsLoginWeb )
			Set( eState.Login );
	}

	// The ID typed; an empty one is refused here with its message (null).
	string TypedID()
	{
		string strID = m_inputID.text.Trim();
		if( !string.IsNullOrEmpty( strID ) )
			return strID;
		MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString( STR_ENTER_ID ) );
		return null;
	}

	void OnClickLogin()
	{
		string strID = TypedID();
		if( strID != null )
			Task<LoginTask>.Instance.RequestLogin( strID, m_inputPassword.text );
	}

	// A new account for the ID typed: LoginTask asks the server whether the ID is taken first.
	void OnClickJoin()
	{
		string strID = TypedID();
		if( strID != null )
			Task<LoginTask>.Instance.AccountCheck( strID );
	}

	void OnClickCreateNick()
	{
		string strNick = m_inputNick.text.Trim();
		if( DnMainFrame.Instance.CheckRestrictNick( strNick ) )
		{
			MessageBoxUI.Show( Singleton<UIStringMng>.Instance.GetString( STR_BAD_NICK ) );
			return;
		}
		Set( eState.DoingLogin );
		Task<LoginTask>.Instance.OnReqCreateNick( strNick );
	}

	// One row a world server of the sign-in result, the last one used marked.
	void ShowServerList()
	{
		foreach( Transform child in m_gridServer.transform )
			Destroy( child.gameObject );

		m_listServer.Clear();
		ResAuthResult result = Task<LoginTask>.Instance.resAuthResult;
		if( result == null || result.ServerList == null )
			return;
		m_listServer.AddRange( result.ServerList );

		WorldServerInfo last = Task<LoginTask>.Instance.GetLastServer();
		for( int i = 0; i < m_listServer.Count; ++i )
		{
			WorldServerInfo info = m_listServer[i];
			GameObject row = NGUITools.AddChild( m_gridServer.gameObject, m_prefServerItem );
			row.name = string.Format( "Server{0:00}", i );
			SundriesFunc.GetComponentInChildren<UILabel>( row, "Label_Index", false ).text = info.ServerNumber.ToString();
			SundriesFunc.GetComponentInChildren<UILabel>( row, "Label_ServerName", false ).text = info.ServerName;
			SundriesFunc.GetComponentInChildren<UILabel>( row, "Label_ServerStatusName", false ).text = info.ServerStatus.ToString();
			SundriesFunc.GetComponentInChildren<UISprite>( row, "Sprite_star", false ).gameObject.SetActive( info == last );
			UIButtonMessage message = row.GetComponent<UIButtonMessage>();
			message.target = gameObject;
			message.functionName = "OnClickServer";
		}
		m_gridServer.Reposition();
	}

	// The chosen server becomes the one the client talks to; the player logs in on it.
	void OnClickServer( GameObject row )
	{
		int nIndex = int.Parse( row.name.Substring( 6 ) );
		if( nIndex >= m_listServer.Count )
			return;
		WorldServerInfo info = m_listServer[nIndex];
		WebPacketManager.SetURL( string.Format( "{0}:{1}", info.ServerURL, info.ServerPORT ) );
		Set( eState.Login );
	}
}
