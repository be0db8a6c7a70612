using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The object that drives the network every frame: PmNetworkManager.Update reads what the game
/// server sent and keeps the connections alive. It is also the GM's command line: a line typed
/// into its input, the command's name (GOCommand.StringCommand) and then its values as the
/// command's parameter help lists them, is sent as DnReqGOCommand when the account's GO level
/// may use the command. GOCommandResult keeps the results of the GM commands.
/// </summary>
public class PmNetworkGO : MonoBehaviour, IDnNetMsg, IDnNetMsgWorker
{
	public static class GOCommandResult
	{
		private const int MAX_LINE = 20;
		private static List<string> m_listText = new List<string>();

		public static IList<string> Texts
		{
			get { return m_listText; }
		}

		public static void PushText( string szText )
		{
			m_listText.Add( szText );
			if( m_listText.Count > MAX_LINE )
				m_listText.RemoveAt( 0 );
			Debug.Log( szText );
		}
	}

	// The values last sent with each command, until its result comes.
	private Dictionary<byte, string> m_dicSentParam = new Dictionary<byte, string>();

	public DnNetMsgOperator NetMsgOperator { get; private set; }

	public static GameObject CreateGameObject()
	{
		GameObject go = new GameObject( "PmNetworkGO" );
		go.AddComponent<PmNetworkGO>();
		go.AddComponent<UIInput>();
		DontDestroyOnLoad( go );
		return go;
	}

	void Awake()
	{
		NetMsgOperator = new DnNetMsgOperator( this );
		Singleton<PmNetworkManager>.Instance.AddNetMsgWorker( this );
	}

	void Update()
	{
		Singleton<PmNetworkManager>.Instance.Update();
	}

	// The GM's line from the input, e.g. "MONEY 50000" or "MAKE_ITEM 10001;2".
	void OnSubmit( string strLine )
	{
		string[] szParts = strLine.Trim().Split( new char[] { ' ' }, 2 );
		GOCommand kCommand = Singleton<GOCommandManager>.Instance.GetGOCommand( szParts[0] );
		if( kCommand == null )
		{
			GOCommandResult.PushText( string.Format( "[{0}] Unknown command", szParts[0] ) );
			return;
		}

		byte nGOLevel = Singleton<PmNetworkManager>.Instance.GOLevel;
		if( false == Singleton<GOCommandManager>.Instance.CanCommanderLevel( kCommand.PacketCommand, nGOLevel ) )
		{
			GOCommandResult.PushText( string.Format( "[{0}] GO level {1} may not use it", szParts[0], nGOLevel ) );
			return;
		}

		DnReqGOCommand kRequest = new DnReqGOCommand();
		m_dicSentParam[kCommand.PacketCommand] = ( szParts.Length > 1 ) ? szParts[1].Trim() : string.Empty;
		kRequest.m_szParam = NetworkUtility.StringToChar2( m_dicSentParam[kCommand.PacketCommand], 0 );
		Singleton<PmNetworkManager>.Instance.SendWebPacket( (byte)DnProtocol.eMainCommand.GO_Command, kCommand.PacketCommand, kRequest );
	}

	// The reply holds only the result: a wallet command that succeeded gives the wallet the value it set.
	[DnRPC_GOCommand( DnProtocol.eSubCommand_GO_Command.NONE )]
	void OnRes_GOCommand( PacketHelper kPacketHelper, DnResGOCommand kResponse )
	{
		string strParam;
		long nValue;
		if( kResponse.m_nResult != (int)DnProtocol.eResult.SUCCESS || false == m_dicSentParam.TryGetValue( kPacketHelper.SubCommand, out strParam ) || false == long.TryParse( strParam, out nValue ) )
			return;

		DnInventory kInventory = Task<PlayerTask>.Instance.Inventory;
		switch( (DnProtocol.eSubCommand_GO_Command)kPacketHelper.SubCommand )
		{
		case DnProtocol.eSubCommand_GO_Command.MONEY:	kInventory.SetGold( nValue ); break;
		case DnProtocol.eSubCommand_GO_Command.CASH:	kInventory.SetCash( kInventory.ChargeCash, (int)nValue ); break;
		case DnProtocol.eSubCommand_GO_Command.STAR:	kInventory.SetStar( (short)nValue ); break;
		case DnProtocol.eSubCommand_GO_Command.KEY:		Task<TimeCountTask>.Instance.SetCurrentCount( eTIME_COUNT.KEY, (short)nValue ); break;
		case DnProtocol.eSubCommand_GO_Command.TICKET:	Task<TimeCountTask>.Instance.SetCurrentCount( eTIME_COUNT.PVP, (short)nValue ); break;
		}
	}
}
