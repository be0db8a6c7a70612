/*
 * Keeps chat lines in a static list and shows at most the newest 100 in a sorted, draggable grid.
 * Reading Instance while none exists asks UIMng to load the UI deactivated. AddLog appends a line
 * and rebuilds the grid only while the UI is active. OpenUI rebuilds it each time it is called.
 * Each rebuild sets a flag, and the next Update uses it to scroll once.
 */
using System.Collections.Generic;
using UnityEngine;



class ChatLogUI : MonoBehaviour
{
	public static string		_MY_NAME						= "ChatLogUI";

	private static ChatLogUI	m_Instance						= null;
	private UIDraggablePanel	mDragPanel						= null;
	private	UIGrid				mTable							= null;
	private GameObject			mChatItemObj					= null;

	private bool				firstOpen						= false;
	
	public static bool _IS_INSTANCED
	{
		get { return m_Instance != null; }
	}
	
	public static ChatLogUI Instance
	{
		get
		{ 	
			if( m_Instance == null && Singleton<UIMng>.Instance != null )
			{
				Singleton<UIMng>.Instance.LoadDeactiveUI( _MY_NAME );
			}
			return m_Instance; 
		}
	}
	
	/// <summary>
	/// The list is static and is never trimmed; only the display is capped.
	/// </summary>
	static List<string>			sListLineMessageLog = new List<string>();

	// Use this for initialization
	void Awake() 
	{	
		m_Instance = this;
		mDragPanel = SundriesFunc.GetComponentInChildren< UIDraggablePanel >( gameObject, "Panel", false );
		mTable = SundriesFunc.GetComponentInChildren< UIGrid >( mDragPanel.gameObject, "UIGrid", false );
		mTable.sorted = true;

		mChatItemObj = Singleton<EtResMng>.Instance.Load<GameObject>( "UI/ChatLogItem", false );
	}
	
	public void OpenUI( bool show )
	{
		// This rebuilds the list even when hiding.
		gameObject.SetActiveRecursively( show );

		RefreshList();
	}
	
	void OnClose()
	{
		gameObject.SetActiveRecursively( false );
	}

	public void AddLog( string str )
	{
		sListLineMessageLog.Add( str );

		// While hidden, the line is only stored; the next OpenUI shows it.
		if( gameObject.active == true )
			RefreshList();
	}

	void Update()
	{
		// The scroll waits until Update, after Reposition and ResetPosition. The flag is cleared
		// so it runs once per rebuild.
		if( firstOpen == true )
		{
			firstOpen = false;
			mDragPanel.SetDragAmount( 0.0f, 1.0f, false );
		}
	}

	void RefreshList()
	{
		// 리스트 초기화
		SundriesFunc.RefreshGridPanel( mTable, string.Empty, true, true );

		// 로그 입력
		int			 nStart	= sListLineMessageLog.Count > 100 ? sListLineMessageLog.Count - 100 : 0;
		for( int i=nStart; i<sListLineMessageLog.Count; ++i )
		{
			GameObject chatItemObj = DnGUITools.AddChildItem( mTable.gameObject, mChatItemObj, null );
			if( chatItemObj == null ) continue;
			
			ChatLogItem item = SundriesFunc.GetComponent<ChatLogItem>( chatItemObj );
			if( item == null ) continue;			
			item.name = string.Format("Line {0:0000}", i );

			item.SetInfo( sListLineMessageLog[i] );
		}
		
		mTable.Reposition();
		mDragPanel.ResetPosition();
		
		// 첫번째 열리면 스크롤을 가장 아래로 이동시킨다.
		firstOpen = true;
	}
}
