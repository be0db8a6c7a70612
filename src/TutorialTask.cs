using System.Collections.Generic;

/// <summary>
/// The task of the tutorial: the state machine of the tutorial's scene (which the scene sets), and
/// whether the tutorial is being played, while which the screens it goes through take no choices
/// of the player's own.
///
/// The tutorial is the dungeonset row of the tutorial kind (eDUNGEON_TYPE.TUTORIAL), played in its
/// own scene (DnDungeonFrame.TUTORIAL_SCENE); its row's ID names it to the server. A new account is
/// led there from the login (DnLoginFrame.StartIntroMovie): the server tells which tutorials the
/// account has finished (Login/TUTORIAL), and a finished one is not shown again; the tutorial's
/// state machine tells the server it is finished (SendTutorialFlag, Login/TUTORIAL_ADD).
/// </summary>
public class TutorialTask : Task<TutorialTask>, IDnNetMsg, IDnNetMsgWorker
{
	public DnNetMsgOperator NetMsgOperator { get; private set; }

	public PlayMakerFSM currentFSM;

	bool m_bTutorialFlag = false;
	// The tutorials the account has finished (their dungeonset IDs).
	List<int> m_listFinished = new List<int>();

	public TutorialTask()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
		Instance = this;
	}

	public override void Initialize()
	{
		currentFSM = null;
		m_bTutorialFlag = false;
		m_listFinished.Clear();
	}

	public override void Destroy()
	{
		Singleton<PmNetworkManager>.Instance.RemoveNetMsgWorker( this );
	}

	/// <summary>
	/// True in the tutorial's scene, or while the tutorial's flow says it is being played.
	/// </summary>
	public bool tutorialFlag
	{
		get { return m_bTutorialFlag || DnMainFrame.sceneType == DnMainFrame.SceneType.tutorial; }
		set { m_bTutorialFlag = value; }
	}

	/// <summary>
	/// The tutorial's dungeonset row; 0 when the table has none.
	/// </summary>
	public static int GetTutorialDungeonID()
	{
		EtTable table = Singleton<DnTableMng>.Instance.GetTable( "dungeonset" );
		if( table == null )
			return 0;
		foreach( ITableHeader header in table.Values )
		{
			THdungeonset row = header as THdungeonset;
			if( row != null && row._DungeonType == (int)eDUNGEON_TYPE.TUTORIAL )
				return row.TableID;
		}
		return 0;
	}

	public bool IsFinished( int nTableID )
	{
		return m_listFinished.Contains( nTableID );
	}

	/// <summary>
	/// Asks which tutorials the account has finished; the reply leads the login on.
	/// </summary>
	public void RequestTutorialList()
	{
		Singleton<PmNetworkManager>.Instance.SendWebPacketLogin( DnProtocol.eSubCommand_Login.TUTORIAL );
	}

	// The login goes on to the tutorial, or, once it is finished (or there is none), to the making
	// of a character.
	[DnRPC_Login( DnProtocol.eSubCommand_Login.TUTORIAL )]
	void OnResTutorial( DnResLoginTutorial kResponse )
	{
		m_listFinished.Clear();
		if( kResponse.m_nResult == (int)DnProtocol.eResult.SUCCESS )
			m_listFinished.AddRange( kResponse.m_nTutorials );

		PlayMakerFSM fsm = Task<LoginTask>.Instance.currentFSM;
		if( fsm == null )
			return;
		int nTutorial = GetTutorialDungeonID();
		fsm.SendEvent( nTutorial != 0 && !IsFinished( nTutorial ) ? "TUTORIAL" : "CHARCREATE" );
	}

	/// <summary>
	/// Tells the server that the tutorial nTableID is finished.
	/// </summary>
	public void RequestTutorialAdd( int nTableID )
	{
		DnReqLoginTutorialAdd kRequest = new DnReqLoginTutorialAdd();
		kRequest.m_nTableID = nTableID;
		Singleton<PmNetworkManager>.Instance.SendWebPacketLogin( DnProtocol.eSubCommand_Login.TUTORIAL_ADD, kRequest );
	}

	[DnRPC_Login( DnProtocol.eSubCommand_Login.TUTORIAL_ADD )]
	void OnResTutorialAdd( DnResLoginTutorialAdd kResponse )
	{
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS )
			return;
		if( !m_listFinished.Contains( kResponse.m_nTableID ) )
			m_listFinished.Add( kResponse.m_nTableID );
	}
}
